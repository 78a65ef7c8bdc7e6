/*
 * Continuous enemy action that adds turnCount stacks of EnemyEffect_无心学习 to the acting enemy
 * itself rather than to the battle's EffectManager.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_无心学习 : EnemyActionContinuous
    {
        public override string ActionDesc()
        {
            return "觉得读书没什么用";
        }

        public override string ResultDesc()
        {
            return $"无心学习({turnCount}层)"; 
        }

        public override async Task Apply()
        {
            await CurEnemy.AddCountableEnemyEffect<EnemyEffect_无心学习>(turnCount);
        }
    }
}
