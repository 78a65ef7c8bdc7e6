/*
 * Enemy action that adds count copies of the 精疲力竭 card to the draw pile, one at a time, unless
 * EffectManager.TryStopBadEffect returns true first.
 */
using System.Threading.Tasks;
using SelroVan;


namespace IL
{
    public class EnemyAction_加入精疲力竭卡牌到抽牌堆 : EnemyAction
    {
     
        private int count;

        public override string ActionDesc()
        {
            return "熬夜学习";
        }

        public override string ResultDesc()
        {
            return $"加入{count}张<精疲力竭>卡牌到抽牌堆";
        }
        
        public override async Task Apply()
        {
            // A true result skips every card; the check happens once, before the loop, not per
            // card.
            if (await CurBattle.EffectManager.TryStopBadEffect())
            {
                return;
            }
            // Additions are awaited in sequence, and a count of 0 or less adds nothing.
            for (int i = 0; i < count; i++)
            {
                //一个CardData Instance的数据不能被多个Card所引用，否则修改Card数据时，会导致相同Data所引用的所有Card都进行修改。
                await CurBattle.CardManager.AddCardToDrawCardPile(GameManager.Ins.CardLister.GetCopiedCard("精疲力竭"));
            }
        }
    }
}
