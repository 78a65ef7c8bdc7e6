/*
 * Upgrades every upgradable card in the deck, replacing each with a clone of its upgraded version.
 * It then grants the 无法恢复 technics, animates the new cards and moves on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IL
{
	/// <summary>
	/// 升级所有卡牌，获得技能‘无法恢复’
	/// </summary>
	public class ChoiceNode_孤注一掷 : ChoiceNodeView
	{
		protected override string Content => "升级所有卡牌。以后不能恢复耐心值。";
		protected override string FirstButtonText => "选择";

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			List<Card> cards = new List<Card>();
			foreach ( Card oldCard in GameData.AllCards.ToList() )
			{
				if ( oldCard.CanUpgrade )
				{
					GameData.AllCards.Remove( oldCard );
					Card newCard = GameManager.Ins.CardLister.GetUpgradedCard( oldCard.Name ).Clone();
					GameData.AllCards.Add( newCard );
					cards.Add( newCard );
				}
			}
			// Granted before the animation; 急于求成 checks for this technics when describing its
			// patience refill.
			await GameData.TechnicsManager.AddTechnics<Technics_无法恢复>();
			await CardAnimateLayer.Create().ShowCards( cards );
			await EnterNextLevel();
		}

	}
}
