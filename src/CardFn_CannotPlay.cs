/*
 * Makes the card unplayable: CanPlay always returns false, and the refusal reason reuses the
 * description text.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_CannotPlay : CardFunction
  {
    public override async Task<bool> CanPlay()
    {
      return false;
    }

    public override string CannotPlayReason => GetDesc();
    
    public override string GetDesc()
    {
      return "不可打出";
    }
  }
}
