/*
 * Supplies only the description tag for a card that cannot be removed.
 */
namespace IL
{
  public class CardFn_CannotRemove : CardFunction
  {
    public override string GetDesc()
    {
      return "【不可被移除】";
    }
  }
}
