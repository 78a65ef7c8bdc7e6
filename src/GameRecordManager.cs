/*
 * Collects statistics for the whole run from battle, card, effect and study-progress events.
 * OnBeginBattle subscribes to the battle's event sources and OnEndBattle unsubscribes, so the two
 * must be called in pairs. The per-turn counters reset at PlayerStart and are merged into the
 * maxima at PlayerPostEnd. GameData stores this object with JsonMapper and reloads it, so the
 * totals carry across saves.
 */
using System;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace IL
{
    public class GameRecordManager
    {
        /// <summary>
        /// None of these maxima is ever reset, so each holds the highest value seen over the whole
        /// run, not just one battle.
        /// </summary>
        public int HighestInterestInOneBattle;
        public int HighestPerceptionInOneBattle;
        public int HighestTempPatienceInOneBattle;
        public int RewardMoneyTotal;
        public int CompleteChallengeCount;
        public int UpgradeCardCount;
        public int RemoveCardCount;
        public int TotalStudyProgress;
        public bool BeatBossInFirstTurn;
        public bool BeatLastBossInFirstTurn;
        public int HighestPlayCardCountInOneTurn;
        public int HighestThrowCardCountInOneTurn;
        public bool BeatBossInFullPatience;
        /// <summary>
        /// Never changed here; GameManager.RestartBattle carries it across the reload of the save.
        /// </summary>
        public int WatchAdCount;
        public int HighestStudyProgressInOneTurn;
        public int BuyCardCount;

        /// <summary>
        /// playerTurnCount restarts with each battle, and the three per-turn counts restart at each
        /// PlayerStart.
        /// </summary>
        int playerTurnCount;
        int playCardCountInOneTurn;
        int throwCardCountInOneTurn;
        int studyProgressInOneTurn;
        Battle battle;

        public void OnBeginBattle(Battle battle)
        {
            this.battle = battle;
            battle.AddBattleEventCallback(OnBattleEvent);
            battle.EffectManager.AddEffectEventCallback(OnEffectChanged);
            battle.CardManager.AddCardEventCallback(OnCardEvent);
            battle.NumberManager.OnStudyProgress += OnStudyProgress;

            // Only the turn count is reset here; the per-turn counts wait for the first
            // PlayerStart.
            playerTurnCount = 0;
        }

        private void OnStudyProgress(int addProgress)
        {
            TotalStudyProgress += addProgress;
            studyProgressInOneTurn += addProgress;
        }

        /// <summary>
        /// Counts a played card at its start event and counts each thrown card; the returned task
        /// completes without awaiting anything.
        /// </summary>
        public async Task OnCardEvent(CardEvent cardEvent, Card card)
        {
            if (cardEvent == CardEvent.PlayCardStart)
            {
                playCardCountInOneTurn++;
            }
            else if (cardEvent == CardEvent.ThrowCard)
            {
                throwCardCountInOneTurn++;
            }
        }

        /// <summary>
        /// Has to undo each subscription made in OnBeginBattle, or an ended battle would keep
        /// adding to this record.
        /// </summary>
        public void OnEndBattle(Battle battle)
        {
            battle.EffectManager.RemoveEffectEventCallback(OnEffectChanged);
            battle.RemoveBattleEventCallback(OnBattleEvent);
            battle.CardManager.RemoveCardEventCallback(OnCardEvent);
            battle.NumberManager.OnStudyProgress -= OnStudyProgress;
        }

        private async Task OnBattleEvent(BattleStatus battleStatus)
        {
            if (battleStatus == BattleStatus.PlayerStart)
            {
                playerTurnCount++;
                playCardCountInOneTurn = 0;
                throwCardCountInOneTurn = 0;
                studyProgressInOneTurn = 0;
            }
            else if (battleStatus == BattleStatus.PlayerPostEnd)
            {
                // For example, playing 4 cards in one turn and 6 in the next leaves
                // HighestPlayCardCountInOneTurn at 6.
                HighestPlayCardCountInOneTurn =
                    Math.Max(HighestPlayCardCountInOneTurn, playCardCountInOneTurn);
                HighestThrowCardCountInOneTurn =
                    Math.Max(HighestThrowCardCountInOneTurn, throwCardCountInOneTurn);
                HighestStudyProgressInOneTurn =
                    Math.Max(HighestStudyProgressInOneTurn, studyProgressInOneTurn);
            }
            else if (battleStatus == BattleStatus.BattleWin)
            {
                CompleteChallengeCount++;
                // Each flag only ever changes from false to true. For example, winning a boss
                // battle with playerTurnCount at 1 sets BeatBossInFirstTurn for the rest of the
                // run.
                if (!BeatBossInFirstTurn)
                {
                    BeatBossInFirstTurn = battle.GameData.IsBossLayer() && playerTurnCount == 1;
                }

                if (!BeatLastBossInFirstTurn)
                {
                    BeatLastBossInFirstTurn = battle.GameData.IsEndLayer() && playerTurnCount == 1;
                }

                if (!BeatBossInFullPatience)
                {
                    BeatBossInFullPatience = battle.GameData.IsBossLayer() && battle.GameData.Patience == battle.GameData.PatienceMax;
                }
            }
        }


        /// <summary>
        /// Any event of any ListItemEventType for these three effects compares the effect's current
        /// CountNum with the stored maximum.
        /// </summary>
        private async Task OnEffectChanged(ListItemEventType eventType, Effect effect)
        {
            if (effect is Effect_临时耐心 effect_临时耐心)
            {
                TestTempPatience(effect_临时耐心.CountNum);
            }
            else if (effect is Effect_兴趣 effect_兴趣)
            {
                TestInterest(effect_兴趣.CountNum);
            }
            else if (effect is Effect_悟性 effect_悟性)
            {
                TestPerception(effect_悟性.CountNum);
            }
        }

        public void TestTempPatience(int tempPatience)
        {
            HighestTempPatienceInOneBattle = Math.Max(tempPatience, HighestTempPatienceInOneBattle);
        }

        public void TestInterest(int interest)
        {
            HighestInterestInOneBattle = Math.Max(interest, HighestInterestInOneBattle);
        }

        public void TestPerception(int perception)
        {
            HighestPerceptionInOneBattle = Math.Max(perception, HighestPerceptionInOneBattle);
        }
    }
}
