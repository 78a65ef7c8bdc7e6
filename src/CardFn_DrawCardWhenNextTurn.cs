/*
 * Adds count stacks of Effect_下回合多抽少抽手牌. The description words a negative count as drawing fewer
 * cards and a non-negative count as drawing more.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawCardWhenNextTurn : CardFunction
  {
    private int count;

    public override string GetDesc()
    {
      return count < 0 ? $"下一个回合，少抽{-count}张牌" : $"下一个回合，多抽{count}张牌";
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect<Effect_下回合多抽少抽手牌>(count);
    }
  }
}
