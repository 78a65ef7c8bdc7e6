/*
 * Counts turn starts within a battle and grants one energy every third one, so turns 3, 6 and 9
 * gain energy. The counter resets at battle start.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_积蓄力量 : Technics
    {
        private int count;

        public override string NumberText() => "" + count;

        public override async Task OnBattleStart()
        {
            count = 0;
            await base.OnBattleStart();
        }

        public override async Task OnTurnStart()
        {
            count++;
            if (count == 3)
            {
                count = 0;
                await NotifyApplying();
                CurBattle.CardManager.CurEnergy++;
            }
        }
    }
}
