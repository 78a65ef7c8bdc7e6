/*
 * Reacts to this card being thrown instead of played: OnThrow grants temporary patience, and Apply
 * is not overridden. The static text shows the raw add, and the runtime text shows the checked
 * value.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTempPatienceIfThrown : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return $"如果这张牌被丢弃，临时耐心+{add}";
    }
    
    public override string GetRuntimeDesc()
    {
      return "如果这张牌被丢弃，临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, true);
    }

    public override async Task OnThrow()
    {
      await CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, add));
    }
  }
}
