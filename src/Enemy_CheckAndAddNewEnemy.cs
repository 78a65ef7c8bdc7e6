/*
 * Enemy whose action choice skips any EnemyAction_学习新知识点 whose named enemy already exists in the
 * current challenge, advancing turn past it. Other actions follow plain cyclic order, without the
 * isLoop rule.
 */
using UnityEngine;

namespace IL
{
	public class Enemy_CheckAndAddNewEnemy : Enemy
	{
		public Enemy_CheckAndAddNewEnemy(Battle battle, EnemyDef enemyDef) : base(battle, enemyDef)
		{
		}

		protected override EnemyAction SwitchToNextAction()
		{
			int actionIndex = turn % EnemyActions.Count;
			while (true)
			{
				if (EnemyActions[actionIndex] is not EnemyAction_学习新知识点 enemyAction || Battle.CurChallenge.GetEnemyByName(enemyAction.enemy) == null)
				{
					break;
				}

				turn++;
				actionIndex = turn % EnemyActions.Count;
			}

			return EnemyActions[actionIndex];
		}
	}
}
