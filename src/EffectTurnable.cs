/*
 * Makes CountNum a turn counter. Each OnOneTurnEnd subtracts one, then removes the effect at zero
 * or below or otherwise notifies the change.
 */
using System.Threading.Tasks;

namespace IL
{
    public abstract class EffectTurnable : EffectCountable
    {
        protected EffectTurnable(Battle battle) : base(battle)
        {
        }

        protected override async Task OnOneTurnEnd()
        {
            CountNum--;
            // Starting at 1, the effect is removed on its first aging; starting at 3, it survives
            // two agings.
            if (CountNum <= 0)
                await battle.EffectManager.RemoveEffect(this);
            else
            {
                await battle.EffectManager.NotifyEffectChanged(this);
            }
        }
    }
}
