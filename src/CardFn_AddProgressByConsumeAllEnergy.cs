/*
 * Spends all current energy to add progress. The checked per-point amount is multiplied by
 * CurEnergy, and energy is then set to zero.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddProgressByConsumeAllEnergy : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return $"学习进度+（X*{add}）";
    }

    public override string GetRuntimeDesc()
    {
      return "学习进度+（X*" + CurBattle.NumberChecker.CheckAddProgressAndConvertToString(Card, add, false) + "）";
    }
    
    public override async Task Apply()
    {
      // Energy is read here before the next line clears it. A checked amount of 4 with 3 energy
      // adds 12 progress, and 0 energy adds 0.
      await CurBattle.NumberManager.AddProgress(Card.TargetEnemy, CurBattle.NumberChecker.CheckAddProgress(Card, add) * CurBattle.CardManager.CurEnergy);
      CurBattle.CardManager.CurEnergy = 0;
    }
  }
}
