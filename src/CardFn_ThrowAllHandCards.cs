/*
 * Discards the whole hand with a single awaited card-manager call.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_ThrowAllHandCards : CardFunction
  {
    public override string GetDesc()
    {
      return "丢弃所有手牌";
    }

    public override async Task Apply()
    {
      await CurBattle.CardManager.ThrowAllHandCards();
    }
  }
}
