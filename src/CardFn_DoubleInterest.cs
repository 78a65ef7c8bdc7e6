/*
 * Multiplies the interest stack by times by adding count*(times-1) more stacks. With 4 interest
 * and times 3, 8 stacks are added for a total of 12. With no interest, nothing changes.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DoubleInterest : CardFunction
  {
    private int times;
    
    public override string GetDesc()
    {
      // Any value of times other than 2 gets the triple wording.
      if (times == 2) return "兴趣翻倍";
      return "兴趣翻三倍";
    }

    public override async Task Apply()
    {
      Effect_兴趣 effect = CurBattle.EffectManager.GetEffect<Effect_兴趣>();

      if (effect != null)
      {
        await CurBattle.EffectManager.AddCountableEffect<Effect_兴趣>(effect.CountNum * (times - 1));
      }
    }
  }
}
