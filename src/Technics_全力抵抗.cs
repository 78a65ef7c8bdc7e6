/*
 * Once per battle, blocks a single patience loss of 10 or more entirely. NumberText shows 1 while
 * the charge is available and 0 after it is used.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_全力抵抗 : Technics
    {
        public int preventPatienceDownNum = 10;

        private bool Valid;

        public override async Task OnBattleStart()
        {
            Valid = true;
            await base.OnBattleStart();
        }

        public override string NumberText()
        {
            if (!Valid) return "0";
            return "1";
        }

        public override async Task<(bool preventPatienceDown, int downNum)> OnPatienceDown(int downNum)
        {
            if (!Valid) return (false, downNum);

            // A loss of 10 returns (true, 0) and spends the charge. A loss of 9 returns (false, 9)
            // and keeps the charge.
            if (downNum >= preventPatienceDownNum)
            {
                await NotifyApplying();
                Valid = false;
                return (true, 0);
            }
            return (false, downNum);
        }
    }
}
