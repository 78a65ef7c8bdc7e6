/*
 * Raises the energy limit on creation and caps temporary patience at 30. An addition that would go
 * past 30 is cut to the room left, so 24 existing plus 10 yields 6.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_急不可耐 : Technics
    {
        public override async Task OnCreate() => GameManager.Ins.GameData.EnergyLimit++;

        public override async Task<(bool addValid, int addNum)> OnAddTempPatience(int addNum)
        {
            int existTempPatience = CurBattle.EffectManager.GetEffect<Effect_临时耐心>()?.CountNum ?? 0;
            if (addNum + existTempPatience > 30)
            {
                await NotifyApplying();
                int roomLeft = 30 - existTempPatience;
                return (true, roomLeft);
            }
            return (false, addNum);
        }
    }
}
