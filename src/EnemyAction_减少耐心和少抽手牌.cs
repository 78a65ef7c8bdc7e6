/*
 * Action that applies a checked patience loss from this enemy and adds -count stacks to
 * Effect_下回合多抽少抽手牌, awaiting both concurrently. Unlike similar actions, neither amount grows
 * between uses.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少耐心和少抽手牌 : EnemyAction
	{
		int num;
		int count;
		public override string ActionDesc()
		{
			return "做作业时感觉大脑不够用";
		}

		public override string ResultDesc()
		{
			return "耐心-" + CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num) + $",少抽{count}张手牌";
		}

		public override async Task Apply()
		{
			var task1 = CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num), CurEnemy);
			var task2 = CurBattle.EffectManager.AddCountableEffect<Effect_下回合多抽少抽手牌>(-count);
			await Task.WhenAll(task1, task2);
		}
	}
}
