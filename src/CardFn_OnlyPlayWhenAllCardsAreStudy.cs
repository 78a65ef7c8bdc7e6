/*
 * Allows play only when every hand card is study-category. TrueForAll returns true for an empty
 * hand.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_OnlyPlayWhenAllCardsAreStudy : CardFunction
  {
    public override async Task<bool> CanPlay()
    {
      return CurBattle.CardManager.HandCards.TrueForAll(c => c.Category == CardCategory.学习);
    }

    public override string CannotPlayReason => "只有在所有的手牌都是学习牌时才能被打出";

    public override string GetDesc()
    {
      return "只有在所有的手牌都是学习牌时才能被打出";
    }
  }
}
