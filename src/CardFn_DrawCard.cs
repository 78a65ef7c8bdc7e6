/*
 * Draws count cards one at a time, awaiting each draw before the next; a count of 0 or less draws
 * nothing.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_DrawCard : CardFunction
  {
    private int count;

    public override string GetDesc()
    {
      return $"抽{count}张牌";
    }

    public override async Task Apply()
    {
      for (int i = 0; i < count; i++)
      {
        await CurBattle.CardManager.DrawOneCard();
      }
    }
  }
}
