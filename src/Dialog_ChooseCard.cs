/*
 * Lets the player pick a required number of cards from a list and returns the picked cards through
 * a task. After Create, callers set the count, the card list and optional select/deselect
 * callbacks, then call WaitForDone, which builds the card views. The list and count therefore have
 * to be set first. A click toggles a card, and once the limit is reached a new pick replaces the
 * most recent one. Confirm becomes available when the count is reached and returns the cards in
 * the order they were picked.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using SelroVan;
using Zero;

namespace IL {
    public class Dialog_ChooseCard : Dialog {
        private Text BigTitle;

        private Text SmallTitle;

        private Transform CardList;

        private Button ConfirmButton;

        private int Count;

        private List<Card> allCards;

        List<Panel_Card> allCardPanels;

        /// <summary>
        /// Holds indexes into allCards and allCardPanels in selection order. The last entry is the
        /// one replaced when the limit is full.
        /// </summary>
        List<int> chosenIndexes = new List<int>();

        private TaskCompletionSource<List<Card>> result = new TaskCompletionSource<List<Card>>();

        Action<Panel_Card> selectAction;

        Action<Panel_Card> deselectAction;

        protected override void OnInit() {
            BigTitle = GetChildComponent<Text>("Title");
            SmallTitle = GetChildComponent<Text>("Title/SmallTitle");
            CardList = GetChild("Scroll View/Viewport/Content");
            ConfirmButton = GetChildComponent<Button>("Button");
            ConfirmButton.interactable = false;
            ConfirmButton.onClick.AddListener(() => {
                result.SetResult(chosenIndexes.Select(i => allCards[i]).ToList());
                Destroy();
            });
            
        }

        // chooseInHorizontalLayout：使用水平滚动布局，否则使用网格布局 
        public static Dialog_ChooseCard Create(bool chooseInHorizontalLayout = false) {
            if (chooseInHorizontalLayout) {
                return CreateDialog<Dialog_ChooseCard>("ChooseCardInHorizontalLayout");
            }
            else {
                return CreateDialog<Dialog_ChooseCard>("ChooseCardInGridLayout");
            }
        }

        public Dialog_ChooseCard SetTitle(string title) {
            BigTitle.text = title;
            return this;
        }

        public Dialog_ChooseCard SetNeedCardCount(int count) {
            Count = count;
            return this;
        }

        public Dialog_ChooseCard SetCardList(List<Card> cards) {
            allCards = cards;
            return this;
        }
        
        void OnClickPanelCard(int index) {
            var chosenPosition = chosenIndexes.IndexOf(index);
            // 取消之前的选择 
            if (chosenPosition >= 0) {
                var panelCard = allCardPanels[index];
                panelCard.ShowChosenOutline = false;
                chosenIndexes.RemoveAt(chosenPosition);
                this.deselectAction?.Invoke(panelCard);
            }
            // 选择当前卡片 
            else {
                // Example: with Count 2 and picks [3, 5], clicking card 7 drops 5, fires its
                // deselect callback, and leaves [3, 7].
                if (chosenIndexes.Count >= Count) {
                    var panelCard = allCardPanels[chosenIndexes[chosenIndexes.Count - 1]];
                    panelCard.ShowChosenOutline = false;
                    chosenIndexes.RemoveAt(chosenIndexes.Count - 1);
                    this.deselectAction?.Invoke(panelCard);
                }

                allCardPanels[index].ShowChosenOutline = true;
                chosenIndexes.Add(index);
                this.selectAction?.Invoke(allCardPanels[index]);
            }

            UpdateView();
        }

        public Dialog_ChooseCard SetOnSelectAction(Action<Panel_Card> selectAction) {
            this.selectAction = selectAction;
            return this;
        }

        public Dialog_ChooseCard SetOnDeselectAction(Action<Panel_Card> deselectAction) {
            this.deselectAction = deselectAction;
            return this;
        }

        public Task<List<Card>> WaitForDone() {
            Show();
            return result.Task;
        }

        /// <summary>
        /// Rebuilds allCardPanels so that each panel's position matches its card's index in
        /// allCards.
        /// </summary>
        void Show() {
            allCardPanels = new List<Panel_Card>();
            for (var index = 0; index < allCards.Count; index++) {
                // Copies the loop variable so that each click handler captures its own index
                // rather than the loop's final value.
                int i = index;
                Panel_Card panelCard = ViewFactory.Create<Panel_Card>(CardList, allCards[index]);
                PointerClickEventListener.Get(panelCard.gameObject).onEvent += _ => OnClickPanelCard(i);
                allCardPanels.Add(panelCard);
            }

            UpdateView();
        }

        void UpdateView() {
            SmallTitle.text = $"请选择{Count}张手牌({chosenIndexes.Count}/{Count})";
            // Picks never exceed Count, so confirm is enabled only when exactly Count cards are
            // chosen. With Count 0 it is enabled from the start and returns an empty list.
            ConfirmButton.interactable = chosenIndexes.Count >= Count;
        }
    }
}
