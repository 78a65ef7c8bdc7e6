/*
 * Enemy action that adds -num stacks to the signed Effect_细心, which turns bad once its total goes
 * negative.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少细心 : EnemyAction
	{
		int num;
		public override string ActionDesc()
		{
			return "做题马马虎虎";
		}

		public override string ResultDesc()
		{
			return $"细心-{num}";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddCountableEffect<Effect_细心>(-num);
		}
	}
}
