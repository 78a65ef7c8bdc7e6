/*
 * Continuous enemy action that adds turnCount stacks of Effect_心烦意乱 through EffectManager; the
 * turnCount field comes from the EnemyActionContinuous base.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_心烦意乱 : EnemyActionContinuous
    {
        
        public override string ActionDesc()
        {
            return "家长逼你学习";
        }

        public override string ResultDesc()
        {
            return $"心烦意乱({turnCount}层)";
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_心烦意乱>(turnCount);
        }


    }
}
