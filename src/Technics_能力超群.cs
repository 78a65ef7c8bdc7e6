/*
 * Each CardCategory.能力 card played restores 2 patience directly; this call passes false rather
 * than a source technique.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_能力超群 : Technics
    {
        public override async Task OnPlayCard(Card card)
        {
            if (card.Category == CardCategory.能力)
            {
                await NotifyApplying();
                await CurBattle.NumberManager.AddDirectPatience(2, false);
            }
        }
    }
}
