/*
 * Removes EnemyEffect_临时困难 from the card's target enemy if it has one; otherwise nothing happens.
 * The removal call is not awaited.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_RemoveTempDifficulty : CardFunction
  {
    public override string GetDesc()
    {
      return "移除临时困难";
    }

    public override async Task Apply()
    {
      EnemyEffect_临时困难 effect = Card.TargetEnemy.GetEnemyEffect<EnemyEffect_临时困难>();
      if (effect != null)
      {
        Card.TargetEnemy.RemoveEnemyEffect(effect);
      }
    }
  }
}
