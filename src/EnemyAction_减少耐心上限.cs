/*
 * Enemy action that lowers the battle's patience maximum by num, passing the amount to
 * TempReducePatienceMax as a negative value.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
	public class EnemyAction_减少耐心上限 : EnemyAction
	{
		int num;
		public override string ActionDesc()
		{
			return "时时刻刻都在做作业";
		}

		public override string ResultDesc()
		{
			return $"耐心上限-{num}（学习结束之后会恢复）";
		}

		public override async Task Apply()
		{
			CurBattle.TempReducePatienceMax(-num);
		}
	}
}
