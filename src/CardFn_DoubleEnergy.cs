/*
 * Doubles current energy in place on play, so 3 becomes 6 and 0 stays 0.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DoubleEnergy : CardFunction
  {
    public override string GetDesc()
    {
      return "体力翻倍";
    }

    public override async Task Apply()
    {
      CurBattle.CardManager.CurEnergy *= 2;
    }
  }
}
