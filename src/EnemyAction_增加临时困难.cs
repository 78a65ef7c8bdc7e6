/*
 * Instant enemy action that adds num stacks of EnemyEffect_临时困难 to the acting enemy, or to every
 * challenge enemy when target is "all".
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_增加临时困难 : EnemyActionInstant
    {
        private int num;
        private int inc;
        private string target = "self";
        
        public override string ActionDesc()
        {
            return "上课听不懂";
        }

        public override string ResultDesc()
        {
            return $"临时困难+{num}";
        }

        public override async Task Apply()
        {
            if (target == "self")
            {
                await CurEnemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(num);
            }else if (target == "all")
            {
                // The loop runs over a ToList copy, so the enemy list can change during the
                // awaits.
                foreach (Enemy enemy in CurBattle.CurChallenge.Enemies.ToList())
                {
                    await enemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(num);
                }
            }
            
            // num grows by inc even when target matches neither branch.
            num += inc;
        }

    }
}
