/*
 * Allows play only when the hand holds exactly one card, and reuses the description as the refusal
 * reason.
 */
namespace IL
{
  public class CardFn_OnlyPlayWhenLastCard : CardFunction
  {
    public override async System.Threading.Tasks.Task<bool> CanPlay()
    {
      return CurBattle.CardManager.HandCards.Count == 1;
    }

    public override string CannotPlayReason => GetDesc();

    public override string GetDesc()
    {
      return "只能是最后一张手牌才能被打出";
    }
  }
}
