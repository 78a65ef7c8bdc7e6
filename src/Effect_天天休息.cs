/*
 * Countable good effect that adds energy equal to its stack count at each player turn start,
 * awaiting the energy gain and the applying notification together.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_天天休息 : EffectCountable
	{
		public Effect_天天休息(Battle battle) : base(battle)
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
			return $"每回合开始时体力+{CountNum}({CountNum}层叠加)";
		}

		public override async Task OnPlayerTurnStart()
		{
			await Task.WhenAll(battle.CardManager.AddEnergy(CountNum),
				NotifyApplying());
		}
	}
}
