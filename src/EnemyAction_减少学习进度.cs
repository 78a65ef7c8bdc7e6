/*
 * Instant action that lowers progress by num, either on this enemy when target is "self" or on
 * every enemy in the challenge when it is "all". Any other target value changes no progress.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class EnemyAction_减少学习进度 : EnemyActionInstant
    {
        public string target = "self";
        public int num;
        public int inc;

        public override string ActionDesc()
        {
            return "上课走神";
        }

        public override string ResultDesc()
        {
            return $"学习进度-{num}";
        }

        public override async Task Apply()
        {
            if (target == "self")
            {
                await CurEnemy.AddProgress(-num);
            }
            else if (target == "all")
            {
                foreach (var enemy in CurBattle.CurChallenge.Enemies.ToList())
                {
                    await enemy.AddProgress(-num);
                }
            }
            // num grows by inc after each use, even for an unmatched target. For example, num 3
            // with inc 1 removes 3, then 4, then 5.
            num += inc;
        }
    }
}
