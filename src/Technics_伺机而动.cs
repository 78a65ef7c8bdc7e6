/*
 * At each turn start after the first, grants one energy if no CardCategory.技能 card was played last
 * turn.
 */
using System.Threading.Tasks;
using System.Linq;

namespace IL
{
    public class Technics_伺机而动 : Technics
    {
        private bool isFirstTurn;

        public override async Task OnFirstTurnStart()
        {
            // This flag makes the next OnTurnStart skip the check once, because there is no
            // previous turn; OnTurnStart clears it afterwards.
            isFirstTurn = true;
        }

        public override async Task OnTurnStart()
        {
            if (!isFirstTurn)
            {
                // An empty PlayedCardsOnLastTurn satisfies All, so a turn with no cards played
                // also earns the energy.
                if (CurBattle.RecordManager.PlayedCardsOnLastTurn.All(c => c.Category != CardCategory.技能))
                {
                    await NotifyApplying();
                    CurBattle.CardManager.CurEnergy++;
                }
            }

            isFirstTurn = false;
        }
    }
}
