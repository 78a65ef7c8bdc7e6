/*
 * Turn-based good effect that adds no hooks of its own. Its tooltip reports CountNum as the number
 * of remaining turns.
 */
using UnityEngine;

namespace IL
{
	public class Effect_快速学习 : EffectTurnable
	{
		public override EffectType EffectType
		{
			get
			{
				return EffectType.Good;
			}
		}

		public override string GetTipDesc()
		{
			return $"学习效率加快50%。持续{CountNum}回合。";
		}

		public Effect_快速学习(Battle battle) : base(battle)
		{
		}
	}
}
