/*
 * Each play raises the add of CardFn_AddProgress by increaseNum on every card that shares this
 * card's original name.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_IncreaseAddProgressByPlayCount : CardFunction
  {
    // 反射
    private int increaseNum;
    
    public override string GetDesc()
    {
      return $"每打出一次，在此次学习过程中所有<{CardLister.GetOriginalCardName(Card.Name)}>卡牌的学习进度增加{increaseNum}";
    }

    public override async Task Apply()
    {
      // This card is appended to AllCards so its own function is raised as well; cards are matched
      // by comparing their GetOriginalCardName results.
      foreach (var card in CurBattle.CardManager.AllCards.Concat(new[] { Card }))
      {
        if (CardLister.GetOriginalCardName(card.Name) == CardLister.GetOriginalCardName(Card.Name))
        {
          card.GetFunction<CardFn_AddProgress>().add += increaseNum;
        }
      }
    }
  }
}
