/*
 * A Good countable that is removed outright at its aging point, not counted down. Removal is
 * skipped while Effect_临时耐心不消失 is active or Technics_保持耐心 is held.
 */
using System.Threading.Tasks;
using DG.Tweening;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class Effect_临时耐心 : EffectCountable
    {
        public override EffectType EffectType => EffectType.Good;

        public override string GetTipDesc()
        {
            return "抵挡耐心的下降，回合结束后消失";
        }

        protected override async Task OnOneTurnEnd()
        {
            // When either exception applies, both the effect and its CountNum stay unchanged.
            if (battle.EffectManager.GetEffect<Effect_临时耐心不消失>() != null)
                return;
            //使用了“保持耐心”也不消失
            if (!battle.TechnicsManager.HasTechnics<Technics_保持耐心>())
                await battle.EffectManager.RemoveEffect(this);
        }

        public Effect_临时耐心(Battle battle) : base(battle)
        {
        }
    }
}
