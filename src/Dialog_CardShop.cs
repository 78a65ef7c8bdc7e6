/*
 * Builds a shop of three to six random cards. Each card is priced from its frequency, a random
 * factor and the difficulty, and shows a buy button, plus an ad button when the player cannot
 * afford it. Buying spends money, and watching an ad gives the card for free. Either way the
 * item's view and list entry are removed and the other buttons are refreshed against the current
 * money. After an animation, a clone of the card is added to the game's cards. The close button
 * invokes the done action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;

namespace IL
{
    public class Dialog_CardShop: Dialog
    {
        Action doneAction;

        GameData gameData;

        Transform cardListView;

        /// <summary>
        /// Entries follow the same order as the item views after the template at child 0, so entry
        /// i matches child i + 1.
        /// </summary>
        List<(Card card, Transform view, int cost)> CardList = new List<(Card card, Transform view, int cost)>();

        public static Dialog_CardShop Create() { return CreateDialog<Dialog_CardShop>("CardShop"); }

        protected override void OnInit()
        {
            GetChildComponent<Button>("Panel/Button").onClick.AddListener(() => {
                Close();
                this.doneAction?.Invoke();
            });

            cardListView = GetChildComponent<Transform>("Panel/Cards");

            var itemTemplate = cardListView.GetChild(0);

            gameData = GameManager.Ins.GameData;
            var candidateCards = GameManager.Ins.UserData.UnlockedCards.Where(c=>!c.IsUpgradedCard && c.Frequency > 0 && !gameData.FirstCardNameSet.Contains(c.Name)).ToList();
            // The integer Range excludes its upper bound, giving 3 to 6 items. Cards are drawn
            // with replacement, so the same card can appear more than once.
            var itemCount = UnityEngine.Random.Range(3, 7);
            for (var i = 0; i < itemCount; i++) {
                var cardName = candidateCards[UnityEngine.Random.Range(0, candidateCards.Count)].Name;
                cardName = GameUtils.OnObtainCard(cardName);
                var card = GameManager.Ins.CardLister.GetCopiedCard(cardName);
                var item = GameObject.Instantiate(itemTemplate, cardListView);
                
                new Panel_Card().SetGameObject(item.Find("Card").gameObject, card);

                var buyButton = item.Find("Money").GetComponent<Button>();
                // Example: frequency 2, random factor 1.0 and DifficultLevelNormal 2 give 2 * 25 *
                // 1.0 * (1 + 1) = 100.
                int cost = Mathf.RoundToInt(card.Frequency * 25 * UnityEngine.Random.Range(.8f, 1.2f) * (1 + gameData.DifficultLevelNormal / 2f));
                buyButton.GetComponentInChildren<Text>().text = $"{cost}元";
                buyButton.interactable = cost <= gameData.Money;
                buyButton.onClick.AddListener(() => { Buy(card); });

                var adButton = item.Find("Ad").GetComponent<Button>();
                adButton.gameObject.SetActive(cost > gameData.Money);
                adButton.onClick.AddListener(() => { WatchAd(card); });
               
                // 加入列表
                CardList.Add((card, item, cost));
                item.gameObject.SetActive(true);
            }

            // Waits two frames so the grid layout can position the items, then disables the
            // layout. This keeps the remaining items in place when one is removed.
            StartCoroutine(DisableGridLayout());
        }



        void UpdateViews() {
            // Starts at 1 to skip the template. It relies on GetCard having removed both the view
            // and its CardList entry.
            for (var i = 1; i < cardListView.childCount; i++) {
                cardListView.GetChild(i).Find("Money").GetComponent<Button>().interactable = CardList[i - 1].cost <= gameData.Money;
                cardListView.GetChild(i).Find("Ad").gameObject.SetActive(CardList[i - 1].cost > gameData.Money);
            }
        }

        IEnumerator DisableGridLayout() {
            yield return null;
            yield return null;
            GetChildComponent<GridLayoutGroup>("Panel/Cards").enabled = false;
        }

        async void WatchAd(Card card) {
            if (Ad.Ins.CanShowAd()) {
                await Ad.Ins.ShowAd();
                GetCard(card);
            }
            else {
                Dialog_Confirm.Create().SetTitle("无法看广告").SetContent("出于某种原因，无法看广告");
            }
        }

        private void Buy(Card card)
        {
            // Looked up by card reference; each item holds its own copy, so duplicate draws are
            // separate Card objects.
            int index = CardList.FindIndex(entry => entry.card == card);
            if (gameData.TryCostMoney(CardList[index].cost)) {
                GetCard(card);
                gameData.GameRecordManager.BuyCardCount ++;
            }
            else {
                Dialog_Alert.Create().SetTitle("无法购买").SetContent("金钱不足");
            }
        }

        async void GetCard(Card card) {
            int index = CardList.FindIndex(entry => entry.card == card);

            // Detaching first matters because Destroy only takes effect at the end of the frame.
            // Without it, childCount would still include the removed item, and UpdateViews would
            // pair children with the wrong entries.
            CardList[index].view.SetParent(null);
            UnityEngine.Object.Destroy(CardList[index].view.gameObject);
            CardList.RemoveAt(index);
            UpdateViews();

            await CardAnimateLayer.Create().AddNewCard(card);

            // A clone is added, not the instance that was shown in the shop.
            gameData.AllCards.Add(card.Clone());
        }

        public Dialog_CardShop SetOnDoneAction(Action doneAction) {
            this.doneAction = doneAction;
            return this;
        }
    }
}
