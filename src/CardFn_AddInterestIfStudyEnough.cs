/*
 * Raises interest by the reflected add when at least 30 progress has been added this turn; the
 * same turn record feeds both the check in Apply and the live count shown by GetRuntimeDesc.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddInterestIfStudyEnough : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return "如果这个回合的学习进度已超过了30，兴趣" + Utils.Signed(add);
    }
    
    public override string GetRuntimeDesc()
    {
      return GetDesc() + $"({GetNum()}/30," +  (GetNum() >= 30 ? "已超过" : "未超过") + ")";
    }

    private int GetNum()
    {
      return CurBattle.RecordManager.CurrentProgressAddedOnThisTurn;
    }

    public override async Task Apply()
    {
      // Exactly 30 qualifies, because the test is >=.
      if (CurBattle.RecordManager.CurrentProgressAddedOnThisTurn >= 30)
      {
        await CurBattle.NumberManager.AddInterest(add);
      }
    }
  }
}
