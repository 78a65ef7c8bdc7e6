/*
 * Lets the player pick a card from their deck and adds a clone of it. After the first copy, a 50%
 * roll offers a second copy for watching an ad, but only if an ad can be shown.
 */
using System.Threading.Tasks;
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 复制粘贴
	///     从牌组中复制一张卡
	/// </summary>
	public class ChoiceNode_复制粘贴 : ChoiceNodeView
	{
		protected override string Content => "从你的牌组中复制一张卡牌";
		protected override string FirstButtonText => "复制";
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			await CopyCard();
			if ( Random.value < 0.5f && Ad.Ins.CanShowAd() )
			{
				if ( await Dialog_Confirm2.Create().SetTitle( "再复制一次?" ).SetContent( "看一次广告，还可再复制一张卡牌" )
					.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
				{
					await Ad.Ins.ShowAd();
					await CopyCard();
				}
			}
			await EnterNextLevel();
		}

		private async Task CopyCard()
		{
			// Takes the first entry of the chooser's result; the chosen card stays in the deck and
			// only its Clone is appended.
			Card card = ( await Dialog_ChooseCard.Create( false ).SetTitle( "复制一张卡牌" ).SetCardList( GameData.AllCards ).SetNeedCardCount( 1 ).WaitForDone() )[ 0 ];
			await CardAnimateLayer.Create().AddNewCard( card );
			GameData.AllCards.Add( card.Clone() );
		}

	}
}
