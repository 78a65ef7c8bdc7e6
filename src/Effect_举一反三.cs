/*
 * A Good stacking effect that adds CountNum perception each time patience decreases and the source
 * is a Card.
 */
using System.Threading.Tasks;
using SelroVan;

namespace IL
{
    public class Effect_举一反三 : EffectCountable
    {
        public Effect_举一反三(Battle battle)
            : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Good;

        public override string GetTipDesc()
        {
            return $"每当你从一张牌中失去耐心时，悟性+{CountNum}({CountNum}层叠加)";
        }

        public override async Task OnPatienceChanged(int changedNum, object from)
        {
            // Changes from non-card sources, and any increases, are ignored. The full CountNum is
            // added regardless of how much patience fell.
            if (changedNum < 0 && from is Card)
            {
                await Task.WhenAll(
                    battle.NumberManager.AddPerception(CountNum),
                    NotifyApplying()
                );
            }
        }
    }
}
