/*
 * Base class for the choice cards offered between levels. CreateChoiceNodeView instantiates a
 * shared prefab and builds the matching subclass by reflection from the enum value. OnStart then
 * fills the prefab's title, content and buttons from the subclass's overridden properties and
 * wires both buttons to the click hooks. Subclasses decide what a click does, usually by leaving
 * the current level, changing GameData and entering the next level through the Main helpers. The
 * CommonAction methods are shared dialogs that remove, upgrade or change one card in
 * GameData.AllCards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
    public abstract class ChoiceNodeView : AView
    {
        /// <summary>
        /// Shared by all node instances and loaded only the first time a node is created.
        /// </summary>
        static GameObject ChoiceNodePrefab;
        public static ChoiceNodeView CreateChoiceNodeView(ChoiceNodeType type, Transform parent)
        {
            if (ChoiceNodePrefab == null)
            {
                ChoiceNodePrefab = Zero.ResMgr.Ins.Load<GameObject>("Prefabs", "ChoiceNode");
            }

            GameObject node = UnityEngine.Object.Instantiate(ChoiceNodePrefab, parent);
            // The subclass is found by name: ChoiceNodeType value X maps to class IL.ChoiceNode_X,
            // so every enum value needs a class of exactly that name in this namespace. The view
            // is created with its parameterless constructor and then bound to the new prefab
            // instance.
            ChoiceNodeView view = Activator.CreateInstance(Type.GetType($"IL.ChoiceNode_{type}")) as ChoiceNodeView;
            view.SetGameObject(node);
            return view;
        }

        public Main Main;
        protected abstract string Content { get; }
        public GameData GameData => GameManager.Ins.GameData;
        /// <summary>
        /// Takes the text after the first underscore of the class name, e.g. ChoiceNode_卡牌商店 gives
        /// 卡牌商店. It must match an enum name for the colour lookup in OnStart.
        /// </summary>
        protected virtual string Title => this.GetType().Name.Split('_')[1];
        protected virtual bool ShowSecondButton => false;
        protected virtual string SecondButtonText => "";
        protected abstract string FirstButtonText { get; }
        public virtual void OnStart()
        {
            // Each node type gets its own hue from its position in the enum: with 10 names, index
            // 3 gives hue 0.3. The body uses brightness 1 and the title bar a darker 0.75 of the
            // same hue.
            List<string> allChoiceTypeNameList = Enum.GetNames(typeof(ChoiceNodeType)).ToList();
            int index = allChoiceTypeNameList.IndexOf(Title);
            GetComponent<Image>().color = Color.HSVToRGB(index * 1.0f / allChoiceTypeNameList.Count, 0.4f, 1f);
            GetChildComponent<Image>("Title").color = Color.HSVToRGB(index * 1.0f / allChoiceTypeNameList.Count, 0.4f, 0.75f);
            GetChildComponent<Text>("Title/Text").text = Title;
            GetChildComponent<Text>("Content").text = Content;

            var btn = GetChildComponent<Button>("Button");
            btn.GetComponentInChildren<Text>().text = FirstButtonText;
            btn.onClick.AddListener(() =>
            {
                Sound.Ins.PlaySound(SoundType.Button3);
                OnFirstButtonClick();
            });


            var secondBtn = GetChildComponent<Button>("SecondButton");
            // Visible only when the subclass overrides ShowSecondButton; the listener is attached
            // either way.
            secondBtn.gameObject.SetActive(ShowSecondButton);
            secondBtn.GetComponentInChildren<Text>().text = SecondButtonText;
            secondBtn.onClick.AddListener(() =>
            {
                Sound.Ins.PlaySound(SoundType.Button3);
                OnSecondButtonClick();
            });

            // Without a second button, the content text takes the freed space through a fixed
            // height of 220.
            if (!ShowSecondButton)
            {
                var content = GetChildComponent<RectTransform>("Content");
                content.sizeDelta = new Vector2(content.sizeDelta.x, 220f);
            }
        }
        protected abstract void OnFirstButtonClick();

        protected virtual void OnSecondButtonClick()
        {

        }
        protected async Task ExitAndEnterNextLevel()
        {
            // Leaving must finish before entering, since both steps go through Main in this order.
            await Main.ExitCurrentLevel();
            await Main.EnterNextLevel();
        }
        protected async Task ExitCurrentLevel()
        {
            await Main.ExitCurrentLevel();
        }
        protected async Task EnterNextLevel()
        {
            await Main.EnterNextLevel();
        }
        protected async Task CommonAction_RemoveOneCard()
        {
            // Cards carrying a CardFn_CannotRemove function are filtered out of the choices. The
            // dialog asks for exactly one card, so chosenCards[0] is the pick.
            var chosenCards = await Dialog_ChooseCard.Create()
                .SetTitle("移除一张卡牌")
                .SetNeedCardCount(1)
                .SetCardList(GameData.AllCards.Where((card) =>
                {
                    return !card.Functions.Any(f => f is CardFn_CannotRemove);
                }).ToList())
                .WaitForDone();

            Card card = chosenCards[0];
            Sound.Ins.PlaySound(SoundType.DissolveCard);
            // The dissolve animation runs before the card leaves AllCards, and each removal is
            // counted in the game record.
            await CardAnimateLayer.Create().RemoveCard(card);
            GameData.AllCards.Remove(card);
            GameData.GameRecordManager.RemoveCardCount++;
        }
        protected async Task CommonAction_UpgradeOneCard()
        {
            var canUpgradeCards = GameData.AllCards.Where(c => c.CanUpgrade).ToList();
            // When nothing can be upgraded, only a notice is shown and the deck is left as it is.
            if (canUpgradeCards.Count == 0)
            {
                await Dialog_Confirm.Create().SetTitle("无牌可升级").SetContent("你所有的卡牌都是已经升级过的卡牌").WaitForDone();
            }
            else
            {
                var chosenCards = await Dialog_ChooseCard.Create()
                .SetTitle("升级一张卡牌")
                .SetNeedCardCount(1)
                .SetCardList(canUpgradeCards)
                .SetOnSelectAction((panel) =>
                {
                    panel.ShowUpgradeInfo();
                })
                .SetOnDeselectAction((panel) =>
                {
                    panel.ShowOriginalInfo();
                })
                .WaitForDone();
                Card card = chosenCards[0];
                // The chosen card is replaced, not changed in place: it is removed, and a clone of
                // the upgraded template looked up by the card's name is added at the end of
                // AllCards.
                GameData.AllCards.Remove(card);
                Card upgradedCard = GameManager.Ins.CardLister.GetUpgradedCard(card.Name).Clone();
                GameData.AllCards.Add(upgradedCard);
                GameData.GameRecordManager.UpgradeCardCount++;
                await CardAnimateLayer.Create().ShowCards(new List<Card>() { upgradedCard });
            }
        }
        protected async Task CommonAction_ChangeOneCard()
        {
            var chosenCards = await Dialog_ChooseCard.Create()
                .SetTitle("变化一张卡牌")
                .SetNeedCardCount(1)
                .SetCardList(GameData.AllCards)
                .WaitForDone();

            Card card = chosenCards[0];
            GameData.AllCards.Remove(card);
            // The replacement is drawn uniformly from unlocked cards that are not upgraded, have a
            // positive Frequency and differ in name from the removed card, so a card never turns
            // into itself. Its name goes through GameUtils.OnObtainCard before the copy is made.
            var allNormalCards = GameManager.Ins.UserData.UnlockedCards
                .Where(c => !c.IsUpgradedCard && c.Frequency > 0 && c.Name != card.Name).ToList();
            var randomName = allNormalCards[UnityEngine.Random.Range(0, allNormalCards.Count)].Name;
            Card newCard = GameManager.Ins.CardLister.GetCopiedCard(GameUtils.OnObtainCard(randomName));
            GameData.AllCards.Add(newCard);
            await Dialog_CardInfo.Create().SetTitle("变化后的卡牌").SetCard(newCard).WaitForDone();
        }
    }
}
