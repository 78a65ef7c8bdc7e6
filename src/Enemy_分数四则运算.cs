/*
 * Adds nothing to Enemy_CheckAndAddNewEnemy, so its action order follows that class's skip rule.
 */
using UnityEngine;

namespace IL
{
	public class Enemy_分数四则运算 : Enemy_CheckAndAddNewEnemy
	{
		public Enemy_分数四则运算(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}
	}
}
