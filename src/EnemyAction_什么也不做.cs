/*
 * Instant action whose Apply does nothing and whose result text is empty, giving an idle turn in
 * an action cycle.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_什么也不做 : EnemyActionInstant
	{
		public override string ActionDesc()
		{
			return "什么也不做";
		}

		public override string ResultDesc()
		{
			return "";
		}

		public override async Task Apply()
		{
		}
	}
}
