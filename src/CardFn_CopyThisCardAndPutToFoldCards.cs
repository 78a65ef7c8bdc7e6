/*
 * On play, adds Card.Clone() to the fold pile through a call that is not awaited.
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_CopyThisCardAndPutToFoldCards : CardFunction
  {
    public override string GetDesc()
    {
      return "在弃牌堆中放入此牌的复制品";
    }

    public override async Task Apply()
    {
      CurBattle.CardManager.AddCardToFoldCardPile(Card.Clone());
    }
  }
}
