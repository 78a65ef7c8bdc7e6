/*
 * Charges the section's current price to remove a card and then raises that price. When money is
 * short, watching an ad removes one card for free instead; declining leaves the player on this
 * level.
 */
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 移除卡牌功能
	/// </summary>
	public class ChoiceNode_移除卡牌 : ChoiceNodeView
	{
		protected override string Content => $"花费{GameData.SectionPrice_移除卡牌}元移除一张卡牌";
		protected override string FirstButtonText => "移除";

		protected override async void OnFirstButtonClick()
		{
			if ( GameData.TryCostMoney( GameData.SectionPrice_移除卡牌 ) )
			{
				// The price rises only after a successful paid removal; the ad path leaves it
				// unchanged.
				GameData.SectionPrice_移除卡牌 = GameData.IncreaseSectionPrice( GameData.SectionPrice_移除卡牌 );
				await ExitCurrentLevel();
				await CommonAction_RemoveOneCard();
				// A 50% roll offers one extra free removal, but only if an ad is available.
				if ( Random.value < 0.5f && Ad.Ins.CanShowAd() )
				{
					if ( await Dialog_Confirm2.Create().SetTitle( "再移除一次?" ).SetContent( "看一次广告，可免费移除一张卡牌" )
						.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
					{
						await Ad.Ins.ShowAd();
						await CommonAction_RemoveOneCard();
					}
				}
				await EnterNextLevel();
			}
			else
			{
				if ( await Dialog_Confirm2.Create().SetTitle( "金钱不足" ).SetContent( "金钱不足，无法移除\n看一次广告，可免费移除一张卡牌" )
					.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
				{
					await Ad.Ins.ShowAd();
					await ExitCurrentLevel();
					await CommonAction_RemoveOneCard();
					await EnterNextLevel();
				}
			}
		}
	}

}
