/*
 * Opens a free chest: draws a random card of any category and plays the chest sound. The card is
 * added to the deck only if the player accepts it in the info dialog instead of skipping.
 */
using System;

namespace IL
{
	/// <summary>
	/// 神秘宝箱
	/// 你有机会获得1张卡牌
	/// </summary>
	public class ChoiceNode_神秘宝箱 : ChoiceNodeView
	{
		protected override string Content => "打开宝箱可以获得一张卡牌";
		protected override string FirstButtonText => "打开";
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			Card newCard = GameManager.Ins.CardLister.ObtainRandomCard();
			Sound.Ins.PlaySound( SoundType.OpenChest );
			if ( await Dialog_CardInfo.Create().SetTitle( "获得一张卡牌" ).SetCard( newCard ).EnableSkipButton().WaitForDone() )
			{
				await CardAnimateLayer.Create().AddNewCard( newCard );
				GameData.AllCards.Add( newCard );
			}
			await EnterNextLevel();
		}
	}

}
