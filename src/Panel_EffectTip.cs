/*
 * Displays a tip string and places it, clamping x so the tip's whole width stays between 10 and
 * 710.
 */
using SelroVan;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace IL
{
	public class Panel_EffectTip : AView
    {
        protected override void OnData(object data)
        {
            string tipContent = (string)data;
            GetChildComponent<Text>("Text").text = tipContent;
        }
		
		public void SetPosition(Vector2 position)
		{
			var halfWidth = rectTransform.sizeDelta.x * .5f;
			// For example, with width 200 and x 50 the left edge is -50, which is below 10, so x
			// becomes 110.
			if (position.x - halfWidth < 10) position.x = 10 + halfWidth;
			if (position.x + halfWidth > 710) position.x = 710 - halfWidth;
			
			rectTransform.anchoredPosition = position;
		}
	}
}
