/*
 * Converts current temporary patience into progress on the target, then removes Effect_临时耐心. If
 * none is active, Apply does nothing, though the runtime text still shows the checked value of 0.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_ConvertTempPatienceToProgress : CardFunction
  {
    public override string GetDesc()
    {
      return "移除<临时耐心>，将原有临时耐心值转换成学习进度";
    }

    public override string GetRuntimeDesc()
    {
      return GetDesc() + "\n(学习进度" + CurBattle.NumberChecker.CheckAddProgressAndConvertToString(Card, GetNum(), true) + ")";
    }

    public override async Task Apply()
    {
      Effect_临时耐心 effect = CurBattle.EffectManager.GetEffect<Effect_临时耐心>();

      if (effect != null)
      {
        // Must come before the removal because GetNum reads the effect count again. For example, 7
        // temporary patience gives a base of 7 progress.
        await CurBattle.NumberManager.AddProgress(Card.TargetEnemy, CurBattle.NumberChecker.CheckAddProgress(Card, GetNum()));
        await CurBattle.EffectManager.RemoveEffect(effect);
      }
    }

    private int GetNum()
    {
      Effect_临时耐心 effect = CurBattle.EffectManager.GetEffect<Effect_临时耐心>();

      if (effect != null)
      {
        return effect.CountNum;
      }

      return 0;
    }
  }
}
