/*
 * Action that removes a checked amount of patience and adds num2 stacks of EnemyEffect_临时困难 to
 * this enemy, awaiting both together.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少耐心和增加临时困难 : EnemyAction
	{
		int num1;
		int inc1;

		int num2;
		int inc2;
		public override string ActionDesc()
		{
			return "上课听不懂，作业不会做";
		}

		public override string ResultDesc()
		{
			return "耐心-" + CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num1) + $",临时困难+{num2}";
		}

		public override async Task Apply()
		{
			var task = CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num1), CurEnemy);
			// Each amount grows by its own step only after its task has started. num1 grows by
			// inc1 and num2 by inc2, so this use keeps the old values and the next use is
			// stronger.
			num1 += inc1;
			var task2 = CurEnemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(num2);
			num2 += inc2;
			await Task.WhenAll(task, task2);
		}
	}
}
