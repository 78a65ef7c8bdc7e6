/*
 * Costs current patience, scaled by difficulty, for a random 技能 card; patience is spent before the
 * card dialog, and the card is added only when that dialog returns true.
 */
namespace IL
{
	/// <summary>
	/// 搏一搏：随机获得一张技能牌
	/// </summary>
	public class ChoiceNode_搏一搏 : ChoiceNodeView
	{
		/// <summary>
		/// Difficulty 8 gives 7 + 8/4 = 9.
		/// </summary>
		int reducePatience => 7 + GameData.DifficultLevel / 4;


		protected override string Content => $"耐心-{reducePatience}，获得一张随机技能牌";

		protected override string FirstButtonText => "选择";

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameData.AddPatience( -reducePatience );
			Card newCard = GameManager.Ins.CardLister.ObtainRandomCard( CardCategory.技能 );
			if ( await Dialog_CardInfo.Create().SetTitle( "获得一张卡牌" ).SetCard( newCard ).EnableSkipButton().WaitForDone() )
			{
				await CardAnimateLayer.Create().AddNewCard( newCard );
				GameData.AllCards.Add( newCard );
			}
			await EnterNextLevel();
		}
	}

}
