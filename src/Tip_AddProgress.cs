/*
 * Shows a short-lived signed tip for a progress change: Create opens the view with an integer
 * amount, OnData fills the text, sign flag and color, and DoAnimation floats the tip up and fades
 * it before destroying it.
 */
namespace IL
{
    using System;
    using System.Runtime.CompilerServices;
    using DG.Tweening;
    using SelroVan;
    using UnityEngine;
    using UnityEngine.UI;
    using Zero;

    public class Tip_AddProgress : AView
    {
        /// <summary>
        /// True when the last amount given to OnData was zero or above.
        /// </summary>
        private bool Positive;

        public static void Create(Vector2 position, int amount)
        {
            UIManager.Ins.Open<Tip_AddProgress>(amount).DoAnimation(position);
        }

        protected override void OnData(object data)
        {
            // The data must be a boxed int, or this cast throws.
            int amount = (int)data;
            Text label = GetComponent<Text>();
            label.text = Utils.Signed(amount);
            ColorBindingData colors = GetComponent<ColorBindingData>();
            Positive = amount >= 0;
            label.color = amount >= 0 ? colors.Find("positive")[0] : colors.Find("negative")[0];
        }

        public async void DoAnimation(Vector2 position)
        {
            rectTransform.anchoredPosition = position;
            float duration = 0.7f;
            rectTransform.DOAnchorPos(new Vector2(0, 100), duration).SetEase(Ease.OutCubic).SetRelative();
            await rectTransform.GetComponent<Text>().DOFade(0, duration).SetEase(Ease.InCubic).WaitForCompletion(true);
            Destroy();
        }
    }
}
