/*
 * Counts shuffles within a battle and grants one energy on every second shuffle. The counter shown
 * by NumberText resets at battle start and after each grant, so it cycles 0, 1, 0.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_体力过人 : Technics
    {
        private int count;

        public override string NumberText() => "" + count;

        public override async Task OnBattleStart()
        {
            count = 0;
            await base.OnBattleStart();
        }

        public override async Task OnShuffleCards()
        {
            count++;
            if (count == 2)
            {
                count = 0;
                await NotifyApplying();
                CurBattle.CardManager.CurEnergy++;
            }
        }
    }
}
