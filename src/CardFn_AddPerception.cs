/*
 * On play, passes the reflected add to the number manager's perception total; the description
 * shows the value signed.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddPerception : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return "悟性" + Utils.Signed(add);
    }

    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddPerception(add);
    }
  }
}
