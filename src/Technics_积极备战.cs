/*
 * At the first turn start of a boss challenge, announces itself and restores 20 patience directly;
 * other challenges are unaffected.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_积极备战 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            if (CurBattle.CurChallenge.IsBoss)
            {
                await NotifyApplying();
                CurBattle.NumberManager.AddDirectPatience(20, this);
            }
        }
    }
}
