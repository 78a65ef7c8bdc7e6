/*
 * Renders the top bar: OnUpdate refreshes money and card count from GameData each update, and its
 * buttons play a sound and open the card list, menu and help dialogs. OnInit also publishes the
 * bar's height through a static field for other views to read.
 */
using SelroVan;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

namespace IL
{
    public class TopBar : AViewWithUpdate
    {
        Text MoneyText;
        Button MyCardsButton;
        Text MyCardCountText;
        /// <summary>
        /// Static and written on each OnInit, so it holds the height of the most recently
        /// initialised top bar.
        /// </summary>
        public static float TopBarHeight;

        protected override void OnInit()
        {
            MoneyText = GetChildComponent<Text>("Content/Money/Number");
            MyCardsButton = GetChildComponent<Button>("Content/MyCards");
            MyCardCountText = MyCardsButton.GetComponentInChildren<Text>();
            MyCardsButton.onClick.AddListener(() =>
            {
                Sound.Ins.PlaySound(SoundType.OpenDialog);
                var dialog = Dialog_CardList.Create();
                // Title count and list both come from AllCards at click time, so they match the
                // current deck.
                dialog.SetTitle($"我的卡牌({GameManager.Ins.GameData.AllCards.Count})");
                dialog.SetCards(GameManager.Ins.GameData.AllCards);
            });
            GetChildComponent<Button>("Content/Menu").onClick.AddListener(() =>
            {
                Sound.Ins.PlaySound(SoundType.OpenDialog);
                Dialog_Menu.Create();
            });

            TopBarHeight = rectTransform.rect.height;

            GetChildComponent<Button>("Content/Help").onClick.AddListener(() =>
            {
                Sound.Ins.PlaySound(SoundType.OpenDialog);
                // Help opens a confirm dialog with fixed title and content text.
                Dialog_Confirm.Create().SetTitle("游戏帮助").SetContent("正在制作当中...");
            });
        }

        protected override void OnUpdate()
        {
            MoneyText.text = GameManager.Ins.GameData.Money.ToString();
            MyCardCountText.text = GameManager.Ins.GameData.AllCards.Count.ToString();
        }
    }
}
