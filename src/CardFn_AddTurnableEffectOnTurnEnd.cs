/*
 * Works like adding the effect on play, but deferred to OnTurnEnd: turnCount stacks of the named
 * effect are added when the turn ends. The description fills the effect's template with turnCount.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTurnableEffectOnTurnEnd : CardFunction
  {
    // 反射
    private string effect;
    // 反射
    private int turnCount;
    
    public override string GetDesc()
    {
      return $"回合结束时，添加{turnCount}层<{effect}>({string.Format(GameManager.Ins.EffectDescLister.EffectDesc[effect], turnCount)})";
    }

    public override async Task OnTurnEnd()
    {
      await CurBattle.EffectManager.AddCountableEffect(effect, turnCount);
    }
  }
}
