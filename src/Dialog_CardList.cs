/*
 * Read-only list of cards with a large title and an optional smaller subtitle. The confirm button
 * just closes it. OnInit looks up the child views and blanks the subtitle, so SetTitle,
 * SetSmallTitle and SetCards can then be chained in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;

namespace IL
{
    public class Dialog_CardList: Dialog
    {
        Text BigTitle;

        Text SmallTitle;

        Transform CardList;

        Button ConfirmButton;

        public static Dialog_CardList Create() { return CreateDialog<Dialog_CardList>("CardList"); }

        protected override void OnInit()
        {
            BigTitle = GetChildComponent<Text>("Title");
            SmallTitle = GetChildComponent<Text>("Title/SmallTitle");
            CardList = GetChild("Scroll View/Viewport/Content");
            ConfirmButton = GetChildComponent<Button>("Button");
            SmallTitle.text = "";

            ConfirmButton.onClick.AddListener(Close);
        }

        public Dialog_CardList SetTitle(string title)
        {
            this.BigTitle.text = title;
            return this;
        }

        public Dialog_CardList SetSmallTitle(string smallTitle) {
            SmallTitle.text = smallTitle;
            return this;
        }

        /// <summary>
        /// Each call adds one card view per card to the content without removing earlier views, so
        /// calling it twice shows both lists.
        /// </summary>
        public Dialog_CardList SetCards(List<Card> cards) {
            foreach (var card in cards) {
                ViewFactory.Create<Panel_Card>(CardList, card);
            }

            return this;
        }
    }
}
