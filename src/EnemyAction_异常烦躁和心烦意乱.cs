/*
 * Continuous enemy action that adds turnCount stacks of Effect_异常烦躁 and of Effect_心烦意乱.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_异常烦躁和心烦意乱 : EnemyActionContinuous
    {
        
        public override string ActionDesc()
        {
            return "家长天天逼你背书";
        }

        public override string ResultDesc()
        {
            return $"异常烦躁({turnCount}层),心烦意乱({turnCount}层)";
        }

        public override async Task Apply()
        {
            // Both calls start before the await, so they run concurrently, and Apply finishes once
            // both tasks are done.
            await Task.WhenAll(
                CurBattle.EffectManager.AddCountableEffect<Effect_异常烦躁>(turnCount),
                CurBattle.EffectManager.AddCountableEffect<Effect_心烦意乱>(turnCount)
            );
        }

    }
}
