/*
 * Computes the numbers cards actually produce after player effects, enemy effects and technics,
 * and formats them as coloured text for display. Progress starts from the card's base value, adds
 * the stacks of Effect_悟性 and any progress from IAffectProgress card functions, then applies
 * multipliers and an enemy cap. Temporary patience and patience loss are handled the same way with
 * their own modifiers. Each method only reads state; nothing is changed here.
 */
#region

using System;
using System.Linq;
using UnityEngine;

#endregion

namespace IL {
	public class BattleNumberChecker {
		private Battle battle;

		public BattleNumberChecker(Battle battle) {
			this.battle = battle;
		}

		public int CheckAddProgress(Card card, int originalProgress) {
			// An enemy with EnemyEffect_无心学习 takes no progress at all, before any other modifier
			// is looked at.
			if (card.TargetEnemy?.GetEnemyEffect<EnemyEffect_无心学习>() != null) {
				return 0;
			}

			BattleEffectManager effectManager = this.battle.EffectManager;
			float progress = originalProgress;
			// 悟性
			int perception = effectManager.GetEffect<Effect_悟性>()?.CountNum ?? 0;
			// Each stack of Effect_悟性 adds one progress, or the function's times value per stack
			// when the card has CardFn_DoubleProgressByPerception.
			progress += perception * (card.GetFunction<CardFn_DoubleProgressByPerception>()?.times ?? 1);

			// 累计加进度
			foreach (IAffectProgress affector in card.Functions.OfType<IAffectProgress>()) {
				progress += affector.GetAffectedProgress();
			}

			// Negative totals are clamped to zero before the multipliers, so the multipliers can
			// never turn a loss into a bigger loss.
			progress = Math.Max(0f, progress);

			// 厌恶学习
			progress *= effectManager.GetEffect<Effect_厌恶学习>() != null ? 0.75f : 1f;
			// 快速学习
			progress *= effectManager.GetEffect<Effect_快速学习>() != null ? 1.5f : 1f;

			// 技艺 - 突然爆发(有效)
			progress *= (battle.TechnicsManager.GetTechnics<Technics_突然爆发>()?.isValid ?? false) ? 2 : 1;

			// 半生不熟
			progress *= card.TargetEnemy?.GetEnemyEffect<EnemyEffect_半生不熟>()?.GetAdditionPercent() ?? 1f;
			// 忘得快
			progress *= card.TargetEnemy?.GetEnemyEffect<EnemyEffect_忘得快>()?.GetAdditionPercent() ?? 1f;
			// The float is truncated. For example, a base of 4 plus 2 stacks of Effect_悟性 is 6;
			// ×0.75 is 4.5; ×1.5 is 6.75; the result is 6.
			int result = (int)progress;

			// 见好就收
			EnemyEffect_见好就收 effect = card.TargetEnemy?.GetEnemyEffect<EnemyEffect_见好就收>();
			if (effect != null) {
				// Caps the result at what EnemyEffect_见好就收 still allows.
				result = Math.Min(result, effect.CanAddProgressMax());
			}


			return result;
		}

		public string CheckAddProgressAndConvertToString(Card card, int originalProgress, bool needSign = true) {
			int progress = this.CheckAddProgress(card, originalProgress);
			return this.ConvertToColorString(originalProgress, progress, needSign);
		}

		public int CheckAddTempPatience(Card card, int amount) {
			BattleEffectManager effectManager = this.battle.EffectManager;
			var effect_细心 = effectManager.GetEffect<Effect_细心>();
			// Stacks of Effect_细心 are added before the multiplier: 5 + 2 = 7, ×0.75 with
			// Effect_异常烦躁 is 5.25, which truncates to 5.
			float tempPatience = amount + (effect_细心?.CountNum ?? 0);
			tempPatience *= effectManager.GetEffect<Effect_异常烦躁>() != null ? 0.75f : 1f;
			return (int)tempPatience;
		}

		public string CheckAddTempPatienceAndConvertToString(Card card, int amount, bool needSign = true) {
			int tempPatience = this.CheckAddTempPatience(card, amount);
			return this.ConvertToColorString(amount, tempPatience, needSign);
		}


		public string ConvertToColorString(int oldNum, int newNum, bool needSign = true) {
			string str = needSign ? Utils.Signed(newNum) : newNum.ToString();
			if (oldNum != newNum) {
				// Since the values differ, this branch means strictly higher: green when the value
				// went up, and the other colour when it went down.
				if (newNum >= oldNum) {
					return Utils.ColorText(str, "#3CFF00");
				}
				return Utils.ColorText(str, "#FF0066");
			}

			return str;
		}

		public int CheckMinusPatience(Enemy enemy, int amount) {
			// The multiplication is done first and the stacks of EnemyEffect_缺乏耐心 are added
			// afterwards: 4 × 1.5 (Effect_心烦意乱) = 6, plus 2 stacks gives 8.
			float patienceLoss = amount
			          * (enemy.GetEnemyEffect<EnemyEffect_越学越烦>()?.GetAddition() ?? 1f)
			          * (battle.EffectManager.GetEffect<Effect_心烦意乱>() != null ? 1.5f : 1f)
			          * (battle.EffectManager.GetEffect<Effect_不厌其烦>() != null ? 0.75f : 1f)
			          + (enemy.GetEnemyEffect<EnemyEffect_缺乏耐心>()?.CountNum ?? 0);
			return (int)patienceLoss;
		}

		public string CheckMinusPatienceAndConvertToString(Enemy enemy, int amount) {
			int patienceLoss = this.CheckMinusPatience(enemy, amount);
			string lossText = patienceLoss.ToString();
			if (patienceLoss != amount) {
				// For a loss the colours are reversed: a smaller loss than the base shows green
				// and a larger one shows red.
				if (patienceLoss <= amount) {
					return Utils.GreenText(lossText);
				}

				return Utils.RedText(lossText);
			}

			return lossText;
		}
	}
}
