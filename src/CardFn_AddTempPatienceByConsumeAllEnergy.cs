using System.Threading.Tasks;

namespace IL
{
  /// <summary>
  /// X is the current energy, read before being zeroed.
  /// </summary>
  public class CardFn_AddTempPatienceByConsumeAllEnergy : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return $"临时耐心+（X*{add}）";
    }

    public override string GetRuntimeDesc()
    {
      return "临时耐心+（X*" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, false) + "）";
    }

    public override async Task Apply()
    {
      // add is the reflected base, adjusted and then multiplied by the current energy.
      int totalAdd = CurBattle.NumberChecker.CheckAddTempPatience(Card, add) * CurBattle.CardManager.CurEnergy;
      // Energy is cleared before awaiting, so it is already 0 while the patience gain resolves.
      CurBattle.CardManager.CurEnergy = 0;
      await CurBattle.NumberManager.AddTempPatience(totalAdd);
    }
  }
}
