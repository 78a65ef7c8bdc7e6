/*
 * Gives money and adds a copy of the 无精打采 card, its name passed through GameUtils.OnObtainCard, to
 * the deck; the second button only opens that card's info dialog.
 */
using System;
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 端盘子
	/// 金钱+70，获得卡牌：无精打采。
	/// </summary>
	public class ChoiceNode_端盘子 : ChoiceNodeView
	{
		/// <summary>
		/// Integer division happens before multiplying: difficulty 7 gives 7/2 = 3, so 70 − 15 = 55
		/// before OnObtainMoney.
		/// </summary>
		int addMoney => GameUtils.OnObtainMoney( 70 - GameData.DifficultLevel / 2 * 5 );

		protected override string Content => $"金钱+{addMoney}，获得一张卡牌<{GameUtils.OnObtainCard("无精打采")}>";
		protected override string FirstButtonText => "选择";
		protected override bool ShowSecondButton => true;
		protected override string SecondButtonText => "查看卡牌:" + GameUtils.OnObtainCard( "无精打采" );
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameData.AddMoney( addMoney );
			Card card = GameManager.Ins.CardLister.GetCopiedCard( GameUtils.OnObtainCard( "无精打采" ) );
			await CardAnimateLayer.Create().AddNewCard( card );
			GameData.AllCards.Add( card );
			await EnterNextLevel();
		}

		protected override void OnSecondButtonClick()
		{
			Dialog_CardInfo.Create().SetCard( GameUtils.OnObtainCard( "无精打采" ) );
		}
	}

}
