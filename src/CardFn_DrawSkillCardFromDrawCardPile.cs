/*
 * Lets the player pick one skill-category card from the draw pile and moves it into the hand.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawSkillCardFromDrawCardPile : CardFunction
  {
    public override string GetDesc()
    {
      return "从抽牌堆中选择一张技能牌放入手牌当中";
    }

    public override async Task Apply()
    {
      var skillCards = CurBattle.CardManager.DrawCards.Where(c => c.Category == CardCategory.技能).ToList();

      // With no skill cards in the draw pile, a tip is shown and no choice is offered.
      if (skillCards.Count <= 0)
      {
        Tip.Create("抽牌堆中没有技能牌");
        return;
      }

      BattleCardManager mgr = CurBattle.CardManager;
      
      var card = (await mgr.ChooseCards("选择一张技能牌放入手牌当中", skillCards, 1))[0];
      
      // Removed from the draw pile before being added to the hand, so the card exists in only one
      // place.
      mgr.DrawCards.Remove(card);
      await mgr.AddCardToHand(card);
    }
  }
}
