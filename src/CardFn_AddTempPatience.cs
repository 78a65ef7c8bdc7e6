/*
 * Adds temporary patience. The static text shows the raw reflected add, while GetRuntimeDesc and
 * Apply both use the value adjusted by NumberChecker.
 */
using System.Threading.Tasks;
using UnityEngine.UI;

namespace IL
{
  public class CardFn_AddTempPatience : CardFunction
  {
    // 反射
    public int add;
    
    public override string GetDesc()
    {
      return "临时耐心" + Utils.Signed(add);
    }

    public override string GetRuntimeDesc()
    {
      return "临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, true);
    }

    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, add));
    }
  }
}
