/*
 * Adds num stacks of the countable effect named by the reflected effect string. The description
 * formats num into that effect's template from EffectDescLister.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddSpecialEffect : CardFunction
  {
    // 反射
    private string effect;
    // 反射
    private int num;
    
    public override string GetDesc()
    {
      return string.Format(GameManager.Ins.EffectDescLister.EffectDesc[effect], num);
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect(effect, num);
    }
  }
}
