/*
 * Offers a set of cards of which the player may take at most one, or skip. Clicking a card toggles
 * its outline and keeps a single selection, and OK is enabled only while a card is selected. OK
 * destroys the dialog, plays the new-card animation and adds the card to the game's cards, then
 * completes the task. Skip completes the task without adding a card.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;
using Zero;

namespace IL {
    public class Dialog_CardReward : Dialog {
        TaskCompletionSource<int> result = new TaskCompletionSource<int>();

        Transform CardList;

        Panel_Card selectedCardPanel;

        Button ButtonOK;

        public static Dialog_CardReward Create() { return CreateDialog<Dialog_CardReward>("CardReward"); }

        protected override void OnInit() {
            CardList = GetChildComponent<Transform>("Content");
            ButtonOK = GetChildComponent<Button>("OK");
            // The task completes only after the animation has been awaited and the card added, so
            // code awaiting WaitForDone sees the updated collection.
            ButtonOK.onClick.AddListener(async () => {
                Destroy();
                await CardAnimateLayer.Create().AddNewCard(selectedCardPanel.Card);
                GameManager.Ins.GameData.AllCards.Add(selectedCardPanel.Card);
                result.SetResult(0);
            });
            GetChildComponent<Button>("Skip").onClick.AddListener(() => {
                Destroy();
                result.SetResult(0);
            });
            // Starts disabled because nothing is selected yet. OnClickPanelCard keeps this in step
            // with selectedCardPanel.
            ButtonOK.interactable = false;
        }

        public Dialog_CardReward SetCards(List<Card> cards) {
            foreach (var card in cards) {
                var panelCard = ViewFactory.Create<Panel_Card>(CardList, card);
                PointerClickEventListener.Get(panelCard.gameObject).onEvent += _ => OnClickPanelCard(panelCard);
            }

            return this;
        }

        public Task WaitForDone() { return result.Task; }

        void OnClickPanelCard(Panel_Card panelCard) {
            // 取消选择 
            if (panelCard == selectedCardPanel) {
                panelCard.ShowChosenOutline = false;
                selectedCardPanel = null;
            } else {
                // 取消之前的选择 
                if (selectedCardPanel != null) {
                    selectedCardPanel.ShowChosenOutline = false;
                }

                selectedCardPanel = panelCard;
                // 选择当前卡片 
                selectedCardPanel.ShowChosenOutline = true;
            }

            ButtonOK.interactable = selectedCardPanel != null;
        }
    }
}
