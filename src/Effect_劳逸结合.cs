/*
 * A Good stacking effect that adds CountNum temporary patience for every card played, concurrently
 * with its notification. It never ages or removes itself.
 */
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;
using DG.Tweening;

namespace IL
{
    public class Effect_劳逸结合 : EffectCountable
    {
        public Effect_劳逸结合(Battle battle) : base(battle)
        {
        }
        public override EffectType EffectType => EffectType.Good;

        public override string GetTipDesc()
        {
            return $"每打出一张牌，临时耐心+{CountNum}({CountNum}层叠加)";
        }

        public override async Task OnPlayCard(Card card)
        {
            await Task.WhenAll(
                battle.NumberManager.AddTempPatience(CountNum),
                NotifyApplying()
            );
        }
    }
}
