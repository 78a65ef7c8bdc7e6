/*
 * Drives the map layer through the Driver helpers: each test starts a new run, takes nodes and
 * then checks GameData fields, the saved JSON and the map's UI text. Offer replaces the rolled
 * nodes with one node of a chosen type by calling Main's private CreateChoiceNodeViews, so a test
 * can reach any node type. Choose clicks that node and returns the layer index from before the
 * click. NextLayer waits on that index, and the tests use it as the point where a node's work has
 * finished. Pick, AcceptOffer and Skip handle the grid dialog, the repeat offer and the skip
 * button. Many expected values are formulas of DifficultLevel recomputed with integer division, so
 * lvl / 2 drops halves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IL;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Driver;
using T = IL.ChoiceNodeType;

namespace Tests
{
    public class MapTests
    {
        static Transform Map => View<Main>().transform;
        /// <summary>
        /// Read by reflection from Main's non-public curNodeViews field.
        /// </summary>
        static List<ChoiceNodeView> Nodes => Field<List<ChoiceNodeView>>(View<Main>(), "curNodeViews");
        static string[] Offered => Nodes.Select(n => n.GetType().Name.Substring(11)).ToArray();
        static int Num(string s) => int.Parse(Regex.Match(s, @"\d+").Value);
        /// <summary>
        /// Matches exact names, so "自我鼓励" and "自我鼓励+" are counted apart.
        /// </summary>
        static int Count(string name) => Data.AllCards.Count(c => c.Name == name);

        /// <summary>
        /// Shows exactly one node of the given type and returns its view.
        /// </summary>
        static ChoiceNodeView Offer(T type)
        {
            foreach (var n in Nodes) n.Destroy();
            // The parameter-type array selects the overload that takes a ChoiceNodeType array. The
            // Task it returns is waited on by running frames through Until, which also fails the
            // test on any error the game logged.
            var t = (Task)typeof(Main).GetMethod("CreateChoiceNodeViews", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(T[]) })
                .Invoke(View<Main>(), new object[] { new[] { type } });
            Until(() => t.IsCompleted);
            return Nodes[0];
        }

        /// <summary>
        /// Returns the layer before the click, which NextLayer and AcceptOffer need in order to see
        /// the layer move on.
        /// </summary>
        static int Choose(T type)
        {
            var layer = Data.CurLayerIndex;
            Click(Offer(type).transform, "Button");
            return layer;
        }

        /// <summary>
        /// For example, a node taken at layer 3 waits for layer 4 with its two choices. The ?.
        /// keeps a null node list from throwing while the next layer is built.
        /// </summary>
        static void NextLayer(int from) => Until(() => Data.CurLayerIndex == from + 1 && Nodes?.Count == 2);

        /// <summary>
        /// Taps the grid entry whose Title equals the card name, then confirms. First throws if no
        /// such entry exists. Returns the grid content so the caller can count its entries.
        /// </summary>
        static Transform Pick(string card)
        {
            var d = WaitDialog("ChooseCardInGridLayout");
            var content = d.Find("Scroll View/Viewport/Content");
            Tap(Enumerable.Range(0, content.childCount).Select(content.GetChild).First(c => Text(c, "Title") == card));
            Click(d, "Button");
            return content;
        }

        /// <summary>
        /// Some nodes can offer a repeat through a Confirm2 dialog, but the offer may not come.
        /// This returns false when the layer moves on first. Otherwise it checks the dialog title
        /// and accepts.
        /// </summary>
        static bool AcceptOffer(int layer, string title)
        {
            Until(() => Data.CurLayerIndex != layer || Dialog("Confirm2") != null);
            if (Dialog("Confirm2") == null) return false;
            Assert.Equal(title, Text(Dialog("Confirm2"), "Panel/Title"));
            Click(Dialog("Confirm2"), "Panel/Confirm");
            return true;
        }

        static void Skip()
        {
            var layer = Data.CurLayerIndex;
            Click(Map, "ChooseInfo/SkipButton");
            Until(() => Data.CurLayerIndex != layer && Nodes?.Count > 0);
        }

        /// <summary>
        /// Lowering patience by 8 from 50 should show "42/50" and a bar fill of 42 / 50 = 0.84.
        /// Frames(2) gives the UI time to refresh before it is read.
        /// </summary>
        [Fact]
        public void MapLayerOffersNodesAndShowsTheRun()
        {
            Start();
            NewGame();
            Assert.Equal("挑战学习", Offered[0]);
            Assert.Equal(Offered, Enumerable.Range(0, 2).Select(i => Text(Map.Find("Choices").GetChild(i), "Title/Text")));
            Assert.Equal(Offered.Select(o => "IL.ChoiceNode_" + o), Nodes.Select(n => n.GetType().FullName));
            Data.AddPatience(-8);
            Frames(2);
            Assert.Equal("小学", Text(Map, "CurSection"));
            Assert.Equal("24", Text(Map, "LeftLayers/Number"));
            Assert.Null(Child(Map, "BossTip"));
            Assert.Equal("42/50", Text(Map, "BottomBar/Patience/Number"));
            Assert.Equal(0.84f, Map.Find("BottomBar/Patience/ProgressBar/Number").GetComponent<Image>().fillAmount, 3);
            Assert.Equal("3", Text(Map, "BottomBar/EnergyLimit/Number"));
            Assert.Equal("5", Text(Map, "BottomBar/DrawCardCount/Number"));
            Assert.Equal(Data.TechnicsManager.AllTechnics.Count, Map.Find("Technicses").childCount);
        }

        /// <summary>
        /// Skips every layer up to the exam. For each layer it checks that the first three layers
        /// lead with 挑战学习, that each offers two different nodes, and that the save file's
        /// CurLayerIndex follows each skip.
        /// </summary>
        [Fact]
        public void SkippingLayersReachesTheExamThenTheNextSection()
        {
            Start();
            NewGame();
            var once = Game.MapNodeConfigLister.Configs.Where(c => !c.CanAppearRepeatedly).Select(c => c.NodeType.ToString()).ToHashSet();
            var seen = new List<string>();
            while (!Data.IsBossLayer())
            {
                if (Data.CurLayerIndex <= 3) Assert.Equal("挑战学习", Offered[0]);
                Assert.Equal(2, Offered.Distinct().Count());
                seen.AddRange(Offered);
                var layer = Data.CurLayerIndex;
                Skip();
                Assert.Equal(layer + 1, (int)JsonMapper.ToObject(SavedGame)["CurLayerIndex"]);
            }
            // Each node type whose config has CanAppearRepeatedly false must appear at most once
            // in the section.
            Assert.All(seen.Where(once.Contains).GroupBy(s => s), g => Assert.Single(g));
            Assert.Equal(new[] { "考试" }, Offered);
            Frames(2);
            Assert.Equal("小升初考试", Text(Map, "BossTip"));
            Assert.Null(Child(Map, "ChooseInfo"));
            Assert.Null(Child(Map, "LeftLayers"));

            Data.SectionPrice_移除卡牌 = 99;
            Data.AddPatience(-30);
            _ = View<Main>().EnterNextLevel();
            Frames(2);
            Assert.Null(Child(Map, "ChooseInfo"));
            Until(() => Nodes?.Count == 2);
            Assert.Equal((2, 1, 40, 40, 50), (Data.SectionIndex, Data.CurLayerIndex, Data.SectionPrice_移除卡牌, Data.SectionPrice_修身养性, Data.Patience));
            Frames(2);
            Assert.Equal("初中", Text(Map, "CurSection"));
            Assert.NotNull(Child(Map, "ChooseInfo/SkipButton"));
        }

        /// <summary>
        /// The first run checks that a normal battle node starts the current non-boss challenge and
        /// closes Main. The second run sets the layer to 24 and skips once to reach the exam node,
        /// which must start the boss challenge of level 1.
        /// </summary>
        [Fact]
        public void BattleNodesStartTheNextOrTheExamChallenge()
        {
            Start();
            NewGame();
            Choose(T.挑战学习);
            Until(() => CurBattle != null);
            Assert.False(CurBattle.CurChallengeDef.IsBoss);
            Assert.Equal(CurBattle.CurChallengeDef, Data.GetCurrentChallengeDef());
            Assert.Null(View<Main>());

            Start();
            NewGame();
            Data.CurLayerIndex = 24;
            Skip();
            Click(Nodes[0].transform, "Button");
            Until(() => CurBattle != null);
            Assert.True(CurBattle.CurChallengeDef.IsBoss && CurBattle.CurChallengeDef.Level == 1);
        }

        [Fact]
        public void PaidServicesRemoveUpgradeOrRaisePatienceThenOfferAnAd()
        {
            Start();
            NewGame();
            Data.AddMoney(200);
            // The price every paid service is expected to reach after use. It truncates, so float
            // rounding in 1.8f can matter.
            var raised = (int)(30 * (1.8f + Data.DifficultLevel / 20f));
            Data.AllCards.Add(Game.CardLister.GetCopiedCard("日积月累"));
            var deck = Data.AllCards.Count;
            var l = Choose(T.移除卡牌);
            // The grid lists one entry fewer than the deck holds.
            Assert.Equal(deck - 1, Pick("自学").childCount);
            var twice = AcceptOffer(l, "再移除一次?");
            if (twice) Pick("自学");
            NextLayer(l);
            // Money is 170 whether or not the repeat was taken, so only the first removal cost 30
            // of the 200 added.
            Assert.Equal((170, raised, deck - (twice ? 2 : 1)), (Data.Money, Data.SectionPrice_移除卡牌, Data.AllCards.Count));
            Assert.Equal(twice ? 2 : 1, Data.GameRecordManager.RemoveCardCount);

            l = Choose(T.升级服务);
            Pick("自我鼓励");
            if (AcceptOffer(l, "再升级一次?")) Pick("自我鼓励");
            NextLayer(l);
            // The upgrade costs another 30 (170 to 140) and raises its own price to the same
            // value.
            Assert.Equal((140, raised), (Data.Money, Data.SectionPrice_升级卡牌));
            Assert.Equal(Data.GameRecordManager.UpgradeCardCount, Count("自我鼓励+"));

            l = Choose(T.修身养性);
            NextLayer(l);
            Assert.Equal((110, raised, 55, 55), (Data.Money, Data.SectionPrice_修身养性, Data.PatienceMax, Data.Patience));

            // With money at 0, the node asks through Confirm2. Cancelling keeps the layer at l + 1
            // and the limit at 55. Confirming the same node then still gives +5.
            Data.AddMoney(-110);
            Choose(T.修身养性);
            Click(WaitDialog("Confirm2"), "Panel/Cancel");
            Frames(5);
            Assert.Equal((l + 1, 55), (Data.CurLayerIndex, Data.PatienceMax));
            l = Data.CurLayerIndex;
            Click(Nodes[0].transform, "Button");
            Click(WaitDialog("Confirm2"), "Panel/Confirm");
            NextLayer(l);
            Assert.Equal((60, raised), (Data.PatienceMax, Data.SectionPrice_修身养性));

            // At 0 money, confirming the Confirm2 dialog before removal must add exactly one
            // watched ad.
            deck = Data.AllCards.Count;
            var ads = Data.GameRecordManager.WatchAdCount;
            l = Choose(T.移除卡牌);
            Click(WaitDialog("Confirm2"), "Panel/Confirm");
            Pick("自学");
            NextLayer(l);
            Assert.Equal((deck - 1, raised, ads + 1), (Data.AllCards.Count, Data.SectionPrice_移除卡牌, Data.GameRecordManager.WatchAdCount));
        }

        [Fact]
        public void CardNodesChargeTheirCostAndGiveCards()
        {
            Start();
            NewGame();
            var deck = Data.AllCards.Count;
            var l = Choose(T.复制粘贴);
            Pick("自学");
            var twice = AcceptOffer(l, "再复制一次?");
            if (twice) Pick("自学");
            NextLayer(l);
            Assert.Equal(deck += twice ? 2 : 1, Data.AllCards.Count);

            l = Choose(T.神秘宝箱);
            Click(WaitDialog("CardInfo"), "Button");
            NextLayer(l);
            Assert.Equal(++deck, Data.AllCards.Count);

            var lvl = Data.DifficultLevel;
            Data.AddMoney(100);
            l = Choose(T.赌一把);
            Click(WaitDialog("CardInfo"), "SkipButton");
            NextLayer(l);
            // The skipped gamble still costs 35 + lvl / 2 * 3. For example, lvl 5 gives 35 + 6,
            // leaving 59 of the 100.
            Assert.Equal((100 - 35 - lvl / 2 * 3, deck), (Data.Money, Data.AllCards.Count));

            // With no money, confirming Confirm2 still yields a card, and it must be of category
            // 学习.
            Data.AddMoney(-100);
            l = Choose(T.赌一把);
            Click(WaitDialog("Confirm2"), "Panel/Confirm");
            Click(WaitDialog("CardInfo"), "Button");
            NextLayer(l);
            Assert.Equal((++deck, CardCategory.学习), (Data.AllCards.Count, Data.AllCards.Last().Category));

            l = Choose(T.搏一搏);
            Click(WaitDialog("CardInfo"), "Button");
            NextLayer(l);
            // 搏一搏 costs 7 + lvl / 4 patience and gives a 技能 card. 拼一拼 lowers the limit from 50 to
            // 45 - lvl / 3 and gives a 能力 card.
            Assert.Equal((++deck, 50 - 7 - lvl / 4, CardCategory.技能), (Data.AllCards.Count, Data.Patience, Data.AllCards.Last().Category));

            l = Choose(T.拼一拼);
            Click(WaitDialog("CardInfo"), "Button");
            NextLayer(l);
            Assert.Equal((++deck, 45 - lvl / 3, CardCategory.能力), (Data.AllCards.Count, Data.PatienceMax, Data.AllCards.Last().Category));

            Data.AddMoney(500);
            l = Choose(T.冒险一搏);
            NextLayer(l);
            // At lvl 0 the loss is RoundToInt(140) = 140, leaving 360, and exactly one 日积月累 joins
            // the deck.
            Assert.Equal((500 - Mathf.RoundToInt(500 * 0.28f * (1 + lvl / 20f)), 1), (Data.Money, Count("日积月累")));
        }

        [Fact]
        public void CardShopSellsForMoneyOrAnAd()
        {
            Start();
            NewGame();
            // Only 刷题 stays unlocked, so any card the shop sells is 刷题.
            Game.UserData.UnlockedCards.RemoveAll(c => c.Name != "刷题");
            var deck = Data.AllCards.Count;
            var l = Choose(T.卡牌商店);
            var items = WaitDialog("CardShop").Find("Panel/Cards");
            var n = items.childCount;
            Assert.InRange(n, 4, 7);
            // At 0 money, every entry from index 1 on has a disabled Money button and an Ad
            // button. Child 0 is not checked.
            for (var i = 1; i < n; i++)
                Assert.True(!items.GetChild(i).Find("Money").GetComponent<Button>().interactable && Child(items.GetChild(i), "Ad") != null);
            var last = items.GetChild(n - 1);
            Click(last, "Ad");
            Until(() => Data.AllCards.Count == deck + 1);
            Assert.Equal((n - 1, "刷题", 1), (items.childCount, Data.AllCards.Last().Name, Data.GameRecordManager.WatchAdCount));
            // A bought entry is removed from the grid, so its parent becomes null.
            Assert.Null(last.parent);
            Click(Dialog("CardShop"), "Panel/Button");
            NextLayer(l);

            Data.AddMoney(49);
            l = Choose(T.卡牌商店);
            items = WaitDialog("CardShop").Find("Panel/Cards");
            n = items.childCount;
            last = items.GetChild(n - 1);
            var cost = Num(last.Find("Money").GetComponentInChildren<Text>().text);
            Click(last, "Money");
            Until(() => Data.AllCards.Count == deck + 2);
            Assert.Equal((49 - cost, n - 1, 1), (Data.Money, items.childCount, Data.GameRecordManager.BuyCardCount));
            Assert.Null(last.parent);
            // After the purchase, each remaining entry's Money button is enabled exactly when its
            // price is at most the money left.
            for (var i = 1; i < n - 1; i++)
                Assert.Equal(Num(items.GetChild(i).Find("Money").GetComponentInChildren<Text>().text) <= Data.Money, items.GetChild(i).Find("Money").GetComponent<Button>().interactable);
            Click(Dialog("CardShop"), "Panel/Button");
            NextLayer(l);
        }

        [Fact]
        public void PatienceNodesTradePatienceAndItsLimit()
        {
            Start();
            NewGame();
            var lvl = Data.DifficultLevel;
            Data.AddPatience(-30);
            var l = Choose(T.休息片刻);
            NextLayer(l);
            // Patience 50 - 30 = 20 plus the rest amount. For example, lvl 0 adds RoundToInt(14) =
            // 14, giving 34.
            Assert.Equal(20 + Mathf.RoundToInt(50 * 0.28f * (1 - lvl / 20f)), Data.Patience);

            var p = Data.Patience;
            l = Choose(T.卧薪尝胆);
            NextLayer(l);
            // 卧薪尝胆 raises the limit by 5 + lvl / 4 and costs 10 + lvl / 2 patience.
            Assert.Equal((55 + lvl / 4, p - 10 - lvl / 2), (Data.PatienceMax, Data.Patience));

            // 急于求成 lowers the limit by 8 + lvl / 3 and sets patience to the new limit.
            var max = Data.PatienceMax - 8 - lvl / 3;
            l = Choose(T.急于求成);
            NextLayer(l);
            Assert.Equal((max, max), (Data.PatienceMax, Data.Patience));

            // For each node, SecondButton shows the card it gives. Taking the node halves the
            // limit with rounding, for example 46 to 23, and adds four copies of that card.
            foreach (var (node, card) in new[] { (T.背水一战, "得心应手"), (T.不屈不挠, "坚强不屈") })
            {
                max -= Mathf.RoundToInt(max * 0.5f);
                Click(Offer(node).transform, "SecondButton");
                Assert.Equal(card, Text(WaitDialog("CardInfo"), "Card/Card(Clone)/Title"));
                Click(Dialog("CardInfo"), "Button");
                l = Data.CurLayerIndex;
                Click(Nodes[0].transform, "Button");
                NextLayer(l);
                Assert.Equal((max, 4), (Data.PatienceMax, Count(card)));
            }
        }

        [Fact]
        public void UpgradeNodesUpgradeTheDeckAndAllOfItStopsRecovery()
        {
            Start();
            NewGame();
            var names = Data.AllCards.Select(c => c.Name).ToList();
            Data.AllCards.Add(Game.CardLister.GetCopiedCard("刷题"));
            var l = Choose(T.夯实基础);
            NextLayer(l);
            // 夯实基础 must upgrade every card of the starting deck and leave the added 刷题 as it is.
            Assert.Equal(names.Select(n => n + "+").Append("刷题").OrderBy(n => n), Data.AllCards.Select(c => c.Name).OrderBy(n => n));

            l = Choose(T.孤注一掷);
            NextLayer(l);
            Assert.Equal("刷题+", Data.AllCards.Last().Name);
            // 孤注一掷 upgrades the rest, leaving nothing upgradable, and adds Technics_无法恢复.
            Assert.All(Data.AllCards, c => Assert.False(c.CanUpgrade));
            Assert.True(Data.TechnicsManager.HasTechnics<Technics_无法恢复>());
            Assert.Equal(Data.TechnicsManager.AllTechnics.Count, Map.Find("Technicses").childCount);

            Data.AddPatience(-20);
            // Once Technics_无法恢复 is held, 急于求成's text must end with the notice that it has no
            // effect, and 休息片刻 must leave patience at 50 - 20 = 30.
            Assert.EndsWith("(因无法恢复，无效)。", Text(Offer(T.急于求成).transform, "Content"));
            l = Choose(T.休息片刻);
            NextLayer(l);
            Assert.Equal(30, Data.Patience);

            Data.AddMoney(30);
            l = Choose(T.升级服务);
            // With nothing to upgrade, the service still spends the 30 added, and no upgrade is
            // recorded.
            Assert.Equal("无牌可升级", Text(WaitDialog("Confirm"), "Panel/Title"));
            Click(Dialog("Confirm"), "Panel/Button");
            if (AcceptOffer(l, "再升级一次?")) Click(WaitDialog("Confirm"), "Panel/Button");
            NextLayer(l);
            Assert.Equal((0, 0), (Data.Money, Data.GameRecordManager.UpgradeCardCount));
        }

        [Fact]
        public void TributeTradesACardForItsReward()
        {
            Start();
            NewGame();
            Data.AllCards.Add(Game.CardLister.GetCopiedCard("坚强不屈"));
            Data.AllCards.Add(Game.CardLister.GetCopiedCard("无精打采"));
            Data.AddPatience(-40);
            var deck = Data.AllCards.Count;
            // Patience starts at 10. Handing in 自学 adds 25 (35), 无精打采 gives nothing (35), and 坚强不屈
            // fills it to 50. Each one removes one card.
            foreach (var (card, reward, patience) in new[] { ("自学", "耐心+25", 35), ("无精打采", "什么也没有", 35), ("坚强不屈", "耐心恢复到满", 50) })
            {
                var l = Choose(T.上交贡品);
                Pick(card);
                Assert.Equal(reward, Text(WaitDialog("Confirm"), "Panel/Content"));
                Click(Dialog("Confirm"), "Panel/Button");
                NextLayer(l);
                Assert.Equal((--deck, patience), (Data.AllCards.Count, Data.Patience));
            }
        }

        [Fact]
        public void MoneyNodesPayAndSomeGiveACard()
        {
            Start();
            NewGame();
            var lvl = Data.DifficultLevel;
            var l = Choose(T.去兼职);
            NextLayer(l);
            // 去兼职 costs 10 patience, and its pay is truncated after both factors are applied.
            Assert.Equal((40, (int)(50 * (1 - lvl / 20f) * (1 + 1f / 25 / 3))), (Data.Patience, Data.Money));

            foreach (var (node, money, card) in new[] { (T.端盘子, 70, "无精打采"), (T.工地搬砖, 100, "精疲力竭") })
            {
                var m = Data.Money;
                l = Choose(node);
                NextLayer(l);
                // Each pays its base amount minus lvl / 2 * 5 and adds one copy of its card.
                Assert.Equal((m + money - lvl / 2 * 5, 1), (Data.Money, Count(card)));
            }

            var before = Data.Money;
            var gift = Num(Text(Offer(T.不劳而获).transform, "Content"));
            // The shown gift and the money actually gained must both lie within 80% to 120% of 35
            // * 0.95, truncated.
            Assert.InRange(gift, (int)(35 * 0.95f * 0.8f), (int)(35 * 0.95f * 1.2f));
            l = Choose(T.不劳而获);
            NextLayer(l);
            Assert.InRange(Data.Money - before, (int)(35 * 0.95f * 0.8f), (int)(35 * 0.95f * 1.2f));

            // At 10 patience, 去兼职 leads to a revive prompt. Accepting continues the run, and a
            // restart from the same save resumes at l + 1 with patience full. Start clears the
            // record of the one revive per challenge, so the prompt appears again. Refusing it
            // ends the run and deletes the save.
            Data.HackSetPatience(10);
            l = Choose(T.去兼职);
            Click(WaitDialog("Confirm2", "游戏复活？"), "Panel/Confirm");
            NextLayer(l);
            Start(SaveDir);
            DragOption("ContinueGame");
            Until(() => View<Main>() != null && Nodes?.Count == 2);
            Assert.Equal((l + 1, Data.PatienceMax), (Data.CurLayerIndex, Data.Patience));
            Data.HackSetPatience(10);
            Choose(T.去兼职);
            Click(WaitDialog("Confirm2", "游戏复活？"), "Panel/Cancel");
            Until(() => View<Panel_GameLose>() != null);
            Assert.False(HasSavedGame);
        }

        [Fact]
        public void TipsNodeSellsATechnicsForMoneyOrAnAd()
        {
            Start();
            NewGame();
            var owned = Data.TechnicsManager.AllTechnics.Count;
            Data.AddMoney(60);
            var node = Offer(T.锦囊妙计);
            // The technics name is whatever follows "妙技:" in the node text, and the Confirm title
            // must repeat it.
            var name = Regex.Match(Text(node.transform, "Content"), "妙技:(.+)").Groups[1].Value;
            Click(node.transform, "SecondButton");
            Assert.Equal(name, Text(WaitDialog("Confirm"), "Panel/Title"));
            Click(Dialog("Confirm"), "Panel/Button");
            var l = Data.CurLayerIndex;
            Click(node.transform, "Button");
            if (AcceptOffer(l, "再拿个妙技?")) { Click(WaitDialog("Confirm2"), "Panel/Confirm"); owned++; }
            NextLayer(l);
            // Money falls only by 40 + lvl / 2, whether or not the repeat was taken.
            Assert.Equal((60 - 40 - Data.DifficultLevel / 2, owned + 1), (Data.Money, Data.TechnicsManager.AllTechnics.Count));
            Assert.Contains(Data.TechnicsManager.AllTechnics, t => t.GetType().Name == "Technics_" + name);

            node = Offer(T.锦囊妙计);
            name = Regex.Match(Text(node.transform, "Content"), "妙技:(.+)").Groups[1].Value;
            l = Choose(T.锦囊妙计);
            // Without enough money, confirming the "金钱不足" dialog still grants the technics. The
            // map shows one icon per technics held.
            Assert.Equal("金钱不足", Text(WaitDialog("Confirm2"), "Panel/Title"));
            Click(Dialog("Confirm2"), "Panel/Confirm");
            NextLayer(l);
            Assert.Equal(owned + 2, Data.TechnicsManager.AllTechnics.Count);
            Assert.Equal(owned + 2, Map.Find("Technicses").childCount);
        }

        [Fact]
        public void LuckNodeGivesAGoodOrABadOutcome()
        {
            Start();
            NewGame();
            Data.AddMoney(100);
            Data.AddPatience(-30);
            var seen = new HashSet<string>();
            // Runs up to 20 tries until a good outcome, an accepted bad outcome and a refused bad
            // outcome (the "ad" case) have all been seen.
            for (var i = 0; i < 20 && seen.Count < 3; i++)
            {
                var (money, patience, max, deck, self) = (Data.Money, Data.Patience, Data.PatienceMax, Data.AllCards.Count, Count("自学"));
                var l = Choose(T.试试运气);
                Until(() => Dialog("Confirm") != null || Dialog("Confirm2") != null);
                var good = Dialog("Confirm") != null;
                var d = good ? Dialog("Confirm") : Dialog("Confirm2");
                Assert.Equal(good ? "运气真好！" : "运气真差！", Text(d, "Panel/Title"));
                var text = Text(d, "Panel/Content");
                // The second bad outcome is refused. Its text is cleared, so every check below
                // expects no change.
                var ad = !good && seen.Contains("bad");
                seen.Add(good ? "good" : ad ? "ad" : "bad");
                Click(d, good ? "Panel/Button" : ad ? "Panel/Cancel" : "Panel/Confirm");
                if (ad) text = "";
                if (text.Contains("卡牌的机会")) Pick("自学");
                if (text.Contains("变化") || text.StartsWith("获得一张")) Click(WaitDialog("CardInfo"), "Button");
                NextLayer(l);
                // The signed amount: digits in a text that has a '-' give -15 for 15. Text with no
                // digits gives 0.
                var n = Regex.IsMatch(text, @"\d") ? Num(text) * (text.Contains('-') ? -1 : 1) : 0;
                Assert.Equal(money + (text.StartsWith("金钱") ? n : 0), Data.Money);
                Assert.Equal(max + (text.StartsWith("耐心上限") ? n : 0), Data.PatienceMax);
                // Patience rises for any text starting with "耐心" that has a positive amount,
                // including a rise in "耐心上限", and falls for "耐心-". The result is capped at
                // PatienceMax.
                Assert.Equal(Math.Min(Data.PatienceMax, patience + (text.StartsWith("耐心") && n > 0 || text.StartsWith("耐心-") ? n : 0)), Data.Patience);
                Assert.Equal(deck + (text.Contains("移除") ? -1 : text.StartsWith("获得一张") ? 1 : 0), Data.AllCards.Count);
                Assert.Equal(self - (text.Contains("卡牌的机会") ? 1 : 0), Count("自学"));
            }
            Assert.Equal(3, seen.Count);
        }
    }
}
