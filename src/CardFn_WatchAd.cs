/*
 * A card function that can be played only when an ad can be shown and the player confirms a
 * dialog; applying it shows one ad.
 */
using System.Threading.Tasks;
using SelroVan;

namespace IL
{

    public class CardFn_WatchAd : CardFunction
    {
        public override async Task<bool> CanPlay()
        {
            // Returns before the dialog opens, so no prompt appears when ads are unavailable.
            if (!Ad.Ins.CanShowAd()) return false;
            return await Dialog_Confirm2.Create().SetTitle("是否确定看广告？").SetContent("没有什么事是看广告所不能解决的，如果有，那就再看一次。").SetConfirmText("看广告").SetCancelText("不看").WaitForDone();
        }
        /// <summary>
        /// The ad check runs again when the reason is read, so the reason reflects ad availability
        /// at that moment rather than when CanPlay ran.
        /// </summary>
        public override string CannotPlayReason => Ad.Ins.CanShowAd() ? "你拒绝看广告" : "无法看广告";
        public override string GetDesc()
        {
            return "看一次广告";
        }
        public override async Task Apply()
        {
            await Ad.Ins.ShowAd();
        }
    }
}
