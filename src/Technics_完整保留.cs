/*
 * Its only turn-end action here is the notification.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_完整保留 : Technics
    {
        public override async Task OnTurnEnd()
        {
            await NotifyApplying();
        }
    }
}
