/*
 * One-shot bad effect that lowers perception by its stack count when the player's turn ends,
 * alongside the applying notification. It then removes itself, so it fires only once.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_悟性减少 : EffectCountable
	{
		public Effect_悟性减少(Battle battle) : base(battle)
		{
		}
		public override EffectType EffectType
		{
			get
			{
				return EffectType.Bad;
			}
		}

		public override string GetTipDesc()
		{
			return $"这个回合结束时，悟性-{CountNum}";
		}

		public override async Task OnPlayerTurnEnd()
		{
			await Task.WhenAll(battle.NumberManager.AddPerception(-CountNum), NotifyApplying());
			await battle.EffectManager.RemoveEffect(this);
		}
	}
}
