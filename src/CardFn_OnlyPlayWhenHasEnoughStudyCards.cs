/*
 * Allows play only when the hand holds at least studyCardCount study-category cards. The test is
 * >=, so with studyCardCount 2, exactly two cards are enough, and a count of zero always allows
 * play.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_OnlyPlayWhenHasEnoughStudyCards : CardFunction
  {
    // 反射
    private int studyCardCount;
    
    public override async Task<bool> CanPlay()
    {
      return CurBattle.CardManager.HandCards.Count(c => c.Category == CardCategory.学习) >= studyCardCount;
    }

    public override string CannotPlayReason => $"手里有{studyCardCount}张以上学习牌才能被打出";

    public override string GetDesc()
    {
      return $"只能在手里有{studyCardCount}张以上学习牌才能被打出";
    }
  }
}
