/*
 * Shows a short-lived signed number tip: Create opens the view with an integer amount, OnData sets
 * its text and sign color, and DoAnimation places it, floats it up while fading it, then destroys
 * it.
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

    public class Tip_AddPatience : AView
    {
        public static void Create(Vector2 position, int amount)
        {
            UIManager.Ins.Open<Tip_AddPatience>(amount).DoAnimation(position);
        }

        protected override void OnData(object data)
        {
            int amount = (int)data;
            Text label = GetComponent<Text>();
            label.text = Utils.Signed(amount);
            ColorBindingData colors = GetComponent<ColorBindingData>();
            // Zero counts as positive, so an amount of 0 takes the first "positive" color.
            label.color = amount >= 0 ? colors.Find("positive")[0] : colors.Find("negative")[0];
        }

        public async void DoAnimation(Vector2 position)
        {
            rectTransform.anchoredPosition = position;
            float duration = 1;
            // SetRelative makes (0, 100) an offset, so a tip placed at (20, 40) ends near (20,
            // 140).
            rectTransform.DOAnchorPos(new Vector2(0, 100), duration).SetEase(Ease.OutCubic).SetRelative();
            await rectTransform.GetComponent<Text>().DOFade(0, duration).SetEase(Ease.InCubic).WaitForCompletion(true);
            Destroy();
        }
    }
}
