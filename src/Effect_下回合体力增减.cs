/*
 * Holds a signed energy change that is applied once at the next player turn start, after which the
 * effect removes itself. A positive count makes it a Good effect; zero or negative makes it Bad.
 */
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;
using DG.Tweening;

namespace IL
{
    public class Effect_下回合体力增减 : EffectCountable
    {
        public Effect_下回合体力增减(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType
        {
            get
            {
                if (CountNum <= 0)
                    return EffectType.Bad;
                return EffectType.Good;
            }

        }

        protected override string GetTitle()
        {
            if (CountNum <= 0)
            {
                // Negative counts already carry their minus sign, so only positive ones get an
                // explicit "+"; zero shows without a sign.
                return $"体力{CountNum}";
            }
            return $"体力+{CountNum}";
        }

        protected override string GetSecondaryTitle()
        {
            return "";
        }

        public override string GetTipDesc()
        {
            return $"下一个回合开始时，体力{(CountNum > 0 ? "+" : "")}{CountNum}";
        }

        public override async Task OnPlayerTurnStart()
        {
            // The energy change and the applying notification run concurrently, and removal waits
            // for both to finish.
            await Task.WhenAll(
                battle.CardManager.AddEnergy(CountNum),
                NotifyApplying()
            );
            await battle.EffectManager.RemoveEffect(this);
        }
    }
}
