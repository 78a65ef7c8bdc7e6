/*
 * Halves maximum patience and adds four separate copies of the 得心应手 card to the deck, animating
 * each in turn; the second button shows that card's info.
 */
using System;
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 背水一战
	/// 获得卡牌：得心应手*4，耐心上限值减少50%
	/// </summary>
	public class ChoiceNode_背水一战 : ChoiceNodeView
	{
		protected override string Content => "获得4张<" + GameUtils.OnObtainCard( "得心应手" ) + ">卡牌。耐心上限值减少50%。";
		protected override string FirstButtonText => "选择";
		protected override bool ShowSecondButton => true;
		protected override string SecondButtonText => "查看卡牌:" + GameUtils.OnObtainCard( "得心应手" );
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			// Mathf.RoundToInt rounds .5 to the even number: max 45 gives 22.5 → 22, so the new
			// max is 23.
			GameData.AddPatienceMax( -Mathf.RoundToInt( GameData.PatienceMax * 0.5f ) );
			for ( int i = 0; i < 4; i++ )
			{
				Card card = GameManager.Ins.CardLister.GetCopiedCard( GameUtils.OnObtainCard( "得心应手" ) );
				await CardAnimateLayer.Create().AddNewCard( card );
				GameData.AllCards.Add( card );
			}
			await EnterNextLevel();
		}

		protected override void OnSecondButtonClick()
		{
			Dialog_CardInfo.Create().SetCard( GameUtils.OnObtainCard( "得心应手" ) );
		}

	}
}
