/*
 * Dissolves its own card as part of being played, through a DissolveCard call that is not awaited.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_CardDissolve : CardFunction
  {
    public override string GetDesc()
    {
      return "【消耗】";
    }

    public override async Task Apply()
    {
      CurBattle.CardManager.DissolveCard(Card);
    }
  }
}
