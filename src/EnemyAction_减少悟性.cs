/*
 * Enemy action that adds -num stacks to the signed Effect_悟性, which turns bad once its total goes
 * negative.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少悟性 : EnemyAction
	{
		int num;
		public override string ActionDesc()
		{
			return "读死书";
		}

		public override string ResultDesc()
		{
			return $"悟性-{num}";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddCountableEffect<Effect_悟性>(-num);
		}
	}
}
