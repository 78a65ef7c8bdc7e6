/*
 * Each play lowers the add of this card's CardFn_AddTempPatience by 1, clamped at zero, so 3
 * becomes 2 and 0 stays 0.
 */
using System;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DecreaseAddTempPatienceByPlay : CardFunction
  {
    public override string GetDesc()
    {
      return $"在此次学习过程中，这张牌每打出过一次，其数值减1。";
    }

    public override async Task Apply()
    {
      CardFn_AddTempPatience fn = GetFunction<CardFn_AddTempPatience>();
      fn.add = Math.Max(0, fn.add - 1);
    }
  }
}
