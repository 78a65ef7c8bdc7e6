/*
 * Enemy effect that, for each played card whose Category is not 学习, notifies its enemy and adds a
 * fresh copy of the 略有疲惫 card to the draw pile.
 */
using System;
using System.Threading.Tasks;
using SelroVan;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_不务正业 : EnemyEffect
    {
        public EnemyEffect_不务正业(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"每打出一张非学习牌，加入一张<略有疲惫>卡牌到抽牌堆";
        }


        public override async Task OnPlayCard(Card card)
        {
            // Cards of category 学习 trigger nothing.
            if (card.Category != CardCategory.学习)
            {
                await NotifyApplying();
                await battle.CardManager.AddCardToDrawCardPile(GameManager.Ins.CardLister.GetCopiedCard("略有疲惫"));
            }
        }
    }
}
