/*
 * Holds the runtime state of one opponent in a battle: progress toward a maximum evaluated from
 * the definition at the current difficulty, a cycle of actions built from config, and a list of
 * attached enemy effects. Init picks the first action. Each ApplyNextAction then runs either the
 * forced action or the regular one, and advances the turn counter only for regular actions.
 * Lifecycle hooks fan out to every effect over a snapshot of the list. OnChanged signals progress,
 * maximum and next-action changes, and OnEffectChanged forwards effect add, remove, change, apply
 * and defense events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;

namespace IL
{
	public class Enemy
	{
		protected int progressMax = 0;
		public Battle Battle;
		/// <summary>
		/// Counts regular actions applied. SwitchToNextAction maps it to an index in EnemyActions
		/// and may push it past skipped actions.
		/// </summary>
		protected int turn = 0;
		public EnemyDef EnemyDef;
		private EnemyAction nextAction = null;
		public Func<ListItemEventType, EnemyEffect, Task> OnEffectChanged;
		public Panel_Enemy PanelEnemy;
		protected List<EnemyAction> EnemyActions;
		/// <summary>
		/// Set by ForceSetNextAction. It takes precedence in NextAction and is cleared after being
		/// applied once, leaving nextAction and turn untouched.
		/// </summary>
		private EnemyAction forceEnemyAction = null;

		public string Name
		{
			get
			{
				return EnemyDef.Name;
			}
		}

		public int CurProgress { get; private set; }
		public int ProgressMax
		{
			get => progressMax;
			set
			{
				// OnChanged is raised only on a real change, so setting the same maximum again
				// triggers nothing.
				if (value != progressMax)
				{
					progressMax = value;
					OnChanged?.Invoke();
				}
			}
		}

		public EnemyAction NextAction
		{
			get => forceEnemyAction ?? nextAction;
		}

		public event Action OnChanged;

		public List<EnemyEffect> EnemyEffects { get; private set; }

		/// <summary>
		/// A disabled enemy skips ApplyNextAction entirely and skips the end-of-action panel step.
		/// </summary>
		public bool Enabled = true;

		public Enemy(Battle battle, EnemyDef enemyDef)
		{
			Battle = battle;
			EnemyDef = enemyDef;
			CurProgress = 0;
			turn = 0;
			int evaluatedMax;
			// Every "level" in the expression is replaced by the difficulty number before
			// evaluation; for example, "10*level" at level 2 gives 20. If evaluation fails, the
			// maximum stays 0.
			if (ExpressionEvaluator.Evaluate(EnemyDef.ProgressMax.Replace("level", battle.GameData.DifficultLevel.ToString()), out evaluatedMax))
			{
				ProgressMax = evaluatedMax;
			}

			EnemyEffects = new List<EnemyEffect>();
			EnemyActions = new List<EnemyAction>();
			// Each configured action is built by name through EnemyAction.Create and bound to this
			// battle and enemy. Config order becomes cycle order.
			foreach (var (actionName, paramData) in enemyDef.EnemyActionConfigs)
			{
				var action = EnemyAction.Create(actionName, paramData, battle.GameData.DifficultLevel);
				action.CurBattle = battle;
				action.CurEnemy = this;
				EnemyActions.Add(action);
			}
		}

		public void Init()
		{
			ShowNextAction();
		}

		public void OnEnable()
		{
			// Subscribing to card events lets played cards reach this enemy's effects through
			// OnPlayCard. OnDisable undoes the subscription and hides the next-action display.
			Battle.CardManager.AddCardEventCallback(OnCardEvent);
			Enabled = true;
		}

		public void OnDisable()
		{
			Battle.CardManager.RemoveCardEventCallback(OnCardEvent);
			Enabled = false;
			PanelEnemy.ShowNextAction(false);
		}

		private async Task OnCardEvent(CardEvent cardEvent, Card card)
		{
			if (cardEvent == CardEvent.PlayCard)
			{
				await OnPlayCard(card);
			}
		}

		private void ShowNextAction()
		{
			nextAction = SwitchToNextAction();
			OnChanged?.Invoke();
		}

		/// <summary>
		/// On the first pass through the list, actions are used in order. After that, indices whose
		/// action has isLoop false are skipped by advancing turn. For example, with 3 actions where
		/// the first is non-looping, turn 3 maps to index 0, which is skipped, so turn becomes 4
		/// and index 1 is chosen.
		/// </summary>
		protected virtual EnemyAction SwitchToNextAction()
		{
			int actionIndex = turn % EnemyActions.Count;
			if (turn >= EnemyActions.Count)
			{
				while (!EnemyActions[actionIndex].isLoop)
				{
					turn++;
					actionIndex = turn % EnemyActions.Count;
				}
			}

			return EnemyActions[actionIndex];
		}

		public bool CanRemoveAfterSucceed()
		{
			return GetEnemyEffect<EnemyEffect_学不完>() == null;
		}

		public async Task AddProgress(int addNum)
		{
			if (addNum > 0)
			{
				Sound.Ins.PlaySound(SoundType.Attack);
			}
			else if (addNum < 0)
			{
				Sound.Ins.PlaySound(SoundType.Heal);
			}

			// The change is clamped into 0..ProgressMax, and effects receive the amount actually
			// applied. With progress 8 of 10, adding 5 sets 10 and reports 2, while the panel tip
			// still shows the requested 5.
			int newProgress = Math.Max(Math.Min(ProgressMax, CurProgress + addNum), 0);
			int changedNum = newProgress - CurProgress;
			CurProgress = newProgress;
			OnChanged?.Invoke();
			PanelEnemy.ShowAddProgressTip(addNum);
			// A snapshot is iterated, so adding or removing effects during a callback does not
			// disturb the loop. The win/lose check runs only after every effect has reacted.
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnProgressChanged(changedNum);
			}
			await Battle.CheckGameWinOrLose();
		}

		public bool Succeed()
		{
			// A zero maximum, as left by a failed evaluation, never counts as success.
			return CurProgress >= ProgressMax && ProgressMax > 0;
		}

		public async Task ApplyNextAction()
		{
			if (Succeed() || !Enabled)
			{
				return;
			}

			// A forced action is applied once and then cleared without advancing turn, so the
			// regular cycle resumes where it left off. Otherwise turn advances and the next
			// regular action is chosen and announced.
			if (NextAction == forceEnemyAction)
			{
				await ApplyAction();
				forceEnemyAction = null;
				return;
			}
			else
			{
				await ApplyAction();
				turn++;
				ShowNextAction();
			}
		}

		private async Task ApplyAction()
		{
			await PanelEnemy.StartApplyAction();
			await NextAction.Apply();
			// The enemy can become disabled while its action runs; in that case the panel's end
			// step is skipped.
			if (Enabled)
			{
				await PanelEnemy.EndApplyAction();
			}
		}

		public void ForceSetNextAction(EnemyAction forceAction)
		{
			forceEnemyAction = forceAction;
			OnChanged?.Invoke();
		}

		public async Task NotifyDefenseByTempDifficulty(EnemyEffect effect)
		{
			await NotifyEffectEvent(ListItemEventType.Defense, effect);
		}

		public async Task NotifyEffectChanged(EnemyEffect enemyEffect)
		{
			await NotifyEffectEvent(ListItemEventType.Changed, enemyEffect);
		}

		public async Task NotifyEffectApplying(EnemyEffect enemyEffect)
		{
			await NotifyEffectEvent(ListItemEventType.Apply, enemyEffect);
		}

		private async Task NotifyEffectEvent(ListItemEventType eventType, EnemyEffect enemyEffect)
		{
			if (OnEffectChanged != null)
			{
				await OnEffectChanged(eventType, enemyEffect);
			}
		}

		public T GetEnemyEffect<T>() where T : EnemyEffect
		{
			return EnemyEffects.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Stacks are merged into an existing effect of the same type, which is removed when the
		/// sum is exactly zero. Otherwise a new effect is created through a (Battle, Enemy)
		/// constructor and added only if its count is non-zero. For example, an existing 3 plus -3
		/// removes the effect, and a new effect with 0 is discarded.
		/// </summary>
		public async Task AddCountableEnemyEffect<T>(int countNum) where T : EnemyEffectCountable
		{
			var enemyEffect = GetEnemyEffect<T>();
			if (enemyEffect != null)
			{
				enemyEffect.CountNum += countNum;
				await NotifyEffectEvent(ListItemEventType.Changed, enemyEffect);
				if (enemyEffect.CountNum == 0)
				{
					await RemoveEnemyEffect(enemyEffect);
				}
			}
			else
			{
				enemyEffect = Activator.CreateInstance(typeof(T), Battle, this) as T;
				enemyEffect.CountNum += countNum;
				if (enemyEffect.CountNum != 0)
				{
					await AddEnemyEffect(enemyEffect);
				}
			}
		}

		public async Task AddEnemyEffect(EnemyEffect effect)
		{
			EnemyEffects.Add(effect);
			await NotifyEffectEvent(ListItemEventType.Add, effect);
		}

		public async Task RemoveEnemyEffect(EnemyEffect effect)
		{
			EnemyEffects.Remove(effect);
			await NotifyEffectEvent(ListItemEventType.Remove, effect);
		}

		public async Task OnPlayCard(Card card)
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnPlayCard(card);
			}
		}

		/// <summary>
		/// Creates the definition's configured effects by type name and adds them in config order,
		/// each add raising an Add event.
		/// </summary>
		public async Task OnBattleStart()
		{
			foreach (var (effectBaseType, paramData) in EnemyDef.EnemyEffectConfigs)
			{
				await AddEnemyEffect(EnemyEffect.Create(effectBaseType, paramData, Battle, this));
			}
		}

		public async Task OnBattleEnd()
		{
			OnDisable();
		}

		public async Task OnPlayerTurnPreStart()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnPlayerTurnPreStart();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnPlayerTurnStart()
		{
			// The next-action display is revealed before effects run, and effect views are
			// refreshed after them. The other turn hooks follow the same pattern without the
			// reveal.
			PanelEnemy.ShowNextAction(true);
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnPlayerTurnStart();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnPlayerTurnEnd()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnPlayerTurnEnd();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnEnemyTurnStart()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnEnemyTurnStart();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnEnemyTurnEnd()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnEnemyTurnEnd();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnEnemySucceed()
		{
			await PanelEnemy.ShowSucceed();
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnEnemySucceed();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnAllEnemiesTurnStart()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnAllEnemiesTurnStart();
			}
			PanelEnemy.UpdateEffectViews();
		}

		public async Task OnAllEnemiesTurnEnd()
		{
			foreach (var effect in EnemyEffects.ToList())
			{
				await effect.OnAllEnemiesTurnEnd();
			}
			PanelEnemy.UpdateEffectViews();
		}
	}
}
