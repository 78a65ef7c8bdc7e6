/*
 * Shows a short message that floats 50 units up while fading to 10% opacity over one second, then
 * destroys itself. The tip sound plays when the text is set, and Create opens one through the UI
 * manager.
 */
using SelroVan;
using Zero;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
	public class Tip : AView
    {
		public static void Create(string tipContent)
		{
			UIManager.Ins.Open<Tip>(tipContent);
		}
		
        protected override void OnData(object data)
        {
            string tipContent = (string)data;
            GetChildComponent<Text>("Text").text = tipContent;
			
			DG.Tweening.DOTween.Sequence()
				.Insert(0, rectTransform.DOAnchorPos(new Vector2(0, 50), 1).SetRelative())
				.Insert(0, GetComponent<CanvasGroup>().DOFade(.1f, 1).SetEase(Ease.InQuart))
				.OnComplete(Destroy);
			Sound.Ins.PlaySound(SoundType.Tip);
		}
	}
}
