/*
 * Countable carefulness effect that holds a signed value. It counts as bad while the stack count
 * is negative and as good otherwise.
 */
using UnityEngine;

namespace IL
{
	public class Effect_细心 : EffectCountable
	{
		public Effect_细心(Battle battle) : base(battle)
		{
		}

		public override EffectType EffectType
		{
			get
			{
				if (CountNum < 0)
				{
					return EffectType.Bad;
				}

				return EffectType.Good;
			}
		}

		public override string GetTipDesc()
		{
			return $"来自手牌的临时耐心会额外增加该细心值";
		}
	}
}
