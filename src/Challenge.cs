/*
 * Turns a challenge definition into live enemies for one battle and relays battle phases to them.
 * The constructor builds each enemy, using a class named IL.Enemy_<name> if one exists and the
 * plain Enemy type otherwise, and subscribes to its OnChanged. Init is then called to initialise
 * and enable those enemies and to register the battle-event callback. When an enemy changes and
 * reports success, it is disabled, may be removed, and the battle is asked to check for a win or
 * loss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class ChallengeDef
    {
        public int Level;
        public bool IsBoss;

        public List<string> EnemyNames;
        /// <summary>
        /// Names are joined without a separator, so ["AB","C"] and ["A","BC"] yield the same id.
        /// </summary>
        public string ChallengeId => string.Join("", EnemyNames);
    }

    public class Challenge
    {
        public int Level;

        /// <summary>
        /// Reads through to the definition each time, whereas Level is copied once at construction.
        /// </summary>
        public bool IsBoss => def.IsBoss;
        public List<Enemy> Enemies;

        public Battle Battle;

        public event Action<Enemy> OnEnemyRemoved;

        public event Action<Enemy> OnEnemyAdd;

        private ChallengeDef def;

        /// <summary>
        /// When set, Succeed returns true regardless of the enemies' state.
        /// </summary>
        public bool WillSucceed = false;

        public Challenge(Battle battle, ChallengeDef def)
        {
            Battle = battle;
            this.def = def;
            Level = def.Level;
            Enemies = new List<Enemy>();
            foreach (var enemyName in def.EnemyNames)
            {
                // Activator needs the subclass to have a constructor taking (Battle, EnemyDef);
                // without one, creation throws.
                Type enemyType = Type.GetType($"IL.Enemy_{enemyName}");
                Enemy enemy = null;
                if (enemyType == null)
                {
                    // Both branches pass whatever GetEnemyDef returns, which is null for an
                    // unknown name.
                    enemy = new Enemy(battle, GameManager.Ins.EnemyDefLister.GetEnemyDef(enemyName));
                }
                else
                {
                    enemy = Activator.CreateInstance(enemyType, battle,
                            GameManager.Ins.EnemyDefLister.GetEnemyDef(enemyName)) as
                        Enemy;
                }

                Enemies.Add(enemy);

                // enemy is declared inside the loop body, so each handler captures and reports its
                // own instance.
                enemy.OnChanged += () => OnEnemyChanged(enemy);
            }
        }

        public void Exit()
        {
        }

        public void Init()
        {
            // Iterates a snapshot so that enemies added or removed during Init do not disturb the
            // enumeration.
            foreach (var enemy in Enemies.ToList())
            {
                enemy.Init();
                enemy.OnEnable();
            }

            Battle.AddBattleEventCallback(OnBattleEvent);
        }

        /// <summary>
        /// Calls each phase on enabled enemies one at a time, awaiting each before the next, over a
        /// snapshot of the list; any other status is ignored.
        /// </summary>
        private async Task OnBattleEvent(BattleStatus battleStatus)
        {
            if (battleStatus == BattleStatus.BattleStart)
            {
                foreach (var enemy in Enemies.ToList())
                {
                    if (enemy.Enabled)
                        await enemy.OnBattleStart();
                }
            }
            else if (battleStatus == BattleStatus.BattleEnd)
            {
                foreach (var enemy in Enemies.ToList())
                {
                    if (enemy.Enabled)
                        await enemy.OnBattleEnd();
                }
            }
            else if (battleStatus == BattleStatus.PlayerPreStart)
            {
                foreach (var enemy in Enemies.ToList())
                {
                    if (enemy.Enabled)
                        await enemy.OnPlayerTurnPreStart();
                }
            }
            else if (battleStatus == BattleStatus.PlayerPostStart)
            {
                foreach (var enemy in Enemies.ToList())
                {
                    if (enemy.Enabled)
                        await enemy.OnPlayerTurnStart();
                }
            }
            else if (battleStatus == BattleStatus.PlayerEnd)
            {
                foreach (var enemy in Enemies.ToList())
                {
                    if (enemy.Enabled)
                        await enemy.OnPlayerTurnEnd();
                }
            }
        }

        /// <summary>
        /// Disables the enemy and raises OnEnemyRemoved only if it was still listed, so repeat
        /// calls do nothing; OnEnemySucceed is not called here.
        /// </summary>
        public void ForceRemoveEnemy(Enemy enemy)
        {
            if (Enemies.Remove(enemy))
            {
                enemy.OnDisable();
                OnEnemyRemoved?.Invoke(enemy);
            }
        }

        /// <summary>
        /// Always builds the base Enemy type, then itself runs the Init and OnEnable steps that
        /// Init gives constructor-built enemies, and raises OnEnemyAdd.
        /// </summary>
        public Enemy AddEnemy(string enemyName)
        {
            Enemy enemy = new Enemy(Battle, GameManager.Ins.EnemyDefLister.GetEnemyDef(enemyName));
            Enemies.Add(enemy);
            enemy.OnChanged += () => OnEnemyChanged(enemy);
            enemy.Init();
            enemy.OnEnable();
            OnEnemyAdd?.Invoke(enemy);
            return enemy;
        }

        /// <summary>
        /// async void because it runs from the OnChanged event, so whoever raises OnChanged does
        /// not wait for it to finish.
        /// </summary>
        private async void OnEnemyChanged(Enemy enemy)
        {
            if (enemy.Succeed())
            {
                enemy.OnDisable();
                // An enemy that succeeds but cannot be removed stays in Enemies while disabled;
                // the win/lose check still runs.
                if (enemy.CanRemoveAfterSucceed())
                {
                    // The Remove guard stops OnEnemySucceed and OnEnemyRemoved from firing a
                    // second time if the enemy changes again.
                    if (Enemies.Remove(enemy))
                    {
                        await enemy.OnEnemySucceed();
                        OnEnemyRemoved?.Invoke(enemy);
                    }
                }

                try
                {
                    await Battle.CheckGameWinOrLose();
                }
                catch (TaskCanceledException)
                {
                    // A win or loss found here ends this handler only.
                }
            }
        }

        public bool Succeed()
        {
            // All is true for an empty list, so a challenge with no enemies left counts as
            // succeeded.
            return Enemies.All(e => e.Succeed()) || WillSucceed;
        }

        /// <summary>
        /// Returns the first enemy with the highest CurProgress, with ties going to the earlier
        /// enemy, or null if the list is empty.
        /// </summary>
        public Enemy FindEnemyOfMostProgress()
        {
            int progress = Int32.MinValue;
            Enemy enemy = null;
            foreach (var e in Enemies)
            {
                if (e.CurProgress > progress)
                {
                    progress = e.CurProgress;
                    enemy = e;
                }
            }

            return enemy;
        }

        public Enemy RandomEnemy()
        {
            // With no enemies, index 0 is out of range and this throws.
            return Enemies[UnityEngine.Random.Range(0, Enemies.Count)];
        }

        public Enemy GetEnemyByName(string enemyName)
        {
            // Returns the first enemy with that exact name, or null.
            return Enemies.FirstOrDefault(e => e.Name == enemyName);
        }
    }
}
