/*
 * Choice node that sells one card upgrade at a section price, which is raised after each paid
 * purchase. After a paid upgrade, a second upgrade may be offered for watching an ad, about half
 * the time and only if an ad can be shown. When money is short, an ad can pay for the single
 * upgrade instead.
 */
using SelroVan;
using UnityEngine;

namespace IL
{
    public class ChoiceNode_升级服务 : ChoiceNodeView
    {
        protected override string Content => string.Format("花费{0}元升级一张卡牌", GameData.SectionPrice_升级卡牌);

        protected override string FirstButtonText => "升级";

        protected override async void OnFirstButtonClick()
        {
            int needMoney = GameData.SectionPrice_升级卡牌;
            if (GameData.TryCostMoney(needMoney))
            {
                await ExitCurrentLevel();


                // The price is raised right after payment, before the upgrade dialog, so the
                // increase holds even when no card can be upgraded.
                GameData.SectionPrice_升级卡牌 = GameData.IncreaseSectionPrice(GameData.SectionPrice_升级卡牌);
                await CommonAction_UpgradeOneCard();


                // Random.value lies in [0,1], so this offer appears about half the time, and never
                // when the ad system reports it cannot show one.
                if (UnityEngine.Random.value < 0.5f && Ad.Ins.CanShowAd())
                {
                    if (await Dialog_Confirm2.Create().SetTitle("再升级一次?")
                    .SetContent("看一次广告，可免费升级一张卡牌")
                    .SetConfirmText("看广告")
                    .SetCancelText("不看")
                    .WaitForDone())
                    {
                        await Ad.Ins.ShowAd();
                        await CommonAction_UpgradeOneCard();
                    }
                }

                await EnterNextLevel();
            }
            else if (await Dialog_Confirm2.Create().SetTitle("金钱不足").SetContent("金钱不足，无法升级\n看一次广告，可免费升级一张卡牌").SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
            {
                // The ad path skips the price increase.
                await Ad.Ins.ShowAd();
                await ExitCurrentLevel();
                await CommonAction_UpgradeOneCard();
                await EnterNextLevel();
            }
        }
    }
}
