/*
 * Instant enemy action that puts count copies of the 无精打采 card into the draw pile, unless
 * EffectManager.TryStopBadEffect reports the action was stopped.
 */
using System.Threading.Tasks;
using SelroVan;

namespace IL
{
    public class EnemyAction_加入无精打采卡牌到抽牌堆 : EnemyActionInstant
    { 
        
        private int count;
        
        public override string ActionDesc()
        {
            return "熬夜玩游戏";
        }

        public override string ResultDesc()
        {
            return $"加入{count}张<无精打采>卡牌到抽牌堆";
        }
        
        public override async Task Apply()
        { 
            // A true result ends the whole action before any card is added.
            if (await CurBattle.EffectManager.TryStopBadEffect())
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                // Each pass takes its own copy from CardLister and awaits its addition before the
                // next, so count 0 adds nothing.
                await CurBattle.CardManager.AddCardToDrawCardPile(GameManager.Ins.CardLister.GetCopiedCard("无精打采"));
            }
        }

    }
    
}
