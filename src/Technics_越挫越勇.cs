/*
 * Whenever patience drops, adds 3 progress to every enemy in the current challenge concurrently; a
 * rise or a zero change does nothing.
 */
using System.Threading.Tasks;
using System.Linq;

namespace IL
{
    public class Technics_越挫越勇 : Technics
    {
        public override async Task OnPatienceChanged(int changedNum)
        {
            if (changedNum < 0)
            {
                await NotifyApplying();
                await Task.WhenAll(CurBattle.CurChallenge.Enemies.Select(e => CurBattle.NumberManager.AddProgress(e, 3)).ToList());
            }
        }
    }
}
