/*
 * A discard made during PlayerPlay adds 3 progress to one enemy chosen by RandomEnemy,
 * concurrently with the notification.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_锲而不舍 : Technics
    {
        public override async Task OnThrowCard(Card card)
        {
            if (CurBattle.CurStatus == BattleStatus.PlayerPlay)
            {
                await Task.WhenAll(NotifyApplying(), CurBattle.NumberManager.AddProgress(CurBattle.CurChallenge.RandomEnemy(), 3));
            }
        }
    }
}
