/*
 * Enemy that picks each next action uniformly at random from its list. Unity's integer
 * Random.Range excludes the upper bound, so every valid index can be chosen.
 */
using System;
using System.Linq;
using UnityEngine;

namespace IL
{
	public class Enemy_微积分和导数 : Enemy
	{
		public Enemy_微积分和导数(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}

		protected override EnemyAction SwitchToNextAction()
		{
			return EnemyActions[UnityEngine.Random.Range(0, EnemyActions.Count)];
		}
	}
}
