/*
 * The first patience drop in each battle draws two cards. Valid is set at battle start and cleared
 * on use, so later drops in that battle do nothing.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_猝不及防 : Technics
    {
        private bool Valid;

        public override async Task OnBattleStart()
        {
            Valid = true;
            await base.OnBattleStart();
        }

        public override async Task OnPatienceChanged(int changedNum)
        {
            if (Valid && changedNum < 0)
            {
                await NotifyApplying();
                Valid = false;
                await CurBattle.CardManager.DrawCard(2);
            }
        }
    }
}
