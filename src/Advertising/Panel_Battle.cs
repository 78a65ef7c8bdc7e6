/*
 * Drives the battle screen's head-up display and the flow around a fight. OnInit finds child
 * widgets, builds the card, enemy and effect sub-panels, and wires the end-turn and pile buttons.
 * Each frame, OnUpdate copies patience, energy and pile counts from the game data and card
 * manager. Battle and card events, registered while the panel is enabled, switch the end-turn
 * button and show turn banners. When a fight ends, ShowBattleResult runs the reward sequence:
 * money, card and technics dialogs, several with an optional ad for a bigger or extra reward, then
 * it ends the battle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using SelroVan;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
    /// <summary>
    /// Caches the battle from GameManager in OnInit; every later method reads that cached
    /// reference, so OnInit must run before the event hooks or the update loop.
    /// </summary>
    public class Panel_Battle : AViewWithUpdate
    {
        /// <summary>
        /// These sub-panels are created in OnInit and get a back-reference to this panel so they
        /// can call into it.
        /// </summary>
        public PanelBattle_ShowingCards ShowingCards;
        public Panel_EnemyList PanelEnemyList;
        public Panel_EffectList PanelEffectList;
        public RectTransform DrawCardPileIcon;
        public RectTransform FoldCardPileIcon;

        RectTransform EnemyList;
        Battle battle;
        Text patience;
        Text energy;
        Text drawCards;
        Text foldCards;
        Image patienceProgressBar;
        GameObject hasEnergy;
        GameObject noEnergy;
        GameObject yourTurnButton;
        GameObject enemyTurnButton;
        GameObject stopEverything;
        /// <summary>
        /// Set on BattleStart and cleared by the first PlayerStart, so the opening turn shows only
        /// the battle-start banner and not a second turn banner right after it.
        /// </summary>
        bool isFirstTurn;

        protected override void OnInit()
        {
            battle = GameManager.Instance.Battle;
            
            ShowingCards = CreateViewChild<PanelBattle_ShowingCards>("ShowingCards", battle);

            EnemyList = GetChildComponent<RectTransform>("Enemies");
            PanelEnemyList = CreateViewChild<Panel_EnemyList>("Enemies", battle.CurChallenge);
            PanelEffectList = CreateViewChild<Panel_EffectList>("PlayerEffects", (battle.EffectManager,battle.TechnicsManager));

            // ShowingCards is linked by assigning a field, while the enemy list is linked through
            // a setter.
            ShowingCards.PanelBattle = this;
            PanelEnemyList.SetPanelBattle(this);
            
            yourTurnButton = GetChildGameObject("EndTurn/YourTurn");
            enemyTurnButton = GetChildGameObject("EndTurn/EnemyTurn");
            // The button is switched off before the battle is told the turn ended, so a second
            // click during the transition cannot end the turn twice.
            yourTurnButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                SetEndTurnButtonInteractable(false);
                battle.OnEndPlayerTurn();
            });

            patience = GetChildComponent<Text>("Patience/Number");
            patienceProgressBar = GetChildComponent<Image>("Patience/ProgressBar/Number");
            energy = GetChildComponent<Text>("Energy/Number");

            hasEnergy = GetChildGameObject("Energy/Has");
            noEnergy = GetChildGameObject("Energy/No");

            drawCards = GetChildComponent<Text>("DrawCards/Text");
            foldCards = GetChildComponent<Text>("FoldCards/Text");

            DrawCardPileIcon = GetChildComponent<RectTransform>("DrawCards");
            FoldCardPileIcon = GetChildComponent<RectTransform>("FoldCards");

            // Both pile buttons capture this card manager when OnInit runs, and they show their
            // counts at the moment of the click.
            BattleCardManager cardManager = GameManager.Instance.Battle.CardManager;
            GetChildComponent<Button>("DrawCards").onClick.AddListener(() =>
            {
                Sound.Instance.PlaySound(SoundType.OpenDialog);
                // The subtitle is empty when the draw pile is kept in normal order. Otherwise it
                // warns that the listed order is not the draw order, because ShowDrawCards is
                // shown rather than DrawCards.
                Dialog_CardList.Create().SetTitle($"抽牌堆({cardManager.DrawCards.Count})")
                    .SetSmallTitle(battle.CardManager.DrawCardPileInNormalOrder ? "" : "备注: 这个卡牌顺序并不是抽牌顺序")
                    .SetCards(cardManager.ShowDrawCards);
            });

            GetChildComponent<Button>("FoldCards").onClick.AddListener(() =>
            {
                Sound.Instance.PlaySound(SoundType.OpenDialog);
                Dialog_CardList.Create().SetTitle($"弃牌堆({cardManager.FoldCards.Count})")
                    .SetCards(cardManager.FoldCards);
            });

            stopEverything = GetChildGameObject("StopEverything");
            // Starts hidden. OnCardEvent shows it while a card is being played.
            stopEverything.gameObject.SetActive(false);

            AdjustViews();
            // Called without awaiting, so OnInit returns at once and the resume check runs
            // alongside the panel.
            CheckContinueBattle();
        }

        /// <summary>
        /// Runs only when the saved game marks this battle as resumed. After a one-second pause it
        /// asks the player to accept a 10-point patience penalty or watch an ad instead.
        /// </summary>
        async void CheckContinueBattle()
        {
            if (battle.GameData.IsContinueBattle)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                // The dialog resolves to true for the confirm button (accept the penalty) and
                // false for the cancel button (watch the ad).
                if (await Dialog_Confirm2.Create().SetTitle("班主任批评").SetContent("这位同学，你的学习态度很有问题！上次学了一半就不见人影了。怎么？现在想通了，又想回来了。为了培养你坚持不懈的习惯，我决定给你一点惩罚：耐心-10")
                        .SetConfirmText("接受")
                        .SetCancelText("看广告免除惩罚")
                        .WaitForDone())
                {
                    // The penalty is applied, shown and saved before the win/lose check, because
                    // losing 10 patience can be what ends the game.
                    battle.GameData.AddPatience(-10);
                    battle.PanelBattle.ShowAddPatienceTip(-10);
                    GameManager.Instance.SaveGameData();
                    await battle.CheckGameWinOrLose();
                }
                else
                {
                    // Watching the ad skips the penalty completely; nothing is deducted or saved
                    // on this path.
                    await Ad.Instance.ShowAd();
                }
            }
        }

        async Task ShowStartBattleTip()
        {
            await ShowTurnTip(battle.GameData.IsBossLayer() ? "考试开始" : "学习开始");
        }

        async Task ShowYourTurnTip()
        {
            await ShowTurnTip("主动回合");
        }

        async Task ShowEnemyTip()
        {
            await ShowTurnTip("被动回合");
        }

        /// <summary>
        /// Plays the turn sound and shows the shared TurnTip banner with the given text. It grows
        /// the banner's width from half to full over 0.5 s, holds it 0.5 s and hides it, so an
        /// awaiting caller is held for about one second.
        /// </summary>
        async Task ShowTurnTip(string tip)
        {
            Sound.Instance.PlaySound(SoundType.StartTurn);
            RectTransform turnTip = GetChildComponent<RectTransform>("TurnTip");
            turnTip.GetComponentInChildren<Text>().text = tip;
            turnTip.gameObject.SetActive(true);
            // Only the x scale starts at 0.5, so the banner widens horizontally without growing
            // vertically.
            turnTip.localScale = new Vector3(0.5f, 1, 1);
            await turnTip.DOScale(Vector3.one, 0.5f).WaitForCompletion();
            await Task.Delay(System.TimeSpan.FromSeconds(0.5f));
            turnTip.gameObject.SetActive(false);
        }

        void AdjustViews()
        {
        }

        /// <summary>
        /// Refreshes every label each frame from GameManager's current data instead of reacting to
        /// change events.
        /// </summary>
        protected override void OnUpdate()
        {
            GameData gameData = GameManager.Instance.GameData;
            BattleCardManager cardManager = GameManager.Instance.Battle.CardManager;

            patience.text = $"{gameData.Patience}/{gameData.PatienceMax}";
            // The cast forces float division: patience 30 out of 100 gives a fill of 0.3, where
            // integer division would give 0.
            patienceProgressBar.fillAmount = gameData.Patience / (float) gameData.PatienceMax;
            energy.text = $"{cardManager.CurEnergy}/{gameData.EnergyLimit}";
            // Exactly one of the two energy indicators is active whenever the energy is zero or
            // positive.
            hasEnergy.SetActive(cardManager.CurEnergy > 0);
            noEnergy.SetActive(cardManager.CurEnergy == 0);

            drawCards.text = cardManager.DrawCards.Count.ToString();
            foldCards.text = cardManager.FoldCards.Count.ToString();
        }
        
        /// <summary>
        /// Places the floating tip 50 units above the Patience widget. The widget's world-space
        /// origin is divided by the canvas scale factor to turn it back into canvas units.
        /// </summary>
        public void ShowAddPatienceTip(int addNum)
        {
            Tip_AddPatience.Create(GetChildComponent<RectTransform>("Patience").localToWorldMatrix.MultiplyPoint(Vector3.zero) / GameManager.Instance.CanvasScaleFactor + new Vector3(0,50), addNum);
        }

        /// <summary>
        /// Registration is paired with removal in OnDisable, so a hidden panel stops reacting and
        /// re-enabling does not add duplicate callbacks.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            battle.CardManager.AddCardEventCallback(OnCardEvent);
            battle.AddBattleEventCallback(OnBattleEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            battle.CardManager.RemoveCardEventCallback(OnCardEvent);
            battle.RemoveBattleEventCallback(OnBattleEvent);
        }

        /// <summary>
        /// Maps battle phases to UI. The end-turn button is usable only during PlayerPlay, and it
        /// is disabled at BattleStart, PlayerStart and PlayerEnd. Banners are awaited, so the
        /// battle's event dispatch can wait for them.
        /// </summary>
        async Task OnBattleEvent(BattleStatus battleStatus)
        {
            if(battleStatus == BattleStatus.BattleStart)
            {
                isFirstTurn = true;
                SetEndTurnButtonInteractable(false);
                await ShowStartBattleTip();
            }
            else if(battleStatus == BattleStatus.PlayerStart)
            {
                SetEndTurnButtonInteractable(false);
                // The first PlayerStart after BattleStart only clears the flag. Later player turns
                // show the your-turn banner.
                if (isFirstTurn)
                {
                    isFirstTurn = false;
                }
                else
                {
                    await ShowYourTurnTip();
                }
            }
            else if(battleStatus == BattleStatus.PlayerPlay)
            {
                SetEndTurnButtonInteractable(true);
            }
            else if(battleStatus == BattleStatus.PlayerEnd)
            {
                SetEndTurnButtonInteractable(false);
            }
            else if (battleStatus == BattleStatus.EnemyStart)
            {
                await ShowEnemyTip();
            }
        }
        
        /// <summary>
        /// Shows the StopEverything overlay between PlayCardStart and PlayCardEnd and ignores every
        /// other card event.
        /// </summary>
        async Task OnCardEvent(CardEvent cardEvent, Card card)
        {
            if (cardEvent == CardEvent.PlayCardStart)
            {
                stopEverything.gameObject.SetActive(true);
            }
            else if (cardEvent == CardEvent.PlayCardEnd)
            {
                stopEverything.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each reward payout goes through here so the wallet and the total-reward record grow by
        /// the same amount.
        /// </summary>
        void AddRewardMoney(int addMoney)
        {
            battle.GameData.AddMoney(addMoney);
            battle.GameData.GameRecordManager.RewardMoneyTotal += addMoney;
        }

        /// <summary>
        /// Handles the end of a fight. A win on the end layer finishes the game at once with no
        /// rewards. A win on a boss layer or a normal layer runs its own reward chain and then
        /// calls EndBattle. Lose calls GameLose, and any other result does nothing.
        /// </summary>
        public async void ShowBattleResult(BattleResult result)
        {
            if (result == BattleResult.Win)
            {
                if (battle.GameData.IsEndLayer())
                {
                    GameManager.Instance.GameWin();
                }
                else
                {
                    if (battle.GameData.IsBossLayer())
                    {
                        Sound.Instance.StopMusic();
                        Sound.Instance.PlaySound(SoundType.BattleWin);
                        // Boss base money is 50 plus Random.Range(10, 20), which gives 10 to 19
                        // for ints, plus 10 per level above 1. For example, level 3 with a roll of
                        // 15 gives 50 + 15 + 20 = 85.
                        int money = 50 + UnityEngine.Random.Range(10, 20) + (battle.CurChallenge.Level - 1) * 10;
                        if (battle.GameData.TechnicsManager.GetTechnics<Technics_额外金钱>() != null)
                        {
                            // The 25% bonus truncates: 85 becomes (int)106.25 = 106, which is then
                            // passed through OnObtainMoney.
                            money = (int)(money * 1.25f);
                        }
                        money = GameUtils.OnObtainMoney(money);
                        // Boss reward cards are drawn with the flag true before any dialog is
                        // shown. The normal-layer branch passes false.
                        List<Card> cards = GameManager.Instance.CardLister.ObtainRewardCards(true);
                        // When an ad can be shown, confirming plays the ad and pays triple;
                        // declining pays the base amount. When no ad is available, the base amount
                        // is paid after a plain notice.
                        if (Ad.Instance.CanShowAd())
                        {
                            if (await Dialog_Confirm2.Create().SetTitle("考试通过！").SetContent($"恭喜获得奖励：金钱+{money}\n\n看广告可获得三倍奖励：金钱+{money * 3}")
                                    .SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
                            {
                                await Ad.Instance.ShowAd();
                                await Dialog_Confirm.Create().SetTitle("获得三倍奖励！").SetContent($"金钱+{money * 3}").SetConfirmText("确定")
                                    .WaitForDone();
                                AddRewardMoney(money * 3);
                            }
                            else
                            {
                                AddRewardMoney(money);
                            }
                        }
                        else
                        {
                            await Dialog_Confirm.Create().SetTitle("考试通过！").SetContent($"获得奖励：金钱+{money}")
                                .WaitForDone();
                            AddRewardMoney(money);
                        }
                        // Money is always settled before the card reward dialog opens.
                        await Dialog_CardReward.Create().SetCards(cards).WaitForDone();
                        // On a boss win, an extra card reward is offered whenever an ad is
                        // available, and it is drawn with the same true flag as the first one.
                        if (Ad.Instance.CanShowAd())
                        {
                            if (await Dialog_Confirm2.Create().SetTitle("再来一次？").SetContent($"看一次广告，再来一次卡牌奖励（注意：这里出现的卡牌都是稀有卡牌，好好把握机会哟！）")
                                .SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
                            {
                                await Ad.Instance.ShowAd();
                                await Dialog_CardReward.Create().SetCards(GameManager.Instance.CardLister.ObtainRewardCards(true)).WaitForDone();
                            }
                        }

                        // The technics reward is granted unconditionally. A second one is offered
                        // only through an ad.
                        await Dialog_TechnicsReward.Create().WaitForDone();
                        if (Ad.Instance.CanShowAd())
                        {
                            if (await Dialog_Confirm2.Create().SetTitle("更多的妙技？").SetContent($"看一次广告，再来一次妙技奖励（注意：这里出现的妙技都是稀有妙技，好好把握机会哟！）")
                                .SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
                            {
                                await Ad.Instance.ShowAd();
                                await Dialog_TechnicsReward.Create().WaitForDone();
                            }
                        }
                        // EndBattle runs only after every reward dialog has been awaited, and the
                        // music that was stopped at the start of the win is restarted here.
                        GameManager.Instance.EndBattle();
                        Sound.Instance.PlayMusic();
                    }
                    else
                    {
                        Sound.Instance.StopMusic();
                        Sound.Instance.PlaySound(SoundType.BattleWin);
                        // Normal money cycles through 10 to 40 every four levels, adds the random
                        // 10 to 19, and adds 5 for each completed block of four levels. For
                        // example, level 6 with a roll of 12 gives (5 % 4 + 1) * 10 + 12 + (5 / 4)
                        // * 5 = 20 + 12 + 5 = 37.
                        int money = (((battle.CurChallenge.Level-1) % 4)+1) * 10 + UnityEngine.Random.Range(10, 20) + (battle.CurChallenge.Level - 1)/4 * 5;
                        if (battle.GameData.TechnicsManager.GetTechnics<Technics_额外金钱>() != null)
                        {
                            money = (int)(money * 1.25f);
                        }
                        money = GameUtils.OnObtainMoney(money);
                        if (Ad.Instance.CanShowAd())
                        {
                            if (await Dialog_Confirm2.Create().SetTitle("挑战学习成功！")
                                .SetContent($"恭喜获得奖励：金钱+{money}\n\n看广告可获得三倍奖励：金钱+{money * 3}")
                                .SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
                            {
                                await Ad.Instance.ShowAd();
                                await Dialog_Confirm.Create().SetTitle("获得三倍奖励！").SetContent($"金钱+{money * 3}").SetConfirmText("确定")
                                    .WaitForDone();
                                AddRewardMoney(money * 3);
                            }
                            else
                            {
                                AddRewardMoney(money);
                            }
                        }
                        else
                        {
                            await Dialog_Confirm.Create().SetTitle("挑战学习成功！").SetContent($"获得奖励：金钱+{money}")
                                .SetConfirmText("确定")
                                .WaitForDone();
                            AddRewardMoney(money);
                        }
                        await Dialog_CardReward.Create().SetCards(GameManager.Instance.CardLister.ObtainRewardCards(false)).WaitForDone();
                        // On normal layers the ad offer for a second card reward appears only half
                        // the time, and only if an ad is available.
                        if (UnityEngine.Random.value < 0.5f)
                        {
                            if (Ad.Instance.CanShowAd())
                            {
                                if (await Dialog_Confirm2.Create().SetTitle("再来一次？").SetContent($"看一次广告，再来一次卡牌奖励")
                                    .SetConfirmText("看广告").SetCancelText("不看").WaitForDone())
                                {
                                    await Ad.Instance.ShowAd();
                                    await Dialog_CardReward.Create().SetCards(GameManager.Instance.CardLister.ObtainRewardCards(false))
                                        .WaitForDone();
                                }
                            }
                        }

                        GameManager.Instance.EndBattle();
                        Sound.Instance.PlayMusic();
                    }
                }
            }
            else if (result == BattleResult.Lose)
            {
                GameManager.Instance.GameLose();
            }
        }

        /// <summary>
        /// Toggles which of two objects is visible instead of setting Button.interactable. The
        /// clickable your-turn button and the enemy-turn display are never active together.
        /// </summary>
        public void SetEndTurnButtonInteractable(bool interactable)
        {
            yourTurnButton.gameObject.SetActive(interactable);
            enemyTurnButton.gameObject.SetActive(!interactable);
        }
    }
}
