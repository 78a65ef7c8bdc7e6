/*
 * Keeps the battle's list of active player effects and relays battle phases and card events to
 * each of them. Effects are created by reflection from a type and the battle, and countable
 * effects of the same type are merged by adding their counts. A non-good effect can be cancelled
 * by spending one stack of Effect_百折不摧. Every add, remove or change is announced to the registered
 * listeners, one after another in registration order. Init must run after the card manager exists
 * so this class can register for card and battle events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace IL {
	public class BattleEffectManager {
		private Battle battle;
		public List<Effect> Effects = new();

		private List<Func<ListItemEventType, Effect, Task>> OnEffectChangedListeners = new();


		public BattleEffectManager(Battle battle) {
			this.battle = battle;
		}

		public void Init() {
			// Both subscriptions are made here rather than in the constructor, so Init must be
			// called once, after the battle's card manager is set up.
			battle.CardManager.AddCardEventCallback(OnCardEvent);
			battle.AddBattleEventCallback(OnBattleEvent);
		}

		public void AddEffectEventCallback(Func<ListItemEventType, Effect, Task> callback) {
			this.OnEffectChangedListeners.Add(callback);
		}

		public void RemoveEffectEventCallback(Func<ListItemEventType, Effect, Task> callback) {
			this.OnEffectChangedListeners.Remove(callback);
		}

		private async Task OnBattleEvent(BattleStatus battleStatus) {
			if (battleStatus == BattleStatus.PlayerPreStart) {
				await OnPlayerTurnPreStart();
			}
			else if (battleStatus == BattleStatus.PlayerPostStart) {
				await OnPlayerTurnStart();
			}
			else if (battleStatus == BattleStatus.PlayerEnd) {
				await OnPlayerTurnEnd();
			}
			else if (battleStatus == BattleStatus.EnemyStart) {
				await OnEnemyTurnStart();
			}
			else if (battleStatus == BattleStatus.EnemyEnd) {
				await OnEnemyTurnEnd();
			}
		}

		private async Task OnCardEvent(CardEvent cardEvent, Card card) {
			switch (cardEvent) {
				case CardEvent.PlayCard:
					// These handlers return void, so this switch cannot await them: effect
					// callbacks run only until their first pending await before OnCardEvent
					// returns.
					OnPlayCard(card);
					break;
				case CardEvent.PlayCardEnd:
					OnPlayCardEnd(card);
					break;
				case CardEvent.DrawCard:
					OnDrawCard(card);
					break;
				default:
					break;
			}
		}


		public T GetEffect<T>() where T : Effect {
			return Effects.OfType<T>().FirstOrDefault();
		}

		public async Task AddEffect<T>() where T : Effect {
			// The effect type needs a constructor that takes a Battle; any effect type other than
			// Good goes through the block check below.
			T effect = Activator.CreateInstance(typeof(T), battle) as T;

			if (effect.EffectType != EffectType.Good) {
				bool blocked = await TryStopBadEffect();
				if (blocked) {
					return;
				}
			}

			await AddEffect(effect);
		}

		public async Task AddCountableEffect<T>(int countNum) where T : EffectCountable {
			var effect = Activator.CreateInstance(typeof(T), battle) as T;
			effect.CountNum = countNum;
			await CheckAndAddCountableEffect(effect);
		}

		public async Task AddCountableEffect(string effectName, int countNum) {
			// 根据effectName创建一个EffectCountable对象
			var effect = Activator.CreateInstance(Type.GetType("IL.Effect_" + effectName), battle) as EffectCountable;
			effect.CountNum = countNum;
			await CheckAndAddCountableEffect(effect);
		}

		private async Task CheckAndAddCountableEffect(EffectCountable effectCountable) {
			// Only effects typed Bad can be blocked here, while AddEffect<T> tests for anything
			// that is not Good.
			if (effectCountable.EffectType == EffectType.Bad) {
				bool canBeStop = await TryStopBadEffect();
				if (canBeStop) return;
			}

			// Merges into an existing effect of exactly the same runtime type. For example, an
			// existing count of 3 plus an incoming -3 gives 0, and the effect is removed after the
			// change notice.
			EffectCountable effect = Effects.FirstOrDefault(e => e.GetType() == effectCountable.GetType()) as EffectCountable;
			if (effect != null) {
				effect.CountNum += effectCountable.CountNum;
				await NotifyEffectEvent(ListItemEventType.Changed, effect);
				if (effect.CountNum == 0) {
					await RemoveEffect(effect);
				}
			}
			else if (effectCountable.CountNum != 0) {
				await AddEffect(effectCountable);
			}

			// Technics are told about the incoming object even when its count was merged into an
			// existing effect or nothing was added, but not when the effect was blocked.
			await battle.TechnicsManager.OnAddEffect(effectCountable);
		}

		/// <summary>
		/// Spends one stack of Effect_百折不摧 to block a bad effect: a count of 2 drops to 1 and
		/// stays, while 1 drops to 0 and is removed. Returns false when that effect is absent.
		/// </summary>
		public async Task<bool> TryStopBadEffect() {
			var effect = GetEffect<Effect_百折不摧>();
			if (effect != null) {
				effect.CountNum--;
				await NotifyEffectApplying(effect);
				if (effect.CountNum <= 0) {
					await RemoveEffect(effect);
				}

				return true;
			}

			return false;
		}

		public async Task RemoveEffect(Effect effect) {
			Effects.Remove(effect);
			await NotifyEffectEvent(ListItemEventType.Remove, effect);
		}

		private async Task AddEffect(Effect effect) {
			this.Effects.Add(effect);
			await this.NotifyEffectEvent(ListItemEventType.Add, effect);
			// Listeners hear about the add before the effect's own OnCreate runs.
			await effect.OnCreate();
		}

		private async Task NotifyEffectEvent(ListItemEventType eventType, Effect effect) {
			// Listeners are awaited one at a time, so a slow listener delays the ones after it.
			foreach (var listener in OnEffectChangedListeners) {
				await listener(eventType, effect);
			}
		}

		public async Task NotifyDefenseByTempPatience(Effect effect) {
			await NotifyEffectEvent(ListItemEventType.Defense, effect);
		}

		public async Task NotifyEffectChanged(Effect effect) {
			await NotifyEffectEvent(ListItemEventType.Changed, effect);
		}

		public async Task NotifyEffectApplying(Effect effect) {
			await NotifyEffectEvent(ListItemEventType.Apply, effect);
		}

		public async void OnDrawCard(Card c) {
			// Iterates over a snapshot, so an effect may add or remove effects in its callback
			// without breaking the loop.
			foreach (Effect e in Effects.ToList()) {
				await e.OnDrawCard(c);
			}
		}

		public async void OnPlayCard(Card c) {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPlayCard(c);
			}
		}

		public async void OnPlayCardEnd(Card c) {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPlayCardEnd(c);
			}
		}

		public async Task OnPlayerTurnPreStart() {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPlayerTurnPreStart();
			}
		}

		public async Task OnPlayerTurnStart() {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPlayerTurnStart();
			}
		}

		public async Task OnPlayerTurnEnd() {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPlayerTurnEnd();
			}
		}

		public async Task OnEnemyTurnStart() {
			foreach (Effect e in Effects.ToList()) {
				await e.OnEnemyTurnStart();
			}
		}

		public async Task OnEnemyTurnEnd() {
			foreach (Effect e in Effects.ToList()) {
				await e.OnEnemyTurnEnd();
			}
		}

		public async Task OnPatienceChanged(int changedNum, object from) {
			foreach (Effect e in Effects.ToList()) {
				await e.OnPatienceChanged(changedNum, from);
			}
		}

		/// <summary>
		/// Effects are asked in list order; the first one that reports handled decides the final
		/// amount and the rest are skipped. If none handles it, downNum comes back unchanged.
		/// </summary>
		public async Task<int> OnPatienceDown(int downNum) {
			foreach (Effect e in Effects.ToList()) {
				var (handled, finalNum) = await e.OnPatienceDown(downNum);
				if (handled) {
					return finalNum;
				}
			}

			return downNum;
		}
	}
}
