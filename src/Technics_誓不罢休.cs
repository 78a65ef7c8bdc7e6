/*
 * A discard made while the battle is in PlayerPlay grants 3 temporary patience; discards in any
 * other status do nothing.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_誓不罢休 : Technics
    {
        public override async Task OnThrowCard(Card card)
        {
            if (CurBattle.CurStatus == BattleStatus.PlayerPlay)
            {
                await NotifyApplying();
                await CurBattle.NumberManager.AddTempPatience(3);
            }
        }
    }
}
