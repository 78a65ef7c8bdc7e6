/*
 * Countable good effect that grants three temporary patience per stack at every player turn end.
 * For example, 2 stacks give +6, awaited together with the notification.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_静心修养 : EffectCountable
	{
		public Effect_静心修养(Battle battle) : base(battle)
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
			return $"每回合结束时临时耐心+{CountNum * 3}({CountNum}层叠加)";
		}

		public override async Task OnPlayerTurnEnd()
		{
			await Task.WhenAll(battle.NumberManager.AddTempPatience(CountNum * 3), NotifyApplying());
		}
	}
}
