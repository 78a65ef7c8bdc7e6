/*
 * Supplies only the description of a three-card play limit; this class defines no play check.
 */
namespace IL
{
  public class CardFn_CannotPlayMoreThanThreeCards : CardFunction
  {
    public override string GetDesc()
    {
      return "当这张牌在手牌中，该回合不能打出3张以上的牌";
    }
  }
}
