/*
 * Keeps per-turn counts that card effects can read: cards played this turn and last turn, progress
 * added this turn, cards drawn and thrown since the current card play began, and the hand size
 * when the turn ended. It updates these from card events, battle phase events and the number
 * manager's study progress event. Init needs the card manager and the number manager to exist.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IL {
	public class BattleRecordManager {
		private Battle battle;

		public List<Card> PlayedCardsOnThisTurn = new();
		public List<Card> PlayedCardsOnLastTurn = new();

		public int CurrentProgressAddedOnThisTurn = 0;

		public int HandCardCountOnTurnEnd = 0;

		public List<Card> DrawCardsOnPlayCard = new();
		public List<Card> ThrowCardsOnPlayCard = new();


		public BattleRecordManager(Battle battle) {
			this.battle = battle;
		}

		public void Init() {
			this.battle.CardManager.AddCardEventCallback(OnCardEvent);
			this.battle.NumberManager.OnStudyProgress += OnStudyProgress;
			this.battle.AddBattleEventCallback(OnBattleEvent);
		}

		private void OnStudyProgress(int addProgress) {
			// Only positive progress that went through BattleNumberManager.AddProgress reaches
			// this.
			this.CurrentProgressAddedOnThisTurn += addProgress;
		}

		private async Task OnBattleEvent(BattleStatus battleStatus) {
			switch (battleStatus) {
				case BattleStatus.PlayerPreStart:
					OnPlayerTurnPreStart();
					break;
				case BattleStatus.PlayerPostEnd:
					OnPlayerTurnPostEnd();
					break;
			}
		}

		private void OnPlayerTurnPostEnd() {
			// Runs at PlayerPostEnd, so during the end of the turn this turn's list is still full
			// and last turn's list is still the old one.
			PlayedCardsOnLastTurn.Clear();
			PlayedCardsOnLastTurn.AddRange(PlayedCardsOnThisTurn);
			PlayedCardsOnThisTurn.Clear();
		}

		private async Task OnCardEvent(CardEvent cardEvent, Card card) {
			switch (cardEvent) {
				case CardEvent.DrawCard:
					DrawCardsOnPlayCard.Add(card);
					break;
				case CardEvent.PlayCardStart:
					OnPlayCardStart(card);
					break;
				case CardEvent.PlayCard:
					// The card is recorded when the PlayCard event fires.
					OnPlayCardEnd(card);
					break;
				case CardEvent.ThrowCard:
					ThrowCardsOnPlayCard.Add(card);
					break;
				case CardEvent.FoldAllCardsStart:
					// Counted at the start of folding, before the hand is emptied.
					HandCardCountOnTurnEnd = this.battle.CardManager.HandCards.Count;
					break;
			}
		}

		private void OnPlayerTurnPreStart() {
			this.CurrentProgressAddedOnThisTurn = 0;
		}

		private void OnPlayCardStart(Card card) {
			// Both lists are cleared when each card play starts, so they hold draws and throws
			// since then, including any that happen between plays.
			DrawCardsOnPlayCard.Clear();
			ThrowCardsOnPlayCard.Clear();
		}

		private void OnPlayCardEnd(Card card) {
			this.PlayedCardsOnThisTurn.Add(card);
		}
	}
}
