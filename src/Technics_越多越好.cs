/*
 * At the first turn start, announces itself and draws two extra cards.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_越多越好 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await CurBattle.CardManager.DrawCard(2);
        }
    }
}
