/*
 * At battle end, restores 10 patience if patience is at or below half the maximum. With a maximum
 * of 75, integer division puts the threshold at 37.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_心有不甘 : Technics
    {
        public override async Task OnBattleEnd()
        {
            if (CurBattle.GameData.Patience <= CurBattle.GameData.PatienceMax / 2)
            {
                CurBattle.GameData.AddPatience(10);
                await NotifyApplying();
            }
        }
    }
}
