/*
 * Countable good effect that, after every card played, adds progress equal to its stack count to
 * each enemy in the current challenge and then notifies once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class Effect_继续学习 : EffectCountable
	{
		public Effect_继续学习(Battle battle) : base(battle)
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
			return $"每打出一张牌，所有知识点的学习进度+{CountNum}({CountNum}层叠加)";
		}

		public override async Task OnPlayCard(Card card)
		{
			// ToList takes a snapshot, so changes to the enemy list during the loop do not disturb
			// iteration.
			foreach (var enemy in battle.CurChallenge.Enemies.ToList())
			{
				battle.NumberManager.AddProgress(enemy, CountNum);
			}

			await NotifyApplying();
		}
	}
}
