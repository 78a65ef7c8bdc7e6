/*
 * Tops the hand up to limit cards with a single DrawCard call for the shortfall. With 2 cards and
 * a limit of 5, it draws 3; a hand at or above the limit draws nothing.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawCardUtilLimit : CardFunction
  {
    private int limit;

    public override string GetDesc()
    {
      return $"抽牌直到有{limit}张手牌";
    }

    public override async Task Apply()
    {
      if (CurBattle.CardManager.HandCards.Count < limit)
      {
        await CurBattle.CardManager.DrawCard(limit - CurBattle.CardManager.HandCards.Count);
      }
    }
  }
}
