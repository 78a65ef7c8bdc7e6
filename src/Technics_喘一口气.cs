/*
 * At each turn end, announces itself and directly restores one patience, passing itself as the
 * source.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_喘一口气 : Technics
    {
        public override async Task OnTurnEnd()
        {
            await NotifyApplying();
            await CurBattle.NumberManager.AddDirectPatience(1, this);
        }
    }
}
