/*
 * Continuous enemy action that adds turnCount stacks of Effect_无法学习 through the battle's
 * EffectManager and shows the same turnCount in ResultDesc.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_无法学习 : EnemyActionContinuous
    {
        public override string ActionDesc()
        {
            return "太难了学不会"; 
        }

        public override string ResultDesc()
        {
            return $"无法学习({turnCount}层)";
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_无法学习>(turnCount);
        }
    }
}
