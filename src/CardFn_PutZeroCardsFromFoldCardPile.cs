/*
 * Moves every fold-pile card that costs 0 energy into the hand, except cards that consume all
 * energy.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_PutZeroCardsFromFoldCardPile : CardFunction
  {
    public override string GetDesc()
    {
      return "将弃牌堆中所有消耗体力为0的牌放入手牌";
    }

    public override async Task Apply()
    {
      BattleCardManager mgr = CurBattle.CardManager;
      
      // Iterates over a ToList snapshot, so the loop is independent of FoldCards while cards are
      // moved out of it.
      foreach (Card card in mgr.FoldCards.ToList())
      {
        // Cards with ConsumeAllEnergy are skipped even when their NeedEnergy is 0.
        if (card.NeedEnergy == 0 && !card.ConsumeAllEnergy)
        {
          await mgr.DrawCardFromFoldPile(card);
        }
      }
    }
  }
}
