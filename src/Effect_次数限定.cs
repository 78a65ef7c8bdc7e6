/*
 * A Bad countable that caps the number of cards played per turn at CountNum. Both the check and
 * the "played/max" label use the record manager's list of this turn's plays.
 */
using System.Linq;
using System.Threading.Tasks;

namespace IL
{
    public class Effect_次数限定 : EffectCountable
    {
        public Effect_次数限定(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Bad;

        protected override string GetSecondaryTitle()
        {
            return battle.RecordManager.PlayedCardsOnThisTurn.Count.ToString() + $"/{CountNum}";
        }

        public override string GetTipDesc()
        {
            return $"每个回合最多只能打出{CountNum}张牌";
        }

        public bool CanPlayCard()
        {
            // With CountNum 3, plays are allowed while 0, 1 or 2 are recorded, and refused at 3.
            return battle.RecordManager.PlayedCardsOnThisTurn.Count < CountNum;
        }

        /// <summary>
        /// Refreshing at turn start and after each play keeps the label's played count current.
        /// </summary>
        public override async Task OnPlayerTurnStart()
        {
            await NotifyChanged();
        }

        public override async Task OnPlayCardEnd(Card card)
        {
            await NotifyChanged();
        }
    }
}
