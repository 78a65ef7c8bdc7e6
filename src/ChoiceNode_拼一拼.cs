/*
 * Pays with maximum patience for a random 能力 card. The cost is taken before the card is shown, and
 * the card joins the deck only if the info dialog returns true, so skipping still keeps the cost.
 */
namespace IL
{
	/// <summary>
	/// 拼一拼：随机获得一张能力牌
	/// </summary>
	public class ChoiceNode_拼一拼 : ChoiceNodeView
	{
		int reducePatienceMax => 5 + GameData.DifficultLevel / 3;

		protected override string Content => $"耐心上限-{reducePatienceMax}，获得一张随机能力牌";

		protected override string FirstButtonText => "选择";

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameData.AddPatienceMax( -reducePatienceMax );
			Card newCard = GameManager.Ins.CardLister.ObtainRandomCard( CardCategory.能力 );
			if ( await Dialog_CardInfo.Create().SetTitle( "获得一张卡牌" ).SetCard( newCard ).EnableSkipButton().WaitForDone() )
			{
				await CardAnimateLayer.Create().AddNewCard( newCard );
				GameData.AllCards.Add( newCard );
			}
			await EnterNextLevel();
		}
	}

}
