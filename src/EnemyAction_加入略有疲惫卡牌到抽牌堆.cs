/*
 * Enemy action that adds count copies of the 略有疲惫 card to the draw pile, one awaited addition at a
 * time, unless TryStopBadEffect returns true.
 */
using System.Threading.Tasks;
using SelroVan;

namespace IL
{
    public class EnemyAction_加入略有疲惫卡牌到抽牌堆 : EnemyAction
    {
        private int count;
        
        public override string ActionDesc()
        {
            return "学习过度";
        }

        public override string ResultDesc()
        {
            return $"加入{count}张<略有疲惫>卡牌到抽牌堆";
        }
        
        public override async Task Apply()
        {
            // When the bad effect is stopped, no card at all is added, not just fewer.
            if (await CurBattle.EffectManager.TryStopBadEffect())
            {
                return;
            }
            // Each iteration requests a new copy, so with count 3 three separate cards are added.
            for (int i = 0; i < count; i++)
            {
                await CurBattle.CardManager.AddCardToDrawCardPile(GameManager.Ins.CardLister.GetCopiedCard("略有疲惫"));
            }
        }
    }
}
