/*
 * On play, adds one stack of Effect_临时耐心不消失, which the description ties to keeping temporary
 * patience into the next turn.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_TempPatienceWontDisappearWhenNextTurn : CardFunction
  {
    public override string GetDesc()
    {
      return "下一个回合开始时，临时耐心不会消失";
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect<Effect_临时耐心不消失>(1);
    }
  }
}
