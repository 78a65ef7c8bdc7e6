/*
 * Gives money and adds a copy of the 精疲力竭 card, its name passed through GameUtils.OnObtainCard, to
 * the deck; the second button only shows that card's info dialog.
 */
using System;
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 工地搬砖
	/// 金钱+100，获得卡牌：精疲力竭。
	/// </summary>
	public class ChoiceNode_工地搬砖 : ChoiceNodeView
	{
		/// <summary>
		/// Integer division happens before the multiply: difficulty 5 gives 5/2 = 2, so 100 − 10 =
		/// 90 before OnObtainMoney.
		/// </summary>
		int addMoney => GameUtils.OnObtainMoney( 100 - GameData.DifficultLevel / 2 * 5 );

		protected override string Content => $"金钱+{addMoney}，获得一张卡牌<{GameUtils.OnObtainCard("精疲力竭")}>";
		protected override string FirstButtonText => "选择";
		protected override bool ShowSecondButton => true;
		protected override string SecondButtonText => "查看卡牌:" + GameUtils.OnObtainCard( "精疲力竭" );
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameData.AddMoney( addMoney );
			Card card = GameManager.Ins.CardLister.GetCopiedCard( GameUtils.OnObtainCard( "精疲力竭" ) );
			await CardAnimateLayer.Create().AddNewCard( card );
			GameData.AllCards.Add( card );
			await EnterNextLevel();
		}

		protected override void OnSecondButtonClick()
		{
			Dialog_CardInfo.Create().SetCard( GameUtils.OnObtainCard( "精疲力竭" ) );
		}
	}

}
