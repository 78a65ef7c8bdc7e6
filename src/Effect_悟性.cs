/*
 * Countable perception effect that holds a signed value. A negative stack count makes it a bad
 * effect, while zero or positive counts make it a good one.
 */
using UnityEngine;

namespace IL
{
	public class Effect_悟性 : EffectCountable
	{
		public Effect_悟性(Battle battle) : base(battle)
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
			return $"每当学习时，手牌的学习进度会额外增加该悟性值";
		}
	}
}
