/*
 * Enemy action that removes count cards from the draw pile through CardManager.RemoveDrawCards,
 * unless EffectManager.TryStopBadEffect returns true.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_移除抽牌堆中的牌 : EnemyAction
    {
        
        private int count;
        public override string ActionDesc()
        {
            return "上课迟到";
        }

        public override string ResultDesc()
        {
            return "移除抽牌堆中的随机"+ count + "张牌";
        }

        public override async Task Apply()
        {
            // A stopped bad effect skips the removal entirely.
            if (await CurBattle.EffectManager.TryStopBadEffect())
            {
                return;
            }

            await CurBattle.CardManager.RemoveDrawCards(count);
        }
    }
}
