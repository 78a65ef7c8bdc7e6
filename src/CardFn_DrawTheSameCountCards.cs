/*
 * Draws as many cards as were recorded as thrown during this card's play, awaiting each draw in
 * turn; if none were thrown, nothing is drawn.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawTheSameCountCards : CardFunction
  {
    public override string GetDesc()
    {
      return "抽相同数量张牌";
    }

    public override async Task Apply()
    {
      int count = CurBattle.RecordManager.ThrowCardsOnPlayCard.Count;
      for (int i = 0; i < count; i++)
      {
        await CurBattle.CardManager.DrawOneCard();
      }
    }
  }
}
