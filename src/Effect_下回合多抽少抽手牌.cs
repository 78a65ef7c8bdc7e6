/*
 * Holds a signed card-draw count and supplies only its type and text: positive counts are Good,
 * zero or negative are Bad. No hook here applies or removes it.
 */
using SelroVan;
using UnityEngine;
using DG.Tweening;

namespace IL
{
    public class Effect_下回合多抽少抽手牌 : EffectCountable
    {
        public Effect_下回合多抽少抽手牌(Battle battle) : base(battle)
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
                // Negates the count for display, so CountNum -2 shows 2 and CountNum 0 is shown as
                // a reduction of 0.
                return $"少抽{-CountNum}张";
            }
            return $"多抽{CountNum}张";
        }

        protected override string GetSecondaryTitle()
        {
            return "";
        }

        public override string GetTipDesc()
        {
            return "下一个回合开始时，" + (CountNum > 0 ? $"多抽{CountNum}张" : $"少抽{-CountNum}张") + "手牌";
        }
        

    }
}
