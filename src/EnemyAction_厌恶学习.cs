/*
 * Continuous enemy action that adds turnCount stacks of Effect_厌恶学习 through EffectManager;
 * turnCount comes from the EnemyActionContinuous base and also fills ResultDesc.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_厌恶学习 : EnemyActionContinuous
    {
        
        public override string ActionDesc()
        {
            return "老师布置作业";
        }

        public override string ResultDesc()
        {
            return $"厌恶学习({turnCount}层)"; 
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_厌恶学习>(turnCount);
        }


    }
}
