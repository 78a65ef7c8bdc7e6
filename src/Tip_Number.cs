/*
 * Shows a short-lived text tip: Create opens the view with a preformatted string, OnData puts it
 * in the Text, and DoAnimation places the tip, floats it up while fading it, then destroys it.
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

    public class Tip_Number : AView
    {
        public static void Create(Vector2 position, string numberText)
        {
            UIManager.Ins.Open<Tip_Number>(numberText).DoAnimation(position);
        }

        protected override void OnData(object data)
        {
            string numberText = (string)data;
            Text label = GetComponent<Text>();
            label.text = numberText;
        }

        public async void DoAnimation(Vector2 position)
        {
            rectTransform.anchoredPosition = position;
            float duration = 1;
            rectTransform.DOAnchorPos(new Vector2(0, 100), duration).SetEase(Ease.OutCubic).SetRelative();
            // The fade and the relative rise start together and share one duration, so Destroy
            // runs as both end.
            await rectTransform.GetComponent<Text>().DOFade(0, duration).SetEase(Ease.InCubic).WaitForCompletion(true);
            Destroy();
        }
    }
}
