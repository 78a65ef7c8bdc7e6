/*
 * Countable good effect that makes the next CountNum ability cards this turn play twice. After
 * each ability card it asks the card manager for a replay and spends a stack only when that
 * request succeeds. It removes itself at turn end whatever stacks remain.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_能力多打 : EffectCountable
	{
		public Effect_能力多打(Battle battle) : base(battle)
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
			return $"该回合内的下{CountNum}张能力牌会被打出两次";
		}

		protected override async Task OnOneTurnEnd()
		{
			await battle.EffectManager.RemoveEffect(this);
		}

		public override async Task OnPlayCardEnd(Card card)
		{
			if (card.Category == CardCategory.能力)
			{
				if (battle.CardManager.TrySetPlayAgain())
				{
					CountNum--;
					await NotifyApplying();
					// When the last stack is spent, the effect is removed immediately instead of
					// waiting for turn end.
					if (CountNum <= 0)
					{
						await battle.EffectManager.RemoveEffect(this);
					}
				}
			}
		}
	}
}
