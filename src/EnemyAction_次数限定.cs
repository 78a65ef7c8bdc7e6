/*
 * Enemy action that adds Effect_次数限定 with times as its stack count; ResultDesc presents times as
 * the per-turn card limit.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_次数限定: EnemyAction
    {
        
        private int times;
        
        public override string ActionDesc()
        {
            return "凡事适可而止";
        }

        public override string ResultDesc()
        {
            return $"每个回合最多只能打出{times}张牌";
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddCountableEffect<Effect_次数限定>(times);
        }
    }
}
