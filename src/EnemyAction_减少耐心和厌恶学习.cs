/*
 * Action that combines a checked patience loss from this enemy with turnCount stacks of
 * Effect_厌恶学习, running both concurrently.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少耐心和厌恶学习 : EnemyAction
	{
		public int num;
		public int inc;
		public int turnCount;
		public override string ActionDesc()
		{
			return "老师要求明天交作业";
		}

		public override string ResultDesc()
		{
			return "耐心-" + CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num) + $",厌恶学习({turnCount}层)";
		}

		public override async Task Apply()
		{
			var task1 = CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num), CurEnemy);
			// The checked amount is computed before num is raised, so this use keeps the old value
			// and later uses grow. For example, 4 with inc 2 gives 4, 6, 8.
			num += inc;
			var task2 = CurBattle.EffectManager.AddCountableEffect<Effect_厌恶学习>(turnCount);
			await Task.WhenAll(task1, task2);
		}
	}
}
