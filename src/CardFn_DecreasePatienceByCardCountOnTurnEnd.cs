/*
 * At turn end, loses one patience for each recorded hand card except one, routed through temporary
 * patience; 5 recorded cards mean a loss of 4.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DecreasePatienceByCardCountOnTurnEnd : CardFunction
  {
    public override string GetDesc()
    {
      return "回合结束时，每有一张手牌(不包括此牌)，耐心-1";
    }

    public override async Task OnTurnEnd()
    {
      await CurBattle.NumberManager.AddPatienceThroughTempPatience(-(CurBattle.RecordManager.HandCardCountOnTurnEnd - 1), Card);
    }
  }
}
