/*
 * Enemy action that adds a single Effect_丢三落四 to the battle through the effect manager. It takes
 * no config parameters.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_丢三落四 : EnemyAction
	{
		public override string ActionDesc()
		{
			return "做事情丢三落四";
		}

		public override string ResultDesc()
		{
			return $"丢三落四";
		}

		public override async Task Apply()
		{
			await CurBattle.EffectManager.AddEffect<Effect_丢三落四>();
		}
	}
}
