/*
 * At the first turn start, gains one perception, running concurrently with the notification.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_课前预习 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await Task.WhenAll(NotifyApplying(), CurBattle.NumberManager.AddPerception(1));
        }
    }
}
