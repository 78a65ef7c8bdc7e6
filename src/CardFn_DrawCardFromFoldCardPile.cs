/*
 * Lets the player pick one card from the fold pile and moves it into the hand.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawCardFromFoldCardPile : CardFunction
  {
    public override string GetDesc()
    {
      return "从弃牌堆中选择一张牌放入手牌当中";
    }

    public override async Task Apply()
    {
      BattleCardManager mgr = CurBattle.CardManager;
      
      // An empty pile returns early, so ChooseCards is never called with nothing to choose from.
      if (mgr.FoldCards.Count <= 0)
      {
        return;
      }

      Card card = (await mgr.ChooseCards("选择一张牌放入手牌当中", CurBattle.CardManager.FoldCards, 1))[0];
      
      // Removed from the pile before being added to the hand, so the card is never in both.
      mgr.FoldCards.Remove(card);
      await mgr.AddCardToHand(card);
    }
  }
}
