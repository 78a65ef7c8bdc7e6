/*
 * Choice node that buys +5 maximum patience at a price kept in GameData. IncreaseSectionPrice
 * raises that price after each paid purchase. Without enough money the player can watch an ad
 * instead, which leaves the price unchanged.
 */
using SelroVan;

namespace IL
{
    public class ChoiceNode_修身养性 : ChoiceNodeView
    {
        protected override string Content => string.Format("花费金钱{0}元，耐心上限+5", GameData.SectionPrice_修身养性);

        protected override string FirstButtonText => "选择";

        protected override async void OnFirstButtonClick()
        {
            int needMoney = GameData.SectionPrice_修身养性;
            // If the payment fails, an ad dialog is offered; declining it leaves the node open
            // with nothing changed.
            if (GameData.TryCostMoney(needMoney))
            {
                GameData.SectionPrice_修身养性 = GameData.IncreaseSectionPrice(GameData.SectionPrice_修身养性);
                GameData.AddPatienceMax(5);
                await ExitAndEnterNextLevel();
            }
            else if (await Dialog_Confirm2.Create().SetTitle("金钱不足").SetContent("金钱不足，无法选择\n看一次广告，可免费提高耐心上限").SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
            {
                await Ad.Ins.ShowAd();
                GameData.AddPatienceMax(5);
                await ExitAndEnterNextLevel();
            }
        }
    }
}
