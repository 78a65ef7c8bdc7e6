/*
 * Counts CardCategory.技能 cards played across a battle, starting from zero at battle start. On the
 * tenth card it announces itself and goes back to zero. isValid is true only when the count is
 * exactly 9, meaning the next such card triggers it.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_突然爆发 : Technics
    {
        private int count;

        public bool isValid => count == 9;

        public override string NumberText() => "" + count;

        public override async Task OnBattleStart()
        {
            count = 0;
            await base.OnBattleStart();
        }

        public override async Task OnPlayCard(Card card)
        {
            if (card.Category == CardCategory.技能)
            {
                count++;
                if (count >= 10)
                {
                    count = 0;
                    await NotifyApplying();
                }
            }
        }
    }
}
