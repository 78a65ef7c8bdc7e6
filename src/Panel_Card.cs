/*
 * Displays one card. OnData binds the Card and draws it; UpdateView rewrites the title,
 * description, energy cost icon and category icon from ShowCard. ShowCard is either the bound card
 * or, during an upgrade preview, the upgraded template from CardLister. The chosen outline and the
 * two outer glows are toggled through their properties only when the value changes. Dissolve
 * animates a per-instance copy of the back material.
 */
using DG.Tweening;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
    public class Panel_Card : SelroVan.AView
    {
        Text title, desc;
        Transform needEnergy;
        Transform cardCategory;

        public Card Card { get; private set; } //Panel_Card管理的卡
        /// <summary>
        /// What UpdateView draws; it differs from Card only between ShowUpgradeInfo and
        /// ShowOriginalInfo.
        /// </summary>
        private Card ShowCard;

        private bool chosen;
        public bool ShowChosenOutline { get => chosen; set { if (value != chosen) { chosen = value; GetChildGameObject("ChosenOutline").gameObject.SetActive(chosen); } } }

        public enum OuterGlowMode { None, Small,Big }
        private OuterGlowMode glowMode;
        /// <summary>
        /// At most one glow object is active: the old mode's glow is hidden before the new one is
        /// shown, and setting the same mode does nothing.
        /// </summary>
        public OuterGlowMode GlowMode
        {
            get => glowMode;
            set {
                if (value != glowMode)
                {
                    if (glowMode == OuterGlowMode.Small) { SmallGlow.gameObject.SetActive(false); }
                    else if (glowMode == OuterGlowMode.Big) { BigGlow.gameObject.SetActive(false); }

                    glowMode = value; 

                    if (glowMode == OuterGlowMode.Small)
                    {
                        SmallGlow.gameObject.SetActive(true); 
                    }
                    else if (glowMode == OuterGlowMode.Big)
                    {
                        BigGlow.gameObject.SetActive(true);
                    }
                }
            } 
        }

        private Transform BigGlow, SmallGlow;
        protected override void OnInit()
        {
            title = GetChildComponent<Text>("Title");
            desc = GetChildComponent<Text>("Desc");
            needEnergy = GetChildComponent<Transform>("NeedEnergy");
            cardCategory = GetChildComponent<Transform>("CardCategory");
            BigGlow = GetChildComponent<Transform>("BigOuterGlow");
            SmallGlow = GetChildComponent<Transform>("SmallOuterGlow");
            // Both glows start hidden to match the initial mode None.
            BigGlow.gameObject.SetActive(false);
            SmallGlow.gameObject.SetActive(false);
        }
        public void UpdateView()
        {
            title.text = ShowCard.Name;
            title.color = ShowCard.IsUpgradedCard ? Color.green : Color.white;

            // Outside a battle the static description is used. In battle each function gives its
            // runtime text. The parts are joined by 。 with a final 。 added.
            if (ShowCard.CurBattle == null)
            {
                desc.text = string.Join("。", ShowCard.Functions.Select(f => f.GetDesc())) + "。";
            }
            else
            {
                desc.text = string.Join("。", ShowCard.Functions.Select(f => f.GetRuntimeDesc())) + "。";
            }

            // A negative cost hides the cost icon entirely.
            if (ShowCard.NeedEnergy < 0)
            {
                needEnergy.gameObject.SetActive(false);
            }
            else
            {
                needEnergy.gameObject.SetActive(true);
                // All icons are hidden and only the one named after the cost is shown. So a shown
                // cost must be 0 to 3, or the card must consume all energy and use X.
                needEnergy.Find(0.ToString()).gameObject.SetActive(false);
                needEnergy.Find(1.ToString()).gameObject.SetActive(false);
                needEnergy.Find(2.ToString()).gameObject.SetActive(false);
                needEnergy.Find(3.ToString()).gameObject.SetActive(false);
                needEnergy.Find("X").gameObject.SetActive(false);
                string needEnergyText = ShowCard.ConsumeAllEnergy ? "X" : ShowCard.NeedEnergy.ToString();
                var energyIcon = needEnergy.Find(needEnergyText);
                energyIcon.gameObject.SetActive(true);
                var img = energyIcon.GetComponent<Image>();
                // The icon is red in battle when current energy is below a fixed cost. Otherwise
                // it is green if the bound card's cost was changed and white if not. X cards are
                // never red.
                if (ShowCard.CurBattle != null && !ShowCard.ConsumeAllEnergy && ShowCard.CurBattle.CardManager.CurEnergy < ShowCard.NeedEnergy)
                {
                    img.color = Color.red;
                }
                else
                {
                    img.color = Card.NeedEnergyHasChanged ? Color.green : Color.white;
                }
            }

            // Only the category child named like the Category enum value stays active.
            for (int i = 0; i < cardCategory.childCount; i++)
            {
                cardCategory.GetChild(i).gameObject.SetActive(false);
            }

            cardCategory.Find(ShowCard.Category.ToString()).gameObject.SetActive(true);

        }

        public async Task Dissolve()
        {
            GlowMode = OuterGlowMode.None;
            var img = this.GetChildComponent<Image>("CardBack");
            // The material is copied so the effect factor changes only this card, not others
            // sharing the material.
            Material mat = Object.Instantiate(img.material);
            img.material = mat;
            int factorId = Shader.PropertyToID("_EffectFactor");
            // Tweens _EffectFactor from its current value to 0.7 over 0.5 seconds and awaits the
            // tween's completion.
            await DOTween.To(() => mat.GetFloat(factorId), f => mat.SetFloat(factorId, f), 0.7f, 0.5f).WaitForCompletion(true);
        }


        protected override void OnData(object data)
        {
            Card = (Card)data;
            ShowCard = Card;
            UpdateView();
        }

        public void ShowUpgradeInfo()
        {
            // Previews the upgraded template found by the bound card's name. Card itself is
            // untouched, so ShowOriginalInfo can restore the view.
            ShowCard = GameManager.Ins.CardLister.GetUpgradedCard(Card.Name);
            UpdateView();
        }

        public void ShowOriginalInfo()
        {
            ShowCard = Card;
            UpdateView();
        }
    }
}
