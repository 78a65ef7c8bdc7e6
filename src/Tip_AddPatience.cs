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
        public static void Create(Vector2 position, int num)
        {
            UIManager.Ins.Open<Tip_AddPatience>(num).DoAnimation(position);
        }

        protected override void OnData(object data)
        {
            int signed = (int)data;
            Text component = GetComponent<Text>();
            component.text = Utils.Signed(signed);
            ColorBindingData componentInChildren = GetComponent<ColorBindingData>();
            // Zero counts as a gain and takes the "positive" colour, since the test is >= 0.
            component.color = signed >= 0 ? componentInChildren.Find("positive")[0] : componentInChildren.Find("negative")[0];
        }

        public async void DoAnimation(Vector2 position)
        {
            rectTransform.anchoredPosition = position;
            float duration = 1;
            // SetRelative makes this a rise of 100 units from the start position over the same
            // duration as the fade.
            rectTransform.DOAnchorPos(new Vector2(0, 100), duration).SetEase(Ease.OutCubic).SetRelative();
            // Removal waits only on the fade, so both tweens finish together and nothing is left
            // moving.
            await rectTransform.GetComponent<Text>().DOFade(0, duration).SetEase(Ease.InCubic).WaitForCompletion(true);
            Destroy();
        }
    }
}
