/*
 * Applies changes to the battle's numbers: stat gains are stored as countable effects, enemy
 * progress is soaked by temporary difficulty first, and patience loss is soaked by temporary
 * patience first. Direct patience changes go through effects and technics, update the game data
 * and the panel, notify technics then effects, and end with a win or lose check. Positive study
 * progress is announced through OnStudyProgress.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL {
	public class BattleNumberManager {
		private Battle battle;
		private BattleEffectManager effectManager;

		/// <summary>
		/// Static, so these hold the amount most recently absorbed across all instances. Each is
		/// written before its defense notice so listeners can read it.
		/// </summary>
		public static int DefenseByTempPatience = 0;
		public static int DefenseByTempDifficulty = 0;

		public event Action<int> OnStudyProgress;

		/// <summary>
		/// Temporary patience is stored as the count of Effect_临时耐心; it is 0 when that effect is
		/// absent.
		/// </summary>
		public int TempPatience => effectManager.GetEffect<Effect_临时耐心>()?.CountNum ?? 0;

		public BattleNumberManager(Battle battle) {
			this.battle = battle;
			this.effectManager = battle.EffectManager;
		}

		public async Task AddPerception(int addNum) {
			await effectManager.AddCountableEffect<Effect_悟性>(addNum);
		}

		public async Task AddInterest(int addNum) {
			await effectManager.AddCountableEffect<Effect_兴趣>(addNum);
		}

		public async Task AddTempPatience(int addNum) {
			// Technics may change the amount before it is stored.
			addNum = await this.battle.TechnicsManager.OnAddTempPatience(addNum);
			await effectManager.AddCountableEffect<Effect_临时耐心>(addNum);
		}

		public async Task AddCarefulness(int addNum) {
			await effectManager.AddCountableEffect<Effect_细心>(addNum);
		}

		public async Task AddProgress(Enemy enemy, int addNum) {
			if (addNum == 0) return;

			if (addNum > 0) {
				var effect = enemy.GetEnemyEffect<EnemyEffect_临时困难>();
				if (effect != null) {
					// Temporary difficulty absorbs positive progress first. With 5 stacks and 3
					// progress, 3 is absorbed, 2 stacks stay and no progress is made. With 3
					// stacks and 5 progress, all 3 are absorbed, the effect is removed and 2
					// progress goes through.
					int remain = effect.CountNum - addNum;
					int countNumAfter = Math.Max(remain, 0);
					DefenseByTempDifficulty = effect.CountNum - countNumAfter;
					
					effect.CountNum = countNumAfter;
					
					// 显示防御
					await enemy.NotifyDefenseByTempDifficulty(effect);
					
					

					if (remain <= 0) {
						// When remain is exactly 0, the effect is removed and progress of 0 is
						// still added and announced.
						await Task.WhenAll(
							enemy.RemoveEnemyEffect(effect),
							enemy.AddProgress(-remain)
						);
						OnStudyProgress?.Invoke(-remain);
					}
					else {
						effect.CountNum = remain;
					}
				}
				else {
					await enemy.AddProgress(addNum);
					OnStudyProgress?.Invoke(addNum);
				}
			}
			else {
				// Negative progress skips the buffer and never fires OnStudyProgress.
				await enemy.AddProgress(addNum);
			}
		}

		public async Task AddPatienceThroughTempPatience(int addNum, object from) {
			if (addNum == 0) return;
			if (addNum > 0) {
				await this.AddDirectPatience(addNum, from);
			}
			else {
				var effect = effectManager.GetEffect<Effect_临时耐心>();
				if (effect != null) {
					// Temporary patience absorbs losses first. With 4 stacks and -6, 4 is
					// absorbed, the effect is removed and -2 goes on. With 4 stacks and -3, 1
					// stack stays and nothing goes on.
					int remain = effect.CountNum + addNum;
					int countNumAfter = Math.Max(remain, 0);
					DefenseByTempPatience = effect.CountNum - countNumAfter;
					
					effect.CountNum = countNumAfter;
					
					// 显示防御
					await effectManager.NotifyDefenseByTempPatience(effect);

					if (remain <= 0) {
						await effectManager.RemoveEffect(effect);
						// When remain is 0, this call returns at once, so no win or lose check
						// runs on that path.
						await this.AddDirectPatience(remain, from);
					}
					else {
						effect.CountNum = remain;
					}
				}
				else {
					await this.AddDirectPatience(addNum, from);
				}
			}
		}

		public async Task AddDirectPatience(int addNum, object from) {
			if (addNum == 0) return;
			if (addNum < 0) {
				int downNum = -addNum;

				// 维持 - 应用
				downNum = await this.battle.EffectManager.OnPatienceDown(downNum);

				if (downNum > 0) {
					int finalDownNum = await this.battle.TechnicsManager.OnPatienceDown(downNum);
					addNum = -finalDownNum;

					// A loss reduced to zero leaves patience alone but still reaches the win or
					// lose check below.
					if (addNum != 0) {
						this.battle.GameData.AddPatience(addNum);

						this.battle.PanelBattle.ShowAddPatienceTip(addNum);


						await this.battle.TechnicsManager.OnPatienceChanged(addNum);
						await this.battle.EffectManager.OnPatienceChanged(addNum, from);
					}
				}
			}
			else {
				this.battle.GameData.AddPatience(addNum);

				this.battle.PanelBattle.ShowAddPatienceTip(addNum);


				await this.battle.TechnicsManager.OnPatienceChanged(addNum);
				await this.battle.EffectManager.OnPatienceChanged(addNum, from);
			}

			// Reached for every non-zero input, whether patience changed or not.
			await this.battle.CheckGameWinOrLose();
		}
	}
}
