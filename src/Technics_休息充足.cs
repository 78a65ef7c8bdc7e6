/*
 * At the player's first turn start, announces itself and adds one energy.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_休息充足 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            CurBattle.CardManager.CurEnergy++;
        }
    }
}
