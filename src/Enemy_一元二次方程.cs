/*
 * Enemy that uses the inherited skip rule for learning actions and adds no behaviour of its own.
 */
using UnityEngine;

namespace IL
{
	public class Enemy_一元二次方程 : Enemy_CheckAndAddNewEnemy
	{
		public Enemy_一元二次方程(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}
	}
}
