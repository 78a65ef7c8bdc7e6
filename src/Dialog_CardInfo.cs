/*
 * Shows one card, enlarged and centred, under a title. It reports through a task whether the
 * player pressed the main button (true) or the skip button (false). Callers chain SetCard,
 * SetTitle and optionally EnableSkipButton after Create, then await WaitForDone. Either button
 * completes the task and destroys the dialog.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;

namespace IL {
    public class Dialog_CardInfo : Dialog {
        TaskCompletionSource<bool> result = new TaskCompletionSource<bool>();

        System.Action confirmAction;

        System.Action skipAction;

        public static Dialog_CardInfo Create() { return CreateDialog<Dialog_CardInfo>("CardInfo"); }

        protected override void OnInit() {
            GetChildComponent<Button>("Button").onClick.AddListener(() => {
                result.SetResult(true);
                Destroy();
            });
            GetChildComponent<Button>("SkipButton").onClick.AddListener(() => {
                result.SetResult(false);
                Destroy();
            });
        }

        public Dialog_CardInfo SetCard(Card card) {
            var panelCard = ViewFactory.Create<Panel_Card>(GetChild("Card"), card);
            // With the pivot and both anchors at the centre and a zero offset, the card sits in
            // the exact middle of the Card holder whatever the holder's size. The 1.6 scale then
            // enlarges it about that centre.
            panelCard.rectTransform.pivot = new Vector2(.5f, .5f);
            panelCard.rectTransform.anchorMax = Vector2.one * .5f;
            panelCard.rectTransform.anchorMin = Vector2.one * .5f;
            panelCard.rectTransform.anchoredPosition = Vector2.zero;
            panelCard.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
            return this;
        }

        public Dialog_CardInfo SetTitle(string title) {
            GetChildComponent<Text>("Title").text = title;
            return this;
        }

        public Dialog_CardInfo SetCard(string cardName) { return SetCard(GameManager.Ins.CardLister.GetCard(cardName)); }

        public Dialog_CardInfo EnableSkipButton() {
            GetChildComponent<Button>("SkipButton").gameObject.SetActive(true);
            return this;
        }

        public Task<bool> WaitForDone() { return result.Task; }
    }
}
