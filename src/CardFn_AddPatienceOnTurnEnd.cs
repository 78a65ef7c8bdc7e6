/*
 * At turn end, applies a fixed 3-point patience loss through temporary patience and passes this
 * function as the source.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddPatienceOnTurnEnd : CardFunction
  {
    public override string GetDesc()
    {
      return "这个回合结束时耐心-3";
    }

    public override async Task OnTurnEnd()
    {
      await CurBattle.NumberManager.AddPatienceThroughTempPatience(-3, this);
    }
  }
}
