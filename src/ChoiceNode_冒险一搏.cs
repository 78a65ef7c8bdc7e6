/*
 * Choice node that sells one copy of a single card for a price that rises with difficulty and with
 * the player's current money. If payment fails, watching an ad grants the card instead. The second
 * button opens the card's info dialog.
 */
using System;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class ChoiceNode_冒险一搏 : ChoiceNodeView
    {
        protected override string Content => string.Format("花费金钱{0}元,获得一张<{1}>卡牌。", needMoney, GameUtils.OnObtainCard("日积月累"));

        protected override string FirstButtonText => "选择";
        protected override bool ShowSecondButton => true;

        /// <summary>
        /// The price is the larger of a floor and 28% of current money, both scaled by difficulty.
        /// At DifficultLevelNormal 0 and Money 500 that is max(80, 140) = 140; with 100 money the
        /// floor of 80 applies.
        /// </summary>
        int needMoney => Math.Max((int)(80 * (1 + GameData.DifficultLevelNormal / 2f)), Mathf.RoundToInt(GameData.Money * 0.28f * (1 + GameData.DifficultLevelNormal / 2f)));

        protected override string SecondButtonText => "查看卡牌:" + GameUtils.OnObtainCard("日积月累");

        protected override async void OnFirstButtonClick()
        {
            var canObtain = GameData.TryCostMoney(needMoney);

            if (!canObtain)
            {
                canObtain = await Dialog_Confirm2.Create().SetTitle("金钱不足").SetContent("金钱不足，无法获得\n看一次广告，可免费获得这张牌").SetConfirmText("看广告").SetCancelText("不看").WaitForDone();
                if (canObtain)
                {
                    await Ad.Ins.ShowAd();
                }
            }

            // Only a paid or ad-backed pick leaves the level; declining the ad keeps the node
            // open.
            if (canObtain)
            {
                await ExitCurrentLevel();
                Card card = GameManager.Ins.CardLister.GetCopiedCard(GameUtils.OnObtainCard("日积月累"));
                await CardAnimateLayer.Create().AddNewCard(card);
                GameData.AllCards.Add(card);
                await EnterNextLevel();
            }
        }

        protected override void OnSecondButtonClick()
        {
            Dialog_CardInfo.Create().SetCard(GameUtils.OnObtainCard("日积月累"));
        }
    }
}
