/*
 * Runs one battle as a state machine: the constructor builds the challenge and the per-battle
 * managers, Init prepares them, and Start enters BattleStart. Each state handler notifies the
 * registered battle callbacks and then calls SwitchStatus for the next state. The cycle goes
 * player pre-start, start, post-start and play, and after OnEndPlayerTurn it goes player end,
 * post-end and the three enemy states back to player pre-start. The flow rests in PlayerPlay while
 * cards are played through TryPlayCard. CheckGameWinOrLose leads through BattleWin or BattleLose
 * into BattleEnd, and it leaves the turn flow by throwing TaskCanceledException, which
 * SwitchStatus and TryPlayCard catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class Battle
    {
        public BattleCardManager CardManager;
        public Challenge CurChallenge;
        public GameData GameData;
        public BattleEffectManager EffectManager;
        public BattleNumberManager NumberManager;
        public BattleNumberChecker NumberChecker;
        public BattleRecordManager RecordManager;
        /// <summary>
        /// The constructor does not assign this. CheckGameWinOrLose and the card manager's
        /// reshuffle call into it, so it has to be set before either of them runs.
        /// </summary>
        public Panel_Battle PanelBattle;
        public TechnicsManager TechnicsManager;

        /// <summary>
        /// Set by the first TempReducePatienceMax call, together with OldPatienceMax; both are read
        /// at BattleEnd to restore the maximum.
        /// </summary>
        bool IsReducePatienceMax;
        int OldPatienceMax;

        public ChallengeDef CurChallengeDef;

        /// <summary>
        /// SwitchStatus updates this synchronously, before the new state's handler awaits anything.
        /// </summary>
        public BattleStatus CurStatus => curStatus;

        /// <summary>
        /// The challenge is created before the managers. BattleCardManager registers its
        /// battle-event callback from its own constructor, and that works because the OnBattleEvent
        /// list is created by a field initializer before this body runs.
        /// </summary>
        public Battle(ChallengeDef challengeDef)
        {
            this.GameData = GameManager.Ins.GameData;

            CurChallenge = new Challenge(this, challengeDef);
            CurChallengeDef = challengeDef;

            CardManager = new BattleCardManager(this);
            EffectManager = new BattleEffectManager(this);
            NumberManager = new BattleNumberManager(this);
            NumberChecker = new BattleNumberChecker(this);
            RecordManager = new BattleRecordManager(this);
            TechnicsManager = GameData.TechnicsManager;
        }

        /// <summary>
        /// Initialises the record manager, then the challenge, then the effect manager. The card
        /// manager already set itself up in its constructor.
        /// </summary>
        public void Init()
        {
            RecordManager.Init();
            CurChallenge.Init();
            EffectManager.Init();
        }

        public void AddBattleEventCallback(Func<BattleStatus, Task> battleEvent)
        {
            OnBattleEvent.Add(battleEvent);
        }

        public void RemoveBattleEventCallback(Func<BattleStatus, Task> battleEvent)
        {
            OnBattleEvent.Remove(battleEvent);
        }

        public void Start()
        {
            SwitchStatus(BattleStatus.BattleStart);
        }

        public void End()
        {
            SwitchStatus(BattleStatus.BattleEnd);
        }

        /// <summary>
        /// Only the first call saves the old maximum, so after several calls BattleEnd restores the
        /// value from before the first one. amount is added as given.
        /// </summary>
        public void TempReducePatienceMax(int amount)
        {
            if (!IsReducePatienceMax)
            {
                IsReducePatienceMax = true;
                OldPatienceMax = GameData.PatienceMax;
            }

            GameData.AddPatienceMax(amount);
        }

        /// <summary>
        /// Returns true when the card was played or the battle ended during the play. Returns
        /// false, after showing the refusal tip, when the play was refused.
        /// </summary>
        public async Task<bool> TryPlayCard(Card card, bool isHandCard)
        {
            try
            {
                return await PlayCardOrExit(card, isHandCard);
            }
            catch (TaskCanceledException)
            {
                // A loss during the play unwinds to here, as SwitchStatus does for the turn flow.
                return true;
            }
        }

        async Task<bool> PlayCardOrExit(Card card, bool isHandCard)
        {
            string tipStr = "";
            bool success = false;
            if (isHandCard)
            {
                (success, tipStr) = await CardManager.TryPlayHandCard(card);
            }
            else
            {
                (success, tipStr) = await CardManager.TryPlayOtherCard(card);
            }

            // Only a successful play can change the outcome, so win and loss are checked here and
            // not after a refusal.
            if (success)
            {
                await CheckGameWinOrLose();
                return true;
            }
            else
            {
                Tip.Create(tipStr);
                return false;
            }
        }

        /// <summary>
        /// Set once a result has been shown, so that later checks from the enemy loops or from
        /// further plays return at once.
        /// </summary>
        bool IsGameEnd;
        /// <summary>
        /// Win is checked before loss, so a play that both completes the challenge and meets the
        /// loss condition counts as a win.
        /// </summary>
        public async Task CheckGameWinOrLose()
        {
            if (IsGameEnd)
            {
                return;
            }

            if (CurChallenge.Succeed())
            {
                // A win found in the turn flow unwinds it as a loss does. A card that wins while the
                // player plays still finishes its own steps.
                bool stopTurnFlow = curStatus != BattleStatus.PlayerPlay;
                SwitchStatus(BattleStatus.BattleWin);
                PanelBattle.ShowBattleResult(BattleResult.Win);
                IsGameEnd = true;
                if (stopTurnFlow)
                {
                    StopAndExit();
                }
                return;
            }

            if (await GameData.CheckGameLose())
            {
                SwitchStatus(BattleStatus.BattleLose);
                PanelBattle.ShowBattleResult(BattleResult.Lose);
                IsGameEnd = true;
                StopAndExit();
                return;
            }
        }

        /// <summary>
        /// Unwinds by exception to the nearest catch of TaskCanceledException, in SwitchStatus or
        /// TryPlayCard, so nothing after the caller's current await runs.
        /// </summary>
        public void StopAndExit()
        {
            throw new TaskCanceledException();
        }

        /// <summary>
        /// PlayerPlay sets no next state, so the turn cycle waits here until this is called.
        /// </summary>
        public void OnEndPlayerTurn()
        {
            SwitchStatus(BattleStatus.PlayerEnd);
        }

        BattleStatus curStatus = BattleStatus.PlayerStart;
        /// <summary>
        /// Because this is async void, the caller does not wait for the state to finish. Each
        /// handler ends by calling this for the next state, which keeps the chain going. The catch
        /// ends the chain when StopAndExit throws; other exceptions are not handled here.
        /// </summary>
        async void SwitchStatus(BattleStatus nextStatus)
        {
            try
            {
                curStatus = nextStatus;
                
                if (curStatus == BattleStatus.BattleStart)
                {
                    await OnStatus_BattleStart();
                }
                else if (curStatus == BattleStatus.BattleWin)
                {
                    await OnStatus_BattleWin();
                }
                else if (curStatus == BattleStatus.BattleLose)
                {
                    await OnStatus_BattleLose();
                }
                else if (curStatus == BattleStatus.BattleEnd)
                {
                    await OnStatus_BattleEnd();
                }
                else if (curStatus == BattleStatus.PlayerPreStart)
                {
                    await OnStatus_PlayerPreStart();
                }
                else if (curStatus == BattleStatus.PlayerStart)
                {
                    await OnStatus_PlayerStart();
                }
                else if (curStatus == BattleStatus.PlayerPostStart)
                {
                    await OnStatus_PlayerPostStart();
                }
                else if (curStatus == BattleStatus.PlayerPlay)
                {
                    await OnStatus_PlayerPlay();
                }
                else if (curStatus == BattleStatus.PlayerEnd)
                {
                    await OnStatus_PlayerEnd();
                }
                else if (curStatus == BattleStatus.PlayerPostEnd)
                {
                    await OnStatus_PlayerPostEnd();
                }
                else if (curStatus == BattleStatus.EnemyStart)
                {
                    await OnStatus_EnemyStart();
                }
                else if (curStatus == BattleStatus.EnemyPlay)
                {
                    await OnStatus_EnemyPlay();
                }
                else if (curStatus == BattleStatus.EnemyEnd)
                {
                    await OnStatus_EnemyEnd();
                }
            }
            catch (TaskCanceledException)
            {
                Debug.Log("Battle Exit!");
            }
        }

        List<Func<BattleStatus, Task>> OnBattleEvent = new List<Func<BattleStatus, Task>>();
        /// <summary>
        /// Starts every callback on a snapshot of the list and awaits them together, so callbacks
        /// may add or remove callbacks while they run. Battle callbacks run concurrently, unlike
        /// card events, which run one after another.
        /// </summary>
        async Task NotifyBattleEvent(BattleStatus status)
        {
            await Task.WhenAll(OnBattleEvent.ToList().Select(f => f.Invoke(status)));
        }

        async Task OnStatus_BattleStart()
        {
            await NotifyBattleEvent(BattleStatus.BattleStart);
            await TechnicsManager.OnBattleStart(this);
            // Technics hooks run after the notification, and then the first player turn begins at
            // PlayerPreStart.
            SwitchStatus(BattleStatus.PlayerPreStart);
        }

        async Task OnStatus_BattleWin()
        {
            await NotifyBattleEvent(BattleStatus.BattleWin);
            SwitchStatus(BattleStatus.BattleEnd);
        }

        async Task OnStatus_BattleLose()
        {
            await NotifyBattleEvent(BattleStatus.BattleLose);
            SwitchStatus(BattleStatus.BattleEnd);
        }

        async Task OnStatus_BattleEnd()
        {
            // Restores the maximum from before the first TempReducePatienceMax call. For example,
            // a maximum of 100 lowered by -10 and then -5 to 85 goes back to 100.
            if (IsReducePatienceMax)
            {
                GameData.HackSetPatienceMax(OldPatienceMax);
            }
            await NotifyBattleEvent(BattleStatus.BattleEnd);
        }

        async Task OnStatus_PlayerPreStart()
        {
            await NotifyBattleEvent(BattleStatus.PlayerPreStart);
            SwitchStatus(BattleStatus.PlayerStart);
        }

        async Task OnStatus_PlayerStart()
        {
            // Adds to the current energy instead of setting it, so energy kept through PlayerEnd
            // carries over: 2 kept plus an EnergyLimit of 3 gives 5. This runs before the
            // notification, whose card-manager callback draws the hand.
            CardManager.CurEnergy += GameData.EnergyLimit;

            await NotifyBattleEvent(BattleStatus.PlayerStart);
            SwitchStatus(BattleStatus.PlayerPostStart);
        }

        async Task OnStatus_PlayerPostStart()
        {
            await NotifyBattleEvent(BattleStatus.PlayerPostStart);
            SwitchStatus(BattleStatus.PlayerPlay);
        }

        async Task OnStatus_PlayerPlay()
        {
            await NotifyBattleEvent(BattleStatus.PlayerPlay);
            // Catches a result caused by start-of-turn callbacks. A win found here does not throw,
            // since the status is already PlayerPlay.
            await CheckGameWinOrLose();
        }

        async Task OnStatus_PlayerEnd()
        {
            // Energy is zeroed unless Technics_保留体力 is held. This happens before the notification
            // whose card-manager callback folds the hand.
            bool clearEnergy = !TechnicsManager.HasTechnics<Technics_保留体力>();
            if (clearEnergy)
            {
                CardManager.CurEnergy = 0;
            }
            await NotifyBattleEvent(BattleStatus.PlayerEnd);
            SwitchStatus(BattleStatus.PlayerPostEnd);
        }

        async Task OnStatus_PlayerPostEnd()
        {
            await NotifyBattleEvent(BattleStatus.PlayerPostEnd);
            SwitchStatus(BattleStatus.EnemyStart);
        }

        async Task OnStatus_EnemyStart()
        {
            await NotifyBattleEvent(BattleStatus.EnemyStart);

            // Enemies are iterated over a snapshot, so the list may change during their hooks. The
            // check before each enemy throws out of the loop once the battle is decided.
            foreach (var enemy in CurChallenge.Enemies.ToList())
            {
                await CheckGameWinOrLose();
                await enemy.OnAllEnemiesTurnStart();
            }
            SwitchStatus(BattleStatus.EnemyPlay);
        }

        async Task OnStatus_EnemyPlay()
        {
            // A check follows each enemy's turn start, action and turn end. Since the status is
            // not PlayerPlay here, a win or a loss throws and skips the remaining steps and
            // enemies.
            await CheckGameWinOrLose();
            foreach (var enemy in CurChallenge.Enemies.ToList())
            {
                await enemy.OnEnemyTurnStart();
                await CheckGameWinOrLose();
                await enemy.ApplyNextAction();
                await CheckGameWinOrLose();
                await enemy.OnEnemyTurnEnd();
                await CheckGameWinOrLose();
            }
            await CheckGameWinOrLose();
            SwitchStatus(BattleStatus.EnemyEnd);
        }

        async Task OnStatus_EnemyEnd()
        {
            await NotifyBattleEvent(BattleStatus.EnemyEnd);

            foreach (var enemy in CurChallenge.Enemies.ToList())
            {
                await CheckGameWinOrLose();
                await enemy.OnAllEnemiesTurnEnd();
            }
            // Loops back to the next player turn.
            SwitchStatus(BattleStatus.PlayerPreStart);
        }
    }
}
