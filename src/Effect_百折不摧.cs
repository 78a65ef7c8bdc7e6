/*
 * Countable good effect with no hooks here. Its stack count is shown as the number of negative
 * effects it blocks.
 */
using UnityEngine;

namespace IL
{
	public class Effect_百折不摧 : EffectCountable
	{
		public Effect_百折不摧(Battle battle) : base(battle)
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
			return $"阻止{CountNum}次负面效果";
		}
	}
}
