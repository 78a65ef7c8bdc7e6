/*
 * Discards every study-category hand card and grants checked temporary patience once for each card
 * discarded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddTempPatienceByThrowStudyCards : CardFunction
  {
    // 反射
    private int add;

    public override string GetDesc()
    {
      return $"丢弃所有学习牌，每丢弃一张，临时耐心+{add}";
    }

    public override string GetRuntimeDesc()
    {
      return $"丢弃所有学习牌，每丢弃一张，临时耐心" + CurBattle.NumberChecker.CheckAddTempPatienceAndConvertToString(Card, add, true);
    }

    public override async Task Apply()
    {
      // Taking a ToList snapshot keeps the loop independent of HandCards while cards are being
      // thrown.
      List<Card> cards = CurBattle.CardManager.HandCards.Where(c => c.Category == CardCategory.学习).ToList();
      // Reversed, so matching cards are thrown starting from the last hand position and moving
      // backward.
      cards.Reverse();
      foreach (Card card in cards)
      {
        // The patience gain and the throw start together, and each iteration waits for both. Three
        // study cards give three separate gains of the checked add; a hand with none gives
        // nothing.
        await Task.WhenAll(CurBattle.NumberManager.AddTempPatience(CurBattle.NumberChecker.CheckAddTempPatience(Card, add)),
          CurBattle.CardManager.ThrowCard(card));
      }
    }
  }
}
