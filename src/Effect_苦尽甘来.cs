/*
 * Countable good effect that converts patience lost to an enemy into progress for that same enemy.
 * Gains, and losses from non-enemy sources, are ignored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_苦尽甘来 : EffectCountable
	{
		public Effect_苦尽甘来(Battle battle) : base(battle)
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
			return $"因知识点造成的耐心减少时，该知识点的学习进度增加耐心减少值的{CountNum}倍({CountNum}层叠加)";
		}

		public override async Task OnPatienceChanged(int changedNum, object from)
		{
			if (changedNum < 0)
			{
				if (from is Enemy enemy)
				{
					// Progress gained is stacks times the loss. For example, with 2 stacks a
					// change of -5 from an enemy adds 10 progress.
					await battle.NumberManager.AddProgress(enemy, CountNum * (-changedNum));
					await NotifyApplying();
				}
			}
		}
	}
}
