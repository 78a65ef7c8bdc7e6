/*
 * For turns 0 through 4, picks action 0 or 1 at random, since the integer Range excludes 2. From
 * turn 5 on, it always picks action 2.
 */
using System;
using UnityEngine;

namespace IL
{
	public class Enemy_空间向量 : Enemy
	{
		public Enemy_空间向量(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}

		protected override EnemyAction SwitchToNextAction()
		{
			if (turn < 5)
			{
				return EnemyActions[UnityEngine.Random.Range(0, 2)];
			}
			return EnemyActions[2];
		}
	}
}
