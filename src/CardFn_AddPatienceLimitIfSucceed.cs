/*
 * On play, raises the patience cap by the reflected add, but only when the card's target enemy
 * reports Succeed().
 */
using System.Threading.Tasks;

namespace IL
{
  public class CardFn_AddPatienceLimitIfSucceed : CardFunction
  {
    // 反射
    private int add;
    
    public override string GetDesc()
    {
      return "如果这张牌导致学习某个知识点成功，则耐心上限" + Utils.Signed(add);
    }

    public override async Task Apply()
    {
      if (Card.TargetEnemy.Succeed())
      {
        CurBattle.GameData.AddPatienceMax(add);
      }
    }
  }
}
