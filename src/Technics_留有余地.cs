/*
 * After a card is played or discarded, draws one card if the hand is left empty. Both hooks go
 * through DrawIfHandEmpty, so the check lives in one place.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_留有余地 : Technics
    {
        public override async Task OnPlayCard(Card card)
        {
            await DrawIfHandEmpty(card);
        }

        public override async Task OnThrowCard(Card card)
        {
            await DrawIfHandEmpty(card);
        }

        private async Task DrawIfHandEmpty(Card card)
        {
            if (CurBattle.CardManager.HandCards.Count == 0)
            {
                await NotifyApplying();
                await CurBattle.CardManager.DrawOneCard();
            }
        }
    }
}
