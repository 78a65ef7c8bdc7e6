/*
 * A Bad effect with no countdown that gives each drawn card a random energy cost from 0 to 3 and
 * marks the cost as changed.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Effect_气血紊乱 : Effect
    {
        public Effect_气血紊乱(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return "每抽一张牌，随机变化卡牌消耗的体力";
        }

        public override async Task OnDrawCard(Card card)
        {
            // The integer overload of Random.Range excludes the upper bound, so 4 is never chosen.
            card.NeedEnergy = UnityEngine.Random.Range(0, 4);
            card.NeedEnergyHasChanged = true;
        }
    }
}
