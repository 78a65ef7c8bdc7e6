/*
 * Lets the player choose up to count hand cards and throws each chosen card in order.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_ThrowHandCard : CardFunction
  {
    private int count;

    public override string GetDesc()
    {
      return $"丢弃{count}张手牌";
    }

    public override async Task Apply()
    {
      // Clamped to the hand size, so count 3 with 2 cards in hand chooses 2. An empty hand, or a
      // count of zero or less, returns before any choice is offered.
      int throwCount = System.Math.Min(count, CurBattle.CardManager.HandCards.Count);
      
      if (throwCount <= 0) return;

      BattleCardManager mgr = CurBattle.CardManager;
      
      foreach (Card card in await mgr.ChooseCards(GetDesc(), CurBattle.CardManager.HandCards, throwCount))
      {
        await mgr.ThrowCard(card);
      }
    }
  }
}
