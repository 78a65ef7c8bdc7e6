/*
 * Continuous enemy action that adds turnCount stacks of both Effect_厌恶学习 and Effect_异常烦躁, using
 * the same turnCount for each.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_厌恶学习和异常烦躁 : EnemyActionContinuous
    {
        
        public override string ActionDesc()
        {
            return "老师布置了背诵课文的任务";
        }

        public override string ResultDesc()
        {
            return $"厌恶学习({turnCount}层),异常烦躁({turnCount}层)";
        }

        public override async Task Apply()
        {
            // Both additions start before the await, so neither waits for the other, and Apply
            // completes only when both have.
            await Task.WhenAll(
                CurBattle.EffectManager.AddCountableEffect<Effect_厌恶学习>(turnCount),
                CurBattle.EffectManager.AddCountableEffect<Effect_异常烦躁>(turnCount)
            );
        }

    }
}
