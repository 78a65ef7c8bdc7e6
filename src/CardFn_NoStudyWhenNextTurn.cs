/*
 * On play, adds one stack of Effect_下次不学; this class does not itself block study cards.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_NoStudyWhenNextTurn : CardFunction
  {
    public override string GetDesc()
    {
      return "下一个回合，无法学习（不能打出学习牌）";
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect<Effect_下次不学>(1);
    }
  }
}
