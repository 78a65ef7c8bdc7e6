/*
 * Adds an integer counter to an effect and shows that counter as the secondary title.
 */
namespace IL
{
    public abstract class EffectCountable : Effect
    {
        public int CountNum;

        public EffectCountable(Battle battle) : base(battle)
        {
        }

        protected override string GetSecondaryTitle()
        {
            return CountNum.ToString();
        }
    }
}
