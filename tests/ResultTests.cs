/*
 * Drives the game through its user interface to check what happens after a battle or a run ends:
 * rewards, moving to the next layer or section, losing, winning, achievements and save files. Each
 * test restarts the game through the shared driver, plays to a result, answers the dialogs in the
 * order the game shows them, and then asserts on live game data, the UI and the JSON written to
 * the save directory. The private helpers cover the common steps, such as forcing a win with a 自学
 * card, parsing the money offered, picking a reward card and starting a boss fight. The round-trip
 * tests write a captured save back to disk and restart from that directory, so results from before
 * and after the restart can be compared.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IL;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Driver;

namespace Tests
{
    public class ResultTests
    {
        // Brings the first topic one point short of its max and patience to full, then drags a 自学 onto it.
        static void WinWithStudyCard()
        {
            Card card;
            // Ends turns until a 自学 is drawn; the loop does not stop if the deck never yields one.
            while ((card = CurBattle.CardManager.HandCards.FirstOrDefault(c => c.Name == "自学")) == null)
                EndTurn();
            var enemy = CurBattle.CurChallenge.Enemies[0];
            // Adds exactly the gap to one short of the maximum, e.g. max 40 and current 12 gives
            // 27, ending at 39; the returned value is discarded, so the next line polls until the
            // progress is visible.
            _ = enemy.AddProgress(enemy.ProgressMax - 1 - enemy.CurProgress);
            Until(() => enemy.CurProgress == enemy.ProgressMax - 1);
            Data.AddPatience(Data.PatienceMax - Data.Patience);
            DragCard(card, enemy);
        }

        /// <summary>
        /// Takes the first run of digits after a plus sign in the dialog body, so a body containing
        /// "+25" yields 25; int.Parse throws if there is no match, because the group value is then
        /// empty.
        /// </summary>
        static int Money(Transform dialog) => int.Parse(Regex.Match(Text(dialog, "Panel/Content"), @"\+(\d+)").Groups[1].Value);

        static string PickRewardCard()
        {
            var reward = WaitDialog("CardReward");
            // Uses the second child of the reward content; the title is read after the tap and
            // confirm, so the returned name is the card that was picked.
            var card = reward.Find("Content").GetChild(1);
            Tap(card);
            Click(reward, "OK");
            return Text(card, "Title");
        }

        [Fact]
        public void BattleWonGivesMoneyAndACardThenTheNextLayer()
        {
            StartBattle();
            var deck = Data.AllCards.Count;
            WinWithStudyCard();
            // Confirm on this offer leads to the triple-reward dialog, which is why the money is
            // expected three times over.
            var offer = WaitDialog("Confirm2", "挑战学习成功！");
            var money = Money(offer);
            Click(offer, "Panel/Confirm");
            Click(WaitDialog("Confirm", "获得三倍奖励！"), "Panel/Button");
            var picked = PickRewardCard();
            // A second Confirm2 may or may not appear before the map, so the test waits for either
            // one and dismisses it only when present.
            Until(() => View<Main>() != null || Dialog("Confirm2") != null);
            if (Dialog("Confirm2") != null)
                Click(Dialog("Confirm2"), "Panel/Cancel");
            Until(() => View<Main>() != null && Data.CurLayerIndex == 2);
            Assert.Equal(money * 3, Data.Money);
            Assert.Equal(money * 3, Data.GameRecordManager.RewardMoneyTotal);
            Assert.Equal(1, Data.GameRecordManager.CompleteChallengeCount);
            // The battle was won at full patience, but it is not a boss, so this record must stay
            // false.
            Assert.False(Data.GameRecordManager.BeatBossInFullPatience);
            Assert.Equal(picked, Data.AllCards.Last().Name);
            // The reward card must already be in the saved game, not only in memory.
            Assert.Equal(deck + 1, JsonMapper.ToObject(SavedGame)["AllCards"].Count);
            Assert.Null(CurBattle);
        }

        /// <summary>
        /// Throws if no boss definition has that challenge id.
        /// </summary>
        static ChallengeDef Boss(string enemy) => Game.ChallengeLister.Lister.First(d => d.IsBoss && d.ChallengeId == enemy);

        static void BeginBoss(int section, string enemy)
        {
            Data.SectionIndex = section;
            // Setting the layer to the section's layer count before BeginBattle makes the boss
            // fight the section's last layer.
            Data.CurLayerIndex = Data.LayerCountInSection;
            Game.BeginBattle(Boss(enemy));
            WaitForPlayerTurn();
        }

        [Fact]
        public void BossWonGivesATechnicsThenTheNextSection()
        {
            Start();
            NewGame();
            BeginBoss(1, "分数四则运算");
            var deck = Data.AllCards.Count;
            WinWithStudyCard();
            var offer = WaitDialog("Confirm2", "考试通过！");
            var money = Money(offer);
            // Cancel takes the plain reward, so money is expected once rather than tripled.
            Click(offer, "Panel/Cancel");
            Click(WaitDialog("CardReward"), "Skip");
            Click(WaitDialog("Confirm2", "再来一次？"), "Panel/Cancel");
            // The second child of the technics list is chosen, and its name is read before
            // clicking so it can be found among the owned technics later.
            var item = WaitDialog("TechnicsReward").Find("Content").GetChild(1);
            var technics = Text(item, "Technics/Name");
            Click(item, "Button");
            Click(WaitDialog("Confirm2", "更多的妙技？"), "Panel/Cancel");
            // After a boss the run moves to the next section and restarts at layer 1.
            Until(() => View<Main>() != null && Data.SectionIndex == 2);
            Assert.Equal(1, Data.CurLayerIndex);
            Assert.Equal(money, Data.Money);
            Assert.Equal(deck, Data.AllCards.Count);
            Assert.Contains(Data.TechnicsManager.AllTechnics, t => t.Name == technics);
            // Checks the definition's Frequency for the technics that was picked.
            Assert.Equal(4, Game.TechnicsDefLister.TechnicsDefs.First(d => d.Name == technics).Frequency);
            Assert.Equal(2, (int)JsonMapper.ToObject(SavedGame)["SectionIndex"]);
        }

        // Patience down to 1, then turns end until the topic's next hit ends them.
        static void EndTurnsAtLastPatience(System.Func<bool> until)
        {
            WaitForPlayerTurn();
            // AddPatience takes a delta, so 1 - Patience brings any current value down to exactly
            // 1.
            Data.AddPatience(1 - Data.Patience);
            while (true)
            {
                Click(Child(CurBattle.PanelBattle.transform, "EndTurn/YourTurn"));
                // Waits until the condition holds or the end-turn button is back for the next
                // player turn; if neither happens, the loop never ends.
                Until(() => until() || Child(CurBattle.PanelBattle.transform, "EndTurn/YourTurn") != null);
                if (until()) return;
            }
        }

        // The ad revive is remembered in a static field for the whole session; each test is a new one.
        [Fact]
        public void BattleLostRevivesOnceByTechnicsThenByAdThenLosesTheRun()
        {
            StartBattle();
            var battle = CurBattle;
            _ = Data.TechnicsManager.AddTechnics("重获新生");
            Until(() => Data.TechnicsManager.GetTechnics<Technics_重获新生>() != null);
            // The technics has fired once it is gone and patience is positive again; the battle
            // object must stay the same, so the revive does not restart the fight.
            EndTurnsAtLastPatience(() => Data.TechnicsManager.GetTechnics<Technics_重获新生>() == null && Data.Patience > 0);
            Assert.Equal(30, Data.Patience);
            Assert.Same(battle, CurBattle);

            // With the technics used up, the next loss offers the ad revive instead.
            EndTurnsAtLastPatience(() => Dialog("Confirm2") != null);
            Assert.Equal("游戏复活？", Text(Dialog("Confirm2"), "Panel/Title"));
            var ads = Data.GameRecordManager.WatchAdCount;
            Click(Dialog("Confirm2"), "Panel/Confirm");
            // The ad revive makes a new battle object with the same challenge and full patience,
            // and counts one more ad watched.
            Until(() => CurBattle != battle);
            WaitForPlayerTurn();
            Assert.Same(battle.CurChallengeDef, CurBattle.CurChallengeDef);
            Assert.Equal((Data.PatienceMax, ads + 1), (Data.Patience, Data.GameRecordManager.WatchAdCount));

            // The ad revive is spent, so this loss goes straight to the lose panel with no
            // Confirm2 offer, and the saved run is deleted.
            EndTurnsAtLastPatience(() => View<Panel_GameLose>() != null);
            Assert.Null(Dialog("Confirm2"));
            Assert.False(HasSavedGame);
            var lose = View<Panel_GameLose>().transform;
            Until(() => Text(lose, "Text") == "你的耐心消耗完了，很可惜，你连小学都没上完，就再也学不下去了。");
            // The click is repeated on every poll until the start menu shows, so an early click
            // that does nothing does not stall the test.
            Until(() => { Click(lose, "BackToHome"); return View<Panel_GameStartMenu>() != null; });
            Assert.Null(View<Panel_Battle>());
            Assert.Null(Child(View<Panel_GameStartMenu>().transform, "Options/ContinueGame"));
        }

        [Fact]
        public void RunWonUnlocksCardsAchievementsAndTheNextLevel()
        {
            Start();
            NewGame();
            // Cutting the deck down to 自学 cards fits the 极简 achievement expected below.
            Data.AllCards.RemoveAll(c => c.Name != "自学");
            var user = Game.UserData;
            // Cards still locked before the win are recorded so the three unlocked cards can be
            // checked against them.
            var locked = user.AllUnlockAndLockCards.Where(kv => !kv.Value).Select(kv => kv.Key).ToList();
            BeginBoss(3, "三角函数");
            WinWithStudyCard();
            Until(() => View<Panel_GameWin>() != null);
            Assert.False(HasSavedGame);
            var win = View<Panel_GameWin>().transform;
            var items = win.Find("Achievements/Achievements/Viewport/Content");
            string[] gained = { "通关", "极简", "高考状元", "毫发未伤", "提前交卷" };
            // The list holds one child besides the achievements, so entries are read from index 1.
            Until(() => items.childCount == gained.Length + 1);
            // Waits a fixed time after the list fills before the names are read.
            Wait(1.2);
            Assert.Equal(gained.OrderBy(n => n), Enumerable.Range(1, gained.Length).Select(i => Text(items.GetChild(i), "Name")).OrderBy(n => n));
            Assert.Equal("解锁新卡牌(3)", Text(win, "UnlockCards/Label"));
            // The three unlocked cards are read from the panel, then checked in user data and in
            // userData.json after leaving.
            var unlocked = Enumerable.Range(0, 3).Select(i => Text(win.Find("UnlockCards/Cards").GetChild(i), "Title")).ToList();
            Assert.All(unlocked, n => Assert.Contains(n, locked));
            Assert.Equal("已解锁难度等级2", Text(win, "UnlockGameLevel"));
            Click(win, "BackToHome");
            Until(() => View<Panel_GameStartMenu>() != null);
            Assert.Null(View<Panel_Battle>());
            Assert.All(unlocked, n => Assert.Contains(user.UnlockedCards, c => c.Name == n));
            var menu = View<Panel_GameStartMenu>().transform;
            Assert.Equal($"查看已解锁的成就\n(5/{user.AllAchievements.Count})", Text(menu, "Options/Achievements/Text"));
            // The count shown is the cards unlocked before the run plus the three new ones, out of
            // all cards.
            Assert.Equal($"查看已解锁的卡牌\n({user.AllUnlockAndLockCards.Count - locked.Count + 3}/{user.AllUnlockAndLockCards.Count})", Text(menu, "Options/Cards/Text"));
            var saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "userData.json")));
            Assert.Equal(2, (int)saved["UnlockGameLevel"]);
            Assert.Equal(gained.OrderBy(n => n), saved["Achievements"].Cast<JsonData>().Where(a => (bool)a["IsAchieved"]).Select(a => (string)a["Name"]).OrderBy(n => n));
            Assert.All(unlocked, n => Assert.True((bool)saved["AllUnlockAndLockCards"][n]));
            Click(menu, "Options/NewGame/GameLevel");
            // The third entry of the level list selects level 2, which the win has just unlocked.
            Click(Dialog("SelectGameLevel").Find("Panel/Scroll View/Viewport/Content").GetChild(2));
            Assert.Equal(2, user.SelectedGameLevel);
            NewGame();
            Click(View<TopBar>().transform, "Content/Menu");
            Assert.Null(Child(Dialog("Menu"), "Panel/Options/RestartLevel"));
        }

        [Fact]
        public void AchievementsFollowTheRunsRecords()
        {
            Start();
            NewGame();
            var user = Game.UserData;
            var cards = user.AllUnlockAndLockCards.Keys.ToList();
            System.Func<GameRecordManager> rec = () => Data.GameRecordManager;
            // Each rule pairs an achievement name with its thresholds, in tier order, and a setter
            // that pushes the matching record to a given value.
            var rules = new (string name, int[] at, System.Action<int> set)[]
            {
                ("兴趣浓厚", new[] { 100, 200 }, v => rec().HighestInterestInOneBattle = v),
                ("勤奋好学", new[] { 10, 20, 30 }, v => rec().CompleteChallengeCount = v),
                ("升级", new[] { 10, 15 }, v => rec().UpgradeCardCount = v),
                ("卡牌收藏家", new[] { 60, 75, cards.Count }, v => cards.ForEach(c => user.AllUnlockAndLockCards[c] = cards.IndexOf(c) < v)),
                ("天生资质", new[] { 50, 100 }, v => rec().HighestPerceptionInOneBattle = v),
                ("好学不倦", new[] { 1000, 10000, 100000 }, v => rec().TotalStudyProgress = v),
                ("富翁", new[] { 500, 1000, 2000 }, v => rec().RewardMoneyTotal = v),
                ("技多不压身", new[] { 10, 20 }, v => { while (Data.TechnicsManager.AllTechnics.Count < v) _ = Data.TechnicsManager.AddTechnics("喘一口气"); }),
                ("遗忘", new[] { 10, 20 }, v => rec().RemoveCardCount = v),
                ("极简", new[] { 1 }, v => { if (v == 0) Data.AllCards.Add(Data.AllCards[0].Clone()); else Data.AllCards.RemoveAt(0); }),
                ("高考状元", new[] { 1 }, v => rec().BeatLastBossInFirstTurn = v > 0),
                ("无所畏惧", new[] { 100, 200 }, v => rec().HighestTempPatienceInOneBattle = v),
                ("无穷无尽", new[] { 30 }, v => rec().HighestPlayCardCountInOneTurn = v),
                ("极富耐心", new[] { 130 }, v => Data.AddPatienceMax(v - Data.PatienceMax)),
                ("毫发未伤", new[] { 1 }, v => rec().BeatBossInFullPatience = v > 0),
                ("疯狂丢弃", new[] { 20 }, v => rec().HighestThrowCardCountInOneTurn = v),
                ("硬核玩家", new[] { 10 }, v => Data.DifficultLevel = v),
                ("突飞猛进", new[] { 100, 250, 500 }, v => rec().HighestStudyProgressInOneTurn = v),
                ("购物达人", new[] { 12 }, v => rec().BuyCardCount = v),
                ("提前交卷", new[] { 1 }, v => rec().BeatBossInFirstTurn = v > 0),
                ("看广告狂魔", new[] { 10 }, v => rec().WatchAdCount = v),
            };
            // One achievement is not in the table; it is the 通关 expected at tier 0.
            Assert.Equal(user.AllAchievements.Count, rules.Sum(r => r.at.Length) + 1);
            // Tier 0 puts each record one below its first threshold; tier t, from 1 to 3, sets
            // each rule that has at least t thresholds to its t-th threshold.
            for (var tier = 0; tier <= 3; tier++)
            {
                // Before tier 2 is applied, the game is saved and left so the achievement list can
                // be checked from the start menu; then the run is continued.
                if (tier == 2)
                {
                    Click(View<TopBar>().transform, "Content/Menu");
                    Click(Dialog("Menu"), "Panel/Options/SaveAndExit");
                    DragOption("Achievements");
                    var items = Dialog("Achievements").Find("Panel/ListView/Viewport/Content");
                    // At this point all tier-1 achievements plus 通关 are unlocked, which is one per
                    // rule plus one.
                    var achieved = rules.Length + 1;
                    Assert.Equal($"成就({achieved}/{user.AllAchievements.Count})", Text(Dialog("Achievements"), "Panel/Title/Text"));
                    // Checks that unlocked entries come first: item i shows an unlock mark exactly
                    // when i is within the achieved count.
                    Assert.All(Enumerable.Range(1, items.childCount - 1), i => Assert.Equal(i <= achieved, Child(items.GetChild(i), "Unlock") != null));
                    // 好学不倦 was set to 1000 at tier 1, so its text names the next target of 10000
                    // with the current value of 1000.
                    Assert.Contains(Enumerable.Range(1, items.childCount - 1), i => Text(items.GetChild(i), "Desc") == "累计学习进度达到10000(当前1000)");
                    Click(Dialog("Achievements"), "Panel/Close");
                    DragOption("ContinueGame");
                    Until(() => View<Main>() != null);
                }
                foreach (var r in rules.Where(r => r.at.Length >= System.Math.Max(tier, 1)))
                    r.set(tier == 0 ? r.at[0] - 1 : r.at[tier - 1]);
                Frames(2);
                // Tier t expects the rule names with t - 1 plus signs, e.g. 勤奋好学+ at tier 2;
                // CheckAchievements must return only that tier's names, not earlier ones again.
                var expected = tier == 0 ? new[] { "通关" } : rules.Where(r => r.at.Length >= tier).Select(r => r.name + new string('+', tier - 1)).ToArray();
                Assert.Equal(expected.OrderBy(n => n), user.CheckAchievements().Select(a => a.Name).OrderBy(n => n));
                var saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "userData.json")))["Achievements"].Cast<JsonData>();
                Assert.All(expected, n => Assert.True((bool)saved.First(a => (string)a["Name"] == n)["IsAchieved"]));
            }
            Assert.All(user.AllAchievements, a => Assert.True(a.IsAchieved));
        }

        /// <summary>
        /// Serializes any ISaveLoad into a JSON string so states from before and after a reload can
        /// be compared as text.
        /// </summary>
        static string Json(ISaveLoad data)
        {
            var json = new JsonData();
            data.Save(json);
            return json.ToJson();
        }

        static string[] Nodes()
        {
            var choices = View<Main>().transform.Find("Choices");
            // Waits until both node choices are built before their titles are read.
            Until(() => choices.childCount == 2);
            return Enumerable.Range(0, 2).Select(i => Text(choices.GetChild(i), "Title/Text")).ToArray();
        }

        /// <summary>
        /// Hand followed by draw pile, in order, so equal results mean the same cards in the same
        /// order.
        /// </summary>
        static string[] Deck() => CurBattle.CardManager.HandCards.Concat(CurBattle.CardManager.DrawCards).Select(c => c.Name).ToArray();

        [Fact]
        public void GameDataSaveRoundTripsAndRepeatsTheRolls()
        {
            Start();
            // Both the unlocked and the selected level are raised to 2 before the run starts.
            Game.UserData.UnlockGameLevel = Game.UserData.SelectedGameLevel = 2;
            NewGame();
            Data.AddMoney(37);
            _ = Data.TechnicsManager.AddTechnics("喘一口气");
            Data.GameRecordManager.RemoveCardCount = 3;
            (Data.EnergyLimit, Data.DrawCardCount) = (4, 6);
            ChooseNode(0);
            WaitForPlayerTurn();
            Click(View<TopBar>().transform, "Content/Menu");
            Click(Dialog("Menu"), "Panel/Options/SkipLevel");
            Until(() => View<Main>() != null && Data.CurLayerIndex == 2);
            var nodes = Nodes();
            // The save and the JSON of the game data are taken at layer 2 before the node is
            // entered; the node's challenge and deck are then recorded for comparison.
            var saved = SavedGame;
            var data = Json(Data);
            ChooseNode(0);
            WaitForPlayerTurn();
            var (challenge, deck) = (CurBattle.CurChallengeDef.ChallengeId, Deck());

            // Putting back the earlier save and restarting from it must give the same nodes, data,
            // challenge and deck order, so the rolls are reproduced from the saved state.
            File.WriteAllText(Path.Combine(SaveDir, "gameData.json"), saved);
            Start(SaveDir);
            DragOption("ContinueGame");
            Until(() => View<Main>() != null);
            Assert.Equal(nodes, Nodes());
            Assert.Equal(data, Json(Data));
            ChooseNode(0);
            WaitForPlayerTurn();
            Assert.Equal(challenge, CurBattle.CurChallengeDef.ChallengeId);
            Assert.Equal(deck, Deck());
        }

        [Fact]
        public void UserDataSaveRoundTrips()
        {
            Start();
            var user = Game.UserData;
            user.UnlockGameLevel = 4;
            Click(View<Panel_GameStartMenu>().transform, "Options/NewGame/GameLevel");
            // The fourth entry of the level list selects level 3, as the start menu text checks
            // after the restart.
            Click(Dialog("SelectGameLevel").Find("Panel/Scroll View/Viewport/Content").GetChild(3));
            NewGame();
            Click(View<TopBar>().transform, "Content/Menu");
            Click(Dialog("Menu"), "Panel/Options/Sound/Music");
            Click(Dialog("Menu"), "Panel/Options/Sound/Effect");
            Data.GameRecordManager.TotalStudyProgress = 500;
            Data.GameRecordManager.WatchAdCount = 10;
            // Three achievements must be reported here, with total study progress at 500 and 10
            // ads watched.
            Assert.Equal(3, user.CheckAchievements().Count);
            var unlocked = user.UnlockCards(2).Select(c => c.Name).ToList();
            // The user data JSON taken here must match the one loaded after restarting from the
            // same directory.
            var saved = Json(user);

            Start(SaveDir);
            user = Game.UserData;
            Assert.Equal(saved, Json(user));
            Assert.Equal("难度等级:3", Text(View<Panel_GameStartMenu>().transform, "Options/NewGame/GameLevel/Text"));
            Assert.False(Sound.Ins.CanPlaySound);
            Assert.False(Playing("Music_Start"));
            Assert.All(unlocked, n => Assert.Contains(user.UnlockedCards, c => c.Name == n));
            Assert.Equal("累计学习进度达到1000(当前500)", user.AllAchievements.First(a => a.Name == "好学不倦").Desc);
        }

        static string[] WinAndReadRewards()
        {
            WinWithStudyCard();
            var offer = WaitDialog("Confirm2", "挑战学习成功！");
            var money = Text(offer, "Panel/Content");
            Click(offer, "Panel/Cancel");
            var cards = WaitDialog("CardReward").Find("Content");
            // The money text comes first, followed by the title of every card offered.
            return Enumerable.Range(0, cards.childCount).Select(i => Text(cards.GetChild(i), "Title")).Prepend(money).ToArray();
        }

        [Fact]
        public void ContinuingARunSavedInABattleResumesItWithAPenalty()
        {
            StartBattle();
            // The save is taken while the battle is running, before the win.
            var saved = SavedGame;
            var (challenge, deck) = (CurBattle.CurChallengeDef.ChallengeId, Deck());
            var rewards = WinAndReadRewards();

            File.WriteAllText(Path.Combine(SaveDir, "gameData.json"), saved);
            Start(SaveDir);
            DragOption("ContinueGame");
            // Continuing a run saved mid-battle shows this dialog and costs 10 patience, and the
            // game returns straight to the battle without the map.
            Click(WaitDialog("Confirm2", "班主任批评"), "Panel/Confirm");
            Until(() => Data.Patience == Data.PatienceMax - 10);
            Assert.Null(View<Main>());
            Assert.Equal(challenge, CurBattle.CurChallengeDef.ChallengeId);
            Assert.Equal(deck, Deck());
            Assert.Equal(Data.PatienceMax - 10, (int)JsonMapper.ToObject(SavedGame)["Patience"]);
            WaitForPlayerTurn();
            // The rewards after the reload must equal those from the first win, so the reward
            // rolls repeat as well.
            Assert.Equal(rewards, WinAndReadRewards());
        }

        [Fact]
        public void InGameMenuRestartsOrSkipsTheBattleAfterAnAd()
        {
            StartBattle();
            var (battle, deck) = (CurBattle, Deck());
            // One turn is ended so that patience is below its maximum and the restart's refill can
            // be seen.
            EndTurn();
            Assert.True(Data.Patience < Data.PatienceMax);
            var ads = Data.GameRecordManager.WatchAdCount;
            Click(View<TopBar>().transform, "Content/Menu");
            // The restart costs one ad and builds a new battle with the same challenge, full
            // patience and the same deck order.
            Click(Dialog("Menu"), "Panel/Options/RestartLevel");
            Until(() => CurBattle != battle);
            WaitForPlayerTurn();
            Assert.Equal((Data.PatienceMax, ads + 1), (Data.Patience, Data.GameRecordManager.WatchAdCount));
            Assert.Same(battle.CurChallengeDef, CurBattle.CurChallengeDef);
            Assert.Equal(deck, Deck());

            Click(View<TopBar>().transform, "Content/Menu");
            Click(Dialog("Menu"), "Panel/Options/SkipLevel");
            Until(() => View<Main>() != null && Data.CurLayerIndex == 2);
            Assert.Null(CurBattle);
            // Skipping gives no money, and the deck stays at 10 cards.
            Assert.Equal(0, Data.Money);
            Assert.Equal(10, Data.AllCards.Count);
            Assert.Equal(2, (int)JsonMapper.ToObject(SavedGame)["CurLayerIndex"]);

            // In a boss fight the menu still offers a restart, but not a skip.
            BeginBoss(1, "分数四则运算");
            Click(View<TopBar>().transform, "Content/Menu");
            Assert.NotNull(Child(Dialog("Menu"), "Panel/Options/RestartLevel"));
            Assert.Null(Child(Dialog("Menu"), "Panel/Options/SkipLevel"));
        }
    }
}
