/*
 * On play, adds decreaseNum stacks of Effect_悟性减少; this class has no turn-end hook of its own.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DecreasePerceptionOnTurnEnd : CardFunction
  {
    private int decreaseNum;
    
    public override string GetDesc()
    {
      return $"回合结束时，悟性-{decreaseNum}";
    }

    public override async Task Apply()
    {
      await CurBattle.EffectManager.AddCountableEffect<Effect_悟性减少>(decreaseNum);
    }
  }
}
