/*
 * Inherits Enemy_分数四则运算 unchanged, so it shares that class's learning-action skip rule.
 */
using UnityEngine;

namespace IL
{
	public class Enemy_三角函数 : Enemy_分数四则运算
	{
		public Enemy_三角函数(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}
	}
}
