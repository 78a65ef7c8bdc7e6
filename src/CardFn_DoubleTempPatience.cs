/*
 * Doubles temporary patience by adding a stack equal to its current count, so 5 becomes 10. With
 * no Effect_临时耐心 present, nothing happens.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DoubleTempPatience : CardFunction
  {
    public override string GetDesc()
    {
      return "临时耐心翻倍";
    }

    public override async Task Apply()
    {
      Effect_临时耐心 effect = CurBattle.EffectManager.GetEffect<Effect_临时耐心>();

      if (effect != null)
      {
        await CurBattle.EffectManager.AddCountableEffect<Effect_临时耐心>(effect.CountNum);
      }
    }
  }
}
