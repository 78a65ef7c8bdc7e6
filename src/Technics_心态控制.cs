/*
 * Turns any patience loss of 5 or less into a loss of 1. For example, 4 becomes 1, while 6 passes
 * unchanged.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_心态控制 : Technics
    {
        public override async Task<(bool preventPatienceDown, int downNum)> OnPatienceDown(int downNum)
        {
            if (downNum <= 5)
            {
                await NotifyApplying();
                return (true, 1);
            }
            return (false, downNum);
        }
    }
}
