/*
 * The turn-start notification is its only action here.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_保留体力 : Technics
    {
        public override async Task OnTurnStart()
        {
            await NotifyApplying();
        }
    }
}
