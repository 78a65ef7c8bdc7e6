/*
 * Draws one card only when the hand holds at most 3 cards at the moment Apply runs; with 4 or
 * more, nothing is drawn.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawCardWhenNoMoreThreeCards : CardFunction
  {
    public override string GetDesc()
    {
      return "如果手牌数不超过3(不包括此牌)，抽一张牌";
    }

    public override async Task Apply()
    {
      if (CurBattle.CardManager.HandCards.Count <= 3)
      {
        await CurBattle.CardManager.DrawOneCard();
      }
    }
  }
}
