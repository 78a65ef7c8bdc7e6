/*
 * At the first turn start, announces itself and grants 10 temporary patience.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_有备而来 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await CurBattle.NumberManager.AddTempPatience(10);
        }
    }
}
