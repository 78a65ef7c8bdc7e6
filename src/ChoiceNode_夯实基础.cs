/*
 * Replaces every 自学 and 自我鼓励 card in the deck with a fresh clone of its upgraded version, then
 * animates the new cards before moving on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IL
{
	/// <summary>
	/// 夯实基础
	/// 立即升级自学和自我鼓励。
	/// </summary>
	public class ChoiceNode_夯实基础 : ChoiceNodeView
	{
		protected override string Content => $"升级所有<{"自学"}>和<{"自我鼓励"}>卡牌。";
		protected override string FirstButtonText => "选择";

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			List<Card> upgradedCards = new List<Card>();
			// Iterates a ToList snapshot so the removals and additions below don't disturb the
			// loop, and the newly added upgraded cards aren't visited again.
			foreach ( Card oldCard in GameData.AllCards.ToList() )
			{
				if ( oldCard.Name == "自学" || oldCard.Name == "自我鼓励" )
				{
					GameData.AllCards.Remove( oldCard );
					Card newCard = GameManager.Ins.CardLister.GetUpgradedCard( oldCard.Name ).Clone();
					GameData.AllCards.Add( newCard );
					upgradedCards.Add( newCard );
				}
			}
			await CardAnimateLayer.Create().ShowCards( upgradedCards );
			await EnterNextLevel();
		}

	}
}
