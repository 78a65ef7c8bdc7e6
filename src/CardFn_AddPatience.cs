/*
 * Adds patience directly, bypassing temporary patience. The reflected add is first passed through
 * GameUtils.OnAddPatience, so the description and the effect use the same adjusted number.
 */
using System.Threading.Tasks;

namespace IL
{
  // 通过AddDirectPatience的方式添加的耐心不视为生效于临时耐心
  public class CardFn_AddPatience : CardFunction
  {
    // 反射
    private int add;

    private int RealAddNum => GameUtils.OnAddPatience(add);

    public override string GetDesc()
    {
      return "耐心" + Utils.Signed(RealAddNum) + "（无视临时耐心）";
    }

    public override async Task Apply()
    {
      await CurBattle.NumberManager.AddDirectPatience(RealAddNum, this.Card);
    }
  }
}
