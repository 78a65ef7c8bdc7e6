/*
 * Countable good effect that raises perception by its stack count at the start of every player
 * turn. For example, 3 stacks give +3 perception each turn, notified concurrently.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_天天看书 : EffectCountable
	{
		public Effect_天天看书(Battle battle) : base(battle)
		{
		}

		public override EffectType EffectType
		{
			get
			{
				return EffectType.Good;
			}
		}

		public override string GetTipDesc()
		{
			return $"每回合开始时悟性+{CountNum}({CountNum}层叠加)";
		}

		public override async Task OnPlayerTurnStart()
		{
			await Task.WhenAll(battle.NumberManager.AddPerception(CountNum), NotifyApplying());
		}
	}
}
