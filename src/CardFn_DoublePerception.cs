/*
 * Multiplies the perception stack by times by adding count*(times-1) more stacks. With 3
 * perception and times 2, 3 stacks are added for a total of 6. With no perception, nothing
 * changes.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DoublePerception : CardFunction
  {
    private int times;
    
    public override string GetDesc()
    {
      // Any value of times other than 2 gets the triple wording.
      if (times == 2) return "悟性翻倍";
      return "悟性翻三倍";
    }

    public override async Task Apply()
    {
      Effect_悟性 effect = CurBattle.EffectManager.GetEffect<Effect_悟性>();

      if (effect != null)
      {
        await CurBattle.EffectManager.AddCountableEffect<Effect_悟性>(effect.CountNum * (times - 1));
      }
    }
  }
}
