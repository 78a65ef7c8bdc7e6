/*
 * On play, adds turnCount stacks of the effect named by the reflected string. The description
 * shows the count, the effect name and its EffectDescLister template filled with turnCount.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTurnableEffect : CardFunction
  {
    // 反射
    private string effect;
    // 反射
    private int turnCount;
    
    public override string GetDesc()
    {
      return $"添加{turnCount}层<{effect}>({string.Format(GameManager.Ins.EffectDescLister.EffectDesc[effect], turnCount)})";
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect(effect, turnCount);
    }
  }
}
