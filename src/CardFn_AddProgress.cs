/*
 * Adds progress to the card's target enemy. GetDesc shows the raw reflected add, while
 * GetRuntimeDesc and Apply both pass it through NumberChecker, so the shown value matches the
 * applied one.
 */
using System.Threading.Tasks;
using UnityEngine.UI;

namespace IL
{
  public class CardFn_AddProgress : CardFunction
  {
    // 反射
    public int add;
    
    public override string GetDesc()
    {
      return "学习进度" + Utils.Signed(add);
    }

    public override string GetRuntimeDesc()
    {
      return "学习进度" + CurBattle.NumberChecker.CheckAddProgressAndConvertToString(Card, add, true);
    }

    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddProgress(Card.TargetEnemy, CurBattle.NumberChecker.CheckAddProgress(Card, add));
    }
  }
}
