/*
 * Lets the player choose one hand card and adds times clones of it to the hand.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_CopyHandCard : CardFunction
  {
    private int times;
    
    public override string GetDesc()
    {
      return $"选择一张手牌并复制{times}张";
    }

    public override async Task Apply()
    {
      BattleCardManager mgr = CurBattle.CardManager;
      
      // With at most one card in hand, no choice is offered and nothing is copied.
      if (mgr.HandCards.Count <= 1)
      {
        return;
      }
      
      var cards = await mgr.ChooseCards(GetDesc(), CurBattle.CardManager.HandCards, 1);

      for (int i = 0; i < times; i++)
      {
        // Each iteration clones the chosen card anew, so times 2 adds two separate copies.
        await mgr.AddCardToHand(cards[0].Clone());
      }
    }
  }
}
