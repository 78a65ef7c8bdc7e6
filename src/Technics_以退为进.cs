/*
 * Each time patience drops, draws two cards; a rise or a zero change is ignored.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_以退为进 : Technics
    {
        public override async Task OnPatienceChanged(int changedNum)
        {
            if (changedNum < 0)
            {
                await NotifyApplying();
                await CurBattle.CardManager.DrawCard(2);
            }
        }
    }
}
