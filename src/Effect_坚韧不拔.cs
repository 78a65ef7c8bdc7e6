/*
 * Countable good effect that cancels player patience loss. Each positive decrease passed to
 * OnPatienceDown is reduced to zero at the cost of one stack, and the effect removes itself once
 * its stacks run out.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_坚韧不拔 : EffectCountable
	{
		public Effect_坚韧不拔(Battle battle) : base(battle)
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
			return $"阻止{CountNum}次耐心值的减少({CountNum}层叠加)";
		}

		public override async Task<(bool, int)> OnPatienceDown(int downNum)
		{
			int newDownNum = downNum;
			if (downNum > 0)
			{
				newDownNum = 0;
				CountNum--;
				await NotifyApplying();
				if (CountNum <= 0)
				{
					await battle.EffectManager.RemoveEffect(this);
				}

				// The true flag marks the decrease as handled. With 2 stacks, two separate
				// decreases are absorbed before the effect removes itself.
				return (true, newDownNum);
			}

			return (false, downNum);
		}
	}
}
