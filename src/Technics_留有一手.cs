/*
 * At each turn end, grants 5 temporary patience only when none is left; any positive amount blocks
 * it.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_留有一手 : Technics
    {
        public override async Task OnTurnEnd()
        {
            if (CurBattle.NumberManager.TempPatience == 0)
            {
                await NotifyApplying();
                await CurBattle.NumberManager.AddTempPatience(5);
            }
        }
    }
}
