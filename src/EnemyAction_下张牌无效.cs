/*
 * Enemy action that adds count stacks of Effect_卡牌无效 through the effect manager. The count field
 * is set from config by EnemyAction.Create.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_下张牌无效 : EnemyAction
	{
		int count;
		public override string ActionDesc()
		{
			return "已经没什么好学的";
		}

		public override string ResultDesc()
		{
			return $"你打出的下{count}张牌无效";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddCountableEffect<Effect_卡牌无效>(count);
		}
	}
}
