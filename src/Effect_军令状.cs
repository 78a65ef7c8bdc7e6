/*
 * A Bad effect with its own eight-turn countdown held in leftTurnCount rather than CountNum. At
 * each aging at player turn end it decrements, and when the countdown reaches zero it drains
 * patience.
 */
namespace IL
{
    public class Effect_军令状 : Effect
    {
        private int leftTurnCount;
        public override EffectType EffectType => EffectType.Bad;

        protected override string GetSecondaryTitle()
        {
            return leftTurnCount.ToString();
        }

        public override string GetTipDesc()
        {
            return $"{leftTurnCount}回合后，你的耐心直接变成0";
        }

        protected override async System.Threading.Tasks.Task OnOneTurnEnd()
        {
            leftTurnCount--;
            if (leftTurnCount > 0)
                await NotifyChanged();
            else
            {
                // The effect is not removed here, so every later aging takes this branch again.
                await NotifyApplying();
                // Adds the negative of current patience, so 12 becomes 0.
                battle.GameData.AddPatience(-battle.GameData.Patience);
            }
        }

        public Effect_军令状(Battle battle) : base(battle)
        {
            leftTurnCount = 8;
        }
    }
}
