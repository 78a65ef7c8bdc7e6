/*
 * Instant enemy action that passes -count to AddCountableEffect for Effect_下回合多抽少抽手牌, so count 2
 * adds -2 stacks while ResultDesc shows 2.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_少抽手牌 : EnemyActionInstant
    {
        private int count;
        
        public override string ActionDesc()
        {
            return "感觉大脑不够用";
        }

        public override string ResultDesc()
        {
            return $"下回合少抽{count}张手牌";
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_下回合多抽少抽手牌>(-count);
        }
    }
}
