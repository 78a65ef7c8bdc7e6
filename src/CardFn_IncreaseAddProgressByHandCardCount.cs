/*
 * Implements IAffectProgress by reporting increaseNum extra progress for each hand card other than
 * this one; 4 other cards with increaseNum 2 report 8.
 */
using System.Linq;

namespace IL
{
  public class CardFn_IncreaseAddProgressByHandCardCount : CardFunction, IAffectProgress
  {
    // 反射
    private int increaseNum;
    
    public override string GetDesc()
    {
      return $"每有一张手牌(不包括此牌)，学习进度值额外增加{increaseNum}";
    }

    public int GetAffectedProgress()
    {
      return CurBattle.CardManager.HandCards.Count(c => c != Card) * increaseNum;
    }
  }
}
