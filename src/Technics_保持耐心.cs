/*
 * At each turn start, unless Effect_临时耐心不消失 is present, adds a negative count of up to 15
 * temporary patience. For example, 22 gives −15 and 9 gives −9.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_保持耐心 : Technics
    {
        public override async Task OnTurnStart()
        {
            if (CurBattle.EffectManager.GetEffect<Effect_临时耐心不消失>() != null)
                return;

            if (CurBattle.EffectManager.GetEffect<Effect_临时耐心>() != null)
            {
                await NotifyApplying();
                await CurBattle.EffectManager.AddCountableEffect<Effect_临时耐心>(-System.Math.Min(15, CurBattle.NumberManager.TempPatience));
            }
        }
    }
}
