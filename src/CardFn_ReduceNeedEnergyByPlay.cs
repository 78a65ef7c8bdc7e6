/*
 * Each play lowers this card's NeedEnergy by 1, floored at zero, and sets NeedEnergyHasChanged; 2
 * becomes 1 and 0 stays 0.
 */
using System;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_ReduceNeedEnergyByPlay : CardFunction
  {
    public override string GetDesc()
    {
      return "在本次学习过程中每打出一次，这张牌消耗的体力-1";
    }

    public override async Task Apply()
    {
      Card.NeedEnergy = Math.Max(0, Card.NeedEnergy - 1);
      Card.NeedEnergyHasChanged = true;
    }
  }
}
