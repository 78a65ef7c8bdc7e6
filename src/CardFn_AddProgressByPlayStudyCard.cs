/*
 * Adds progress equal to the number of study-category cards played this turn times the checked
 * per-card amount. GetNum computes this value for both the runtime text and Apply, so the two
 * agree.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.UI;

namespace IL
{
  public class CardFn_AddProgressByPlayStudyCard : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return $"这个回合内每打出过一张学习牌，学习进度+{add}";
    }

    public override string GetRuntimeDesc()
    {
      return "这个回合内每打出过一张学习牌，学习进度" + CurBattle.NumberChecker.CheckAddProgressAndConvertToString(Card, add, true)
        + "\n(学习进度" + Utils.Signed(GetNum()) + ")";
    }
    
    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddProgress(Card.TargetEnemy, GetNum());
    }

    private int GetNum()
    {
      // The count comes from the turn's play record. For example, 3 study cards played with a
      // checked amount of 2 give 6; if none were played, the result is 0.
      return CurBattle.RecordManager.PlayedCardsOnThisTurn.Count(c => c.Category == CardCategory.学习)
      * CurBattle.NumberChecker.CheckAddProgress(Card, add);
    }
  }
}
