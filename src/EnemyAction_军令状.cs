/*
 * Instant enemy action that adds Effect_军令状 to the battle. It has no parameters, and its result
 * text is fixed.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_军令状 : EnemyActionInstant
	{
		public override string ActionDesc()
		{
			return "拼命死学";
		}

		public override string ResultDesc()
		{
			return "军令状(8回合后，你的耐心直接变成0)";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddEffect<Effect_军令状>();
		}
	}
}
