/*
 * At battle end, announces itself and restores 5 patience directly, with itself as the source.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_稍作休息 : Technics
    {
        public override async Task OnBattleEnd()
        {
            await NotifyApplying();
            CurBattle.NumberManager.AddDirectPatience(5, this);
        }
    }
}
