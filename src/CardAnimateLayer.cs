/*
 * Builds an overlay from a prefab under the UI root and plays one short card animation on it,
 * after which the overlay destroys itself. Each public animation method creates card panels
 * through CreatePanelCard and tweens them with DOTween. It then waits out the animation with
 * Task.Delay and calls Destroy, so a layer instance serves a single animation call.
 */
using DG.Tweening;
using System;
using SelroVan;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class CardAnimateLayer : AView
    {
        /// <summary>
        /// Loads the prefab, instantiates it under UIManager.Ins.Root and binds this view to the
        /// new object.
        /// </summary>
        public static CardAnimateLayer Create()
        {
            GameObject prefab = Zero.ResMgr.Ins.Load<GameObject>("Prefabs", "CardAnimateLayer");
            GameObject gameObject = UnityEngine.Object.Instantiate(prefab, UIManager.Ins.Root);
            CardAnimateLayer view = new CardAnimateLayer();
            view.SetGameObject(gameObject, null);
            return view;
        }

        public async Task AddNewCard(Card card)
        {
            Sound.Ins.PlaySound(SoundType.GetNewCard);
            Panel_Card cardView = CreatePanelCard(card);
            // Moves the card to x 160 at half the layer's height while shrinking it to 0.1 over
            // the same 0.4 s, so it looks like it flies away. The panel destroys itself when the
            // scale tween completes.
            cardView.rectTransform.DOAnchorPos(new Vector2(160, rectTransform.rect.height * 0.5f), 0.4f).SetEase(Ease.InQuart);
            cardView.rectTransform.DOScale(0.1f, 0.4f).SetEase(Ease.InQuart).OnComplete(() => cardView.Destroy()).WaitForCompletion(true);
            // The 0.4 s wait matches the tweens, so the layer is destroyed only after the card has
            // finished.
            await Task.Delay(TimeSpan.FromSeconds(0.4f));
            Destroy();
        }

        private Panel_Card CreatePanelCard(Card card)
        {
            Panel_Card panel = ViewFactory.Create<Panel_Card>(rectTransform, card);
            RectTransform trans = panel.rectTransform;
            // Centred anchors and pivot make anchoredPosition an offset from the layer centre,
            // which the random offsets in ShowCards rely on.
            trans.anchorMin = Vector2.one * 0.5f;
            trans.anchorMax = Vector2.one * 0.5f;
            trans.pivot = Vector2.one * 0.5f;
            trans.localScale = Vector3.one * 1.6f;
            return panel;
        }

        public async Task ShowCards(List<Card> cards)
        {
            // An empty list destroys the layer at once.
            if (cards.Count == 0)
            {
                Destroy();
                return;
            }
            foreach (Card c in cards)
            {
                Sound.Ins.PlaySound(SoundType.UpgradeCard);
                Panel_Card cardView = CreatePanelCard(c);
                cardView.rectTransform.localScale = Vector3.one * 1.3f;
                // Offsets fall within ±200 horizontally and ±300 vertically, and rotation within
                // ±45 degrees. For example, Random.value 0.75 gives x = 0.25 × 2 × 200 = 100.
                cardView.rectTransform.anchoredPosition = new Vector2((UnityEngine.Random.value - 0.5f) * 2 * 200, (UnityEngine.Random.value - 0.5f) * 2 * 300);
                cardView.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, (UnityEngine.Random.value - 0.5f) * 2 * 45));
                cardView.gameObject.AddComponent<CanvasGroup>().DOFade(0.1f, 0.8f).SetEase(Ease.InQuart).OnComplete(() => cardView.Destroy());
                await Task.Delay(TimeSpan.FromSeconds(0.3f));
            }
            // After the last card's 0.3 s delay, this extra 0.6 s makes 0.9 s, which is longer
            // than the 0.8 s fade, so the last panel is gone before the layer is.
            await Task.Delay(TimeSpan.FromSeconds(0.6f));
            Destroy();
        }

        public async Task RemoveCard(Card card)
        {
            Panel_Card cardView = CreatePanelCard(card);
            // The dissolve is awaited before the panel and then the layer are destroyed.
            await cardView.Dissolve();
            cardView.Destroy();
            Destroy();
        }
    }
}
