/*
 * Shows one IEffect as a coloured label. While the label is pressed, a Panel_EffectTip with the
 * effect's tip text appears above it, and releasing hides the tip.
 */
using SelroVan;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace IL
{
	public class Panel_Effect : AView
    {
		private IEffect effect;
		/// <summary>
		/// Static, so all effect panels share one tip, and a new press destroys any tip another
		/// panel left open.
		/// </summary>
		private static Panel_EffectTip tip;
		
        protected override void OnData(object data)
        {
            effect = (IEffect)data;
            UpdateView();
		}
		
		public void UpdateView()
		{
			GetChildComponent<Text>("Name").text = effect.GetVisualDesc();
			GetComponent<Image>().color = effect.GetBackgroundColor();
		}

        protected override void OnEnable()
        {
			PointerDownEventListener.Get(gameObject).onEvent += ShowTipDesc;
			PointerUpEventListener.Get(gameObject).onEvent += HideTipDesc;
		}
		
        protected override void OnDisable()
        {
			PointerDownEventListener.Get(gameObject).onEvent -= ShowTipDesc;
			PointerUpEventListener.Get(gameObject).onEvent -= HideTipDesc;
		}
		
        private void ShowTipDesc(PointerEventData data)
        {
			if (tip != null)
			{
				tip.Destroy();
				tip = null;
			}
			var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
			// Corners 1 and 2 are the top-left and top-right in world space. Their midpoint,
			// divided by the canvas scale factor, is the top centre in canvas units, and the tip
			// goes 30 units above it.
			var screenPos = (corners[1] + corners[2])*.5f / GameManager.Ins.CanvasScaleFactor;
			
			tip = UIManager.Ins.Open<Panel_EffectTip>(effect.GetTip());
			tip.SetPosition(new Vector2(screenPos.x, screenPos.y + 30));
		}
		
        private void HideTipDesc(PointerEventData data)
        {
			tip.Destroy();
			tip = null;
		}
	}
}
