/*
 * Enemy action that adds Effect_气血紊乱 through EffectManager.AddEffect, without a stack count, since
 * it takes no parameters.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_气血紊乱 : EnemyAction
    {
        
        public override string ActionDesc()
        {
            return "作息时间不规律";
        }

        public override string ResultDesc()
        {
            return "每抽一张牌，随机变化卡牌消耗的体力(气血紊乱)";
        }

        public override async Task Apply()
        {
            await CurBattle.EffectManager.AddEffect<Effect_气血紊乱>();
        }
    }
}
