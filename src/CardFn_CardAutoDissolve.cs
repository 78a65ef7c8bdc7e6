/*
 * When OnTurnEnd is called, dissolves this function's own card through a DissolveCard call that is
 * not awaited.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_CardAutoDissolve : CardFunction
  {
    public override string GetDesc()
    {
      return "【自动消耗】";
    }

    public override async Task OnTurnEnd()
    {
      CurBattle.CardManager.DissolveCard(Card);
    }
  }
}
