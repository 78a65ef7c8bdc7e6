/*
 * Shows a technique's name, adding its number text in red on a second line when the data is a
 * Technics. While pressed, it shows a tip with the description above the panel. Data may be a
 * Technics or a bare TechnicsDef; a Technics supplies its own Def. The tip belongs to this panel
 * alone, and disabling the panel destroys any open tip.
 */
using SelroVan;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace IL
{
	public class Panel_Technics : AView
    {
		public Technics technics;
		private TechnicsDef technicsDef;
		private Panel_EffectTip tip;
		
        protected override void OnData(object data)
        {
            technics = data as Technics;
            // For a bare TechnicsDef, technics stays null, so the number text is empty and the
            // name is centred alone.
            technicsDef = data as TechnicsDef;
			if (technics != null)
				technicsDef = technics.Def;
            UpdateView();
		}
		
		public void UpdateView()
		{
			var nameText = GetChildComponent<Text>("Name");
			var label = technicsDef.Name;
			var numberText = technics?.NumberText() ?? "";
			if (!string.IsNullOrEmpty(numberText))
			{
				numberText = Utils.ColorText(Utils.SizeText(numberText, 33), "red");
				label += "\n" + numberText;
				nameText.alignment = TextAnchor.LowerCenter;
			}
			else
			{
				nameText.alignment = TextAnchor.MiddleCenter;
			}
			nameText.text = label;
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
			if (tip != null)
			{
				tip.Destroy();
				tip = null;
			}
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
			// Same placement as the effect panel: the top centre in canvas units, with the tip set
			// 30 units higher.
			var screenPos = (corners[1] + corners[2])*.5f / GameManager.Ins.CanvasScaleFactor;
			
			tip = UIManager.Ins.Open<Panel_EffectTip>("妙技：" + technicsDef.Desc);
			tip.SetPosition(new Vector2(screenPos.x, screenPos.y + 30));
		}
		
        private void HideTipDesc(PointerEventData data)
        {
			tip.Destroy();
			tip = null;
		}
	}
}
