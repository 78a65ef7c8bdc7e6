/*
 * Grants checked temporary patience only when no Effect_临时耐心 is active, which is detected by
 * GetEffect returning null.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTempPatienceIfNoTempPatience : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return "如果没有临时耐心，临时耐心" + Utils.Signed(add);
    }
    
    public override string GetRuntimeDesc()
    {
      return "如果没有临时耐心，临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, true);
    }

    public override async Task Apply()
    {
      // Any existing stack, however small, blocks the gain entirely; the code does not top up an
      // existing amount.
      if (CurBattle.EffectManager.GetEffect<Effect_临时耐心>() == null)
      {
        await CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, add));
      }
    }
  }
}
