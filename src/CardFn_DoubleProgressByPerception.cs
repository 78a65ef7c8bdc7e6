/*
 * Holds only the public multiplier times and a description; no hook is overridden here.
 */
namespace IL
{
  public class CardFn_DoubleProgressByPerception : CardFunction
  {
    public int times;
    
    public override string GetDesc()
    {
      return $"悟性造成的加成翻{times}倍";
    }
  }
}
