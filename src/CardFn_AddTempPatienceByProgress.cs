/*
 * Adds temporary patience equal to the progress added so far this turn, after NumberChecker
 * adjustment. GetNum reads the turn record, so the runtime text shows the gain this card would
 * give right now.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTempPatienceByProgress : CardFunction
  {
    
    public override string GetDesc()
    {
      return "临时耐心增加这个回合的学习进度值";
    }

    public override string GetRuntimeDesc()
    {
      return GetDesc() + "(临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, GetNum(), true) + ")";
    }

    private int GetNum()
    {
      return CurBattle.RecordManager.CurrentProgressAddedOnThisTurn;
    }

    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, GetNum()));
    }
    
  }
}
