/*
 * Enemy action that adds num stacks of EnemyEffect_缺乏耐心 to the acting enemy, or to every enemy in
 * the challenge when target is "all"; num does not change between uses.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_增加缺乏耐心 : EnemyAction
    {
        private int num;
        private string target = "self";
        public override string ActionDesc()
        {
            return "重复练习";
        }

        public override string ResultDesc()
        {
            return $"缺乏耐心+{num}";
        }

        public override async Task Apply()
        {
            // Any target other than "self" or "all" adds nothing.
            if (target == "self")
            {
                await CurEnemy.AddCountableEnemyEffect<EnemyEffect_缺乏耐心>(num);
            }else if (target == "all")
            {
                // Iterating a ToList copy lets the enemy list change while each addition is
                // awaited.
                foreach (Enemy enemy in CurBattle.CurChallenge.Enemies.ToList())
                {
                    await enemy.AddCountableEnemyEffect<EnemyEffect_缺乏耐心>(num);
                }
            }
        }
    }
}
