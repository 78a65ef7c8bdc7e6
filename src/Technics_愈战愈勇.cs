/*
 * Each CardCategory.技能 card played grants 3 temporary patience, alongside the notification.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_愈战愈勇 : Technics
    {
        public override async Task OnPlayCard(Card card)
        {
            if (card.Category == CardCategory.技能)
            {
                await Task.WhenAll(NotifyApplying(), CurBattle.NumberManager.AddTempPatience(3));
            }
        }
    }
}
