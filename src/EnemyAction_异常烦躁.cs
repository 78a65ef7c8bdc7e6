/*
 * Continuous enemy action that adds turnCount stacks of Effect_异常烦躁 to the battle's EffectManager;
 * ResultDesc shows that same turnCount.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_异常烦躁 : EnemyActionContinuous
    {
        public override string ActionDesc()
        {
            return "背诵知识点";
        }

        public override string ResultDesc()
        {
            return $"异常烦躁({turnCount}层)"; 
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_异常烦躁>(turnCount);
        }


    }
}
