/*
 * Spends money, scaled by difficulty, on a random 学习 card. If money is short the player can watch
 * an ad to get one free; declining does nothing and the level stays. Either path adds the card
 * only when the info dialog returns true.
 */
using SelroVan;

namespace IL
{
	/// <summary>
	/// 赌一把
	///     花费金钱，随机获得一张学习牌
	/// </summary>
	public class ChoiceNode_赌一把 : ChoiceNodeView
	{
		/// <summary>
		/// Integer division comes first: difficulty 5 gives 35 + (5/2) × 3 = 35 + 6 = 41.
		/// </summary>
		int needMoney => 35 + GameData.DifficultLevel / 2 * 3;

		protected override string Content => $"花费金钱{needMoney}，获得一张随机学习牌";

		protected override string FirstButtonText => "选择";

		protected override async void OnFirstButtonClick()
		{
			// Money is taken before leaving the level, and skipping the card does not refund it.
			if ( GameData.TryCostMoney( needMoney ) )
			{
				await ExitCurrentLevel();
				Card newCard = GameManager.Ins.CardLister.ObtainRandomCard( CardCategory.学习 );
				if ( await Dialog_CardInfo.Create().SetTitle( "获得一张卡牌" ).SetCard( newCard ).EnableSkipButton().WaitForDone() )
				{
					await CardAnimateLayer.Create().AddNewCard( newCard );
					GameData.AllCards.Add( newCard );
				}
				await EnterNextLevel();
			}
			else
			{
				if ( await Dialog_Confirm2.Create().SetTitle( "金钱不足" ).SetContent( "金钱不足，无法获得\n看一次广告，可免费获得一张随机学习牌" )
					.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
				{
					await Ad.Ins.ShowAd();
					await ExitCurrentLevel();
					Card newCard = GameManager.Ins.CardLister.ObtainRandomCard( CardCategory.学习 );
					if ( await Dialog_CardInfo.Create().SetTitle( "获得一张卡牌" ).SetCard( newCard ).EnableSkipButton().WaitForDone() )
					{
						await CardAnimateLayer.Create().AddNewCard( newCard );
						GameData.AllCards.Add( newCard );
					}
					await EnterNextLevel();
				}
			}
		}
	}

}
