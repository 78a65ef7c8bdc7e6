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
		
		public void SetPosition(Vector2 p)
		{
			// Keeps the tip's edges between x 10 and x 710. Example: width 200 and x 50 gives x
			// 110.
			var width = rectTransform.sizeDelta.x * .5f;
			if (p.x - width < 10) p.x = 10 + width;
			if (p.x + width > 710) p.x = 710 - width;
			
			rectTransform.anchoredPosition = p;
		}
	}
}
