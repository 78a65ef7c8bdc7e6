/*
 * Converts interest into progress. The Effect_兴趣 count times the reflected times becomes progress
 * on the target after NumberChecker adjustment, and the interest effect is then removed.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_ConvertInterestToProgress : CardFunction
  {
    // 反射
    private int times;
    
    public override string GetDesc()
    {
      return $"移除<兴趣>,将原有兴趣值的{times}倍数值转换成学习进度";
    }

    public override string GetRuntimeDesc()
    {
      return GetDesc() + "\n(学习进度" + CurBattle.NumberChecker.CheckAddProgressAndConvertToString(Card, GetNum(), true) + ")";
    }

    public override async Task Apply()
    {
      Effect_兴趣 effect = CurBattle.EffectManager.GetEffect<Effect_兴趣>();
      
      // Progress is added before the removal because GetNum reads the effect again; removing it
      // first would make the base 0. With 5 interest and times 2, the base progress is 10. With no
      // interest, this call still runs, with a base of 0.
      await CurBattle.NumberManager.AddProgress(Card.TargetEnemy, CurBattle.NumberChecker.CheckAddProgress(Card, GetNum()));
      
      if (effect != null)
      {
        await CurBattle.EffectManager.RemoveEffect(effect);
      }
    }

    private int GetNum()
    {
      Effect_兴趣 effect = CurBattle.EffectManager.GetEffect<Effect_兴趣>();

      if (effect != null)
      {
        return effect.CountNum * times;
      }

      return 0;
    }
  }
}
