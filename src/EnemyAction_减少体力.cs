/*
 * Instant action that adds -num stacks to Effect_下回合体力增减. For example, a configured num of 2
 * subtracts two from that effect's count.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少体力 : EnemyActionInstant
	{
		int num;
		public override string ActionDesc()
		{
			return "自习";
		}

		public override string ResultDesc()
		{
			return $"下回合开始时体力-{num}";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddCountableEffect<Effect_下回合体力增减>(-num);
		}
	}
}
