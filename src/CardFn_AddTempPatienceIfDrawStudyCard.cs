/*
 * Grants checked temporary patience only when the first card recorded as drawn during this card's
 * play is a study card.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTempPatienceIfDrawStudyCard : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return "如果抽到的是学习牌，临时耐心" + Utils.Signed(add);
    }
    
    public override string GetRuntimeDesc()
    {
      return "如果抽到的是学习牌，临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, true);
    }

    public override async Task Apply()
    {
      // The count check comes first, so an empty draw record skips the index and adds nothing.
      // Only element 0 is inspected, even if several cards were drawn.
      if (CurBattle.RecordManager.DrawCardsOnPlayCard.Count > 0 && CurBattle.RecordManager.DrawCardsOnPlayCard[0].Category == CardCategory.学习)
      {
        await CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, add));
      }
    }
  }
}
