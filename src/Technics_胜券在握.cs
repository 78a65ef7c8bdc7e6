/*
 * At the first turn start, adds 4 progress to every enemy in the challenge, with all additions
 * running concurrently.
 */
using System.Threading.Tasks;
using System.Linq;

namespace IL
{
    public class Technics_胜券在握 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await Task.WhenAll(CurBattle.CurChallenge.Enemies.Select(e => CurBattle.NumberManager.AddProgress(e, 4)).ToList());
        }
    }
}
