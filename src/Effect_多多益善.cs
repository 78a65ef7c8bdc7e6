/*
 * Countable good effect that draws one extra card per stack at each player turn start, running the
 * draw and the applying notification concurrently.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_多多益善 : EffectCountable
	{
		public Effect_多多益善(Battle battle) : base(battle)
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
			return $"每回合开始时多抽{CountNum}张牌({CountNum}层叠加)";
		}

		public override async Task OnPlayerTurnStart()
		{
			await Task.WhenAll(battle.CardManager.DrawCard(CountNum),
				NotifyApplying());
		}
	}
}
