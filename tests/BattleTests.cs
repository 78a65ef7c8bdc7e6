/*
 * End-to-end tests of the battle screen that drive it as a player would: each test starts a game,
 * enters a challenge with a chosen deck, then clicks, presses and drags UI objects and steps
 * frames until the state settles before asserting. Fight and Begin put the deck in place and wait
 * for the player's turn. Play drags a card and waits until the StopEverything panel is hidden
 * again, so the next action is not sent while an earlier card's effects are still running. Eq
 * keeps stepping frames until a value reaches the wanted one, because effects change values over
 * several frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IL;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zero;
using static Tests.Driver;

namespace Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Reads CurBattle on each call, so after a second Fight in the same test it gives the new
        /// battle's panel.
        /// </summary>
        internal static Transform Panel => CurBattle.PanelBattle.transform;
        internal static BattleCardManager Cards => CurBattle.CardManager;
        /// <summary>
        /// First throws when no hand card has that name, so a test fails at once on a card that was
        /// not drawn; with duplicates it takes the first.
        /// </summary>
        internal static Card Hand(string name) => Cards.HandCards.First(c => c.Name == name);
        /// <summary>
        /// Reads the current challenge's Enemies each time, so it always names a topic of the
        /// battle current at that moment.
        /// </summary>
        internal static Enemy Topic(int i = 0) => CurBattle.CurChallenge.Enemies[i];
        /// <summary>
        /// Scans the UI root's children in sibling order and reads the last one named Tip(Clone),
        /// so with several tips showing it takes the last in that order; Last throws when no tip is
        /// showing.
        /// </summary>
        internal static string LastTip => Text(Enumerable.Range(0, UIManager.Ins.Root.childCount).Select(UIManager.Ins.Root.GetChild).Last(t => t.name == "Tip(Clone)"), "Text");

        /// <summary>Drags a hand card (onto a topic, or above the line) and waits until its play has ended.</summary>
        internal static void Play(Card card, Enemy target = null)
        {
            PlayCard(card, target);
            // The CurBattle == null test comes first so the wait also ends when the battle is
            // gone, where reading Panel would throw.
            Until(() => CurBattle == null || !Panel.Find("StopEverything").gameObject.activeSelf);
        }

        /// <summary>Waits until the value is the one wanted (effects may still be animating), then asserts it.</summary>
        internal static void Eq<T>(T want, Func<T> got)
        {
            // RunUntil gives up after 8 seconds of real time and its false result is ignored;
            // Assert.Equal then reports the value that was still wrong. Equals compares boxed
            // values, so 6 and a boxed 6 match.
            PlayerLoop.RunUntil(() => Equals(want, got()), 8);
            NoErrors();
            Assert.Equal(want, got());
        }

        /// <summary>A new game whose deck is the given cards (all drawn on the first turn when five or fewer), in the challenge named.</summary>
        internal static Battle Fight(string challenge, params string[] deck)
        {
            Start();
            NewGame();
            return Begin(challenge, deck);
        }

        /// <summary>The battle of the challenge named, in the game already started, with the given cards as its deck.</summary>
        internal static Battle Begin(string challenge, params string[] deck)
        {
            // The player's card list is replaced before BeginBattle so that the battle is dealt
            // from exactly these cards; a name repeated in deck gives one card per occurrence.
            Data.AllCards = deck.Select(Game.CardLister.GetCopiedCard).ToList();
            Game.BeginBattle(Game.ChallengeLister.GetChallengeDefById(challenge));
            WaitForPlayerTurn();
            return CurBattle;
        }

        internal static Card AddToHand(string name)
        {
            var card = Game.CardLister.GetCopiedCard(name);
            // The result is discarded, so the wait below is what ensures the card has arrived; it
            // looks for this very card object, not just its name.
            _ = Cards.AddCardToHand(card);
            Until(() => Cards.HandCards.Contains(card));
            return card;
        }

        static void Press(Transform icon, bool down)
        {
            var e = new PointerEventData { pointerId = 1 };
            // Get adds the listener when the icon has none, then its handler is called directly,
            // as the event system would on a press or release.
            if (down) PointerDownEventListener.Get(icon.gameObject).OnPointerDown(e);
            else PointerUpEventListener.Get(icon.gameObject).OnPointerUp(e);
        }

        [Fact]
        public void BattleStartShowsTopicsAndDealsTheFirstTurn()
        {
            Start();
            NewGame();
            // Added before the battle is entered so that it already counts on the first turn; the
            // hand size below is expected to be two over Data.DrawCardCount with it.
            _ = Data.TechnicsManager.AddTechnics("越多越好");
            ChooseNode(0);
            // TurnTip is caught while it is still shown; once the player's turn has come it is
            // expected gone.
            Until(() => CurBattle != null && Child(Panel, "TurnTip") != null);
            Assert.Equal("学习开始", Panel.Find("TurnTip").GetComponentInChildren<Text>().text);
            WaitForPlayerTurn();
            Assert.Null(Child(Panel, "TurnTip"));

            var enemies = CurBattle.CurChallenge.Enemies;
            // Only children named Enemy(Clone) count, so other children of Enemies are left out
            // and the panels line up with the Enemies list.
            var panels = Enumerable.Range(0, Panel.Find("Enemies").childCount).Select(Panel.Find("Enemies").GetChild).Where(t => t.name == "Enemy(Clone)").ToList();
            Assert.Equal(enemies.Select(e => e.Name), panels.Select(p => Text(p, "Name")));
            Assert.Equal(enemies[0].NextAction.ActionDesc(), Text(panels[0], "NextAction/ActionDesc"));
            Assert.NotNull(Child(panels[0], "NextAction"));

            Assert.Equal(Data.DrawCardCount + 2, Cards.HandCards.Count);
            // Same names in any order but no shared card objects: the battle holds cards of its
            // own, not the player's list.
            Assert.Equal(Data.AllCards.Select(c => c.Name).OrderBy(n => n), Cards.AllCards.Select(c => c.Name).OrderBy(n => n));
            Assert.Empty(Cards.AllCards.Intersect(Data.AllCards));
            Assert.Equal(Data.EnergyLimit, Cards.CurEnergy);
            // The labels are checked only after one more frame, while the values above are checked
            // straight away.
            Frames(1);
            Assert.Equal($"{Data.EnergyLimit}/{Data.EnergyLimit}", Text(Panel, "Energy/Number"));
            Assert.Equal(Cards.DrawCards.Count.ToString(), Text(Panel, "DrawCards/Text"));
        }

        [Fact]
        public void CardsArePlayedByDragging()
        {
            // Five cards, so all five are in the first hand.
            Fight("分数的认识", "自学", "自我鼓励", "喝杯咖啡", "开窍", "突击学习");
            var topic = Topic();
            Play(Hand("自学"), topic);
            // 自学 brings the topic to 6 and costs 1 of the 3 energy, leaving the 2 and the "2/3"
            // label checked next.
            Eq(6, () => topic.CurProgress);
            Assert.Equal(2, Cards.CurEnergy);
            Assert.Equal(new[] { "自学" }, Cards.FoldCards.Select(c => c.Name));
            Frames(1);
            Assert.Equal($"6/{topic.ProgressMax}", Text(Panel.Find("Enemies/Enemy(Clone)"), "Progress/Number"));
            Assert.Equal("2/3", Text(Panel, "Energy/Number"));

            // 突击学习 dragged above the line with no topic, and 喝杯咖啡 dragged only 100 units up, both
            // stay in hand: four cards remain after 自学.
            PlayCard(Hand("突击学习"));
            Drag(HandPanel(Hand("喝杯咖啡")).gameObject, new Vector2(0, 100));
            Assert.Equal(4, Cards.HandCards.Count);
            Play(Hand("自我鼓励"));
            Eq(5, () => CurBattle.NumberManager.TempPatience);
            Play(Hand("开窍"));
            // The ?? 0 lets Eq keep waiting while the effect does not exist yet, instead of
            // throwing.
            Eq(2, () => CurBattle.EffectManager.GetEffect<Effect_悟性>()?.CountNum ?? 0);
            // 自我鼓励 and 开窍 have used the 2 energy left.
            Assert.Equal(0, Cards.CurEnergy);
            Play(Hand("突击学习"), topic);
            // With no energy the play is refused with this tip, and the progress stays at 6.
            Assert.Equal("没有足够的体力", LastTip);
            Assert.Equal(6, topic.CurProgress);
            Play(Hand("喝杯咖啡"));
            Assert.Equal(2, Cards.CurEnergy);
            Play(Hand("突击学习"), topic);
            // 6 from 自学, 13 for 突击学习, and an extra 2 that matches the 悟性 count of 2 checked above.
            Eq(6 + 13 + 2, () => topic.CurProgress);
            // 喝杯咖啡 and 开窍 are in neither list: once played they leave the battle's cards, while
            // the other three go to the fold pile.
            Assert.Equal(new[] { "自学", "自我鼓励", "突击学习" }, Cards.FoldCards.Select(c => c.Name));
            Assert.Equal(new[] { "自学", "自我鼓励", "突击学习" }, Cards.AllCards.Select(c => c.Name));
        }

        [Fact]
        public void PilesAndIconsShowWhatTheyHold()
        {
            Start();
            NewGame();
            _ = Data.TechnicsManager.AddTechnics("喘一口气");
            ChooseNode(0);
            WaitForPlayerTurn();
            // Playing a 技能 card puts one card in the fold pile and, as the effect tip below shows,
            // an effect on the player.
            Play(Cards.HandCards.First(c => c.Category == CardCategory.技能));

            Click(Panel, "DrawCards");
            var list = Dialog("CardList");
            Assert.Equal($"抽牌堆({Cards.DrawCards.Count})", Text(list, "Title"));
            Assert.Equal("备注: 这个卡牌顺序并不是抽牌顺序", Text(list, "Title/SmallTitle"));
            // The list holds one entry for each card in the draw pile.
            Assert.Equal(Cards.DrawCards.Count, list.Find("Scroll View/Viewport/Content").childCount);
            Click(list, "Button");
            Assert.Null(Dialog("CardList"));
            Click(Panel, "FoldCards");
            list = Dialog("CardList");
            Assert.Equal("弃牌堆(1)", Text(list, "Title"));
            Assert.Equal(Cards.FoldCards[0].Name, Text(list.Find("Scroll View/Viewport/Content").GetChild(0), "Title"));
            Click(list, "Button");

            var effect = Child(Panel, "PlayerEffects/Effect(Clone)");
            // The tip exists only while the icon is held: a press opens EffectTip and the release
            // closes it.
            Press(effect, true);
            Assert.Equal("效果：抵挡耐心的下降，回合结束后消失", Text(Dialog("EffectTip"), "Text"));
            Press(effect, false);
            Assert.Null(Dialog("EffectTip"));
            var technics = Child(Panel, "PlayerEffects/Technics(Clone)");
            Press(technics, true);
            Assert.Equal("妙技：每个回合结束时，耐心+1", Text(Dialog("EffectTip"), "Text"));
            Press(technics, false);
            Assert.Null(Dialog("EffectTip"));
        }

        [Fact]
        public void EndingTheTurnLetsTopicsActThenDealsAgain()
        {
            Start();
            NewGame();
            _ = Data.TechnicsManager.AddTechnics("喘一口气");
            ChooseNode(0);
            WaitForPlayerTurn();
            Data.HackSetPatience(40);
            var topic = Topic();
            // The expected loss is computed before the turn ends, from the topic's planned action
            // and its num field through the battle's own checker, so no number is written into the
            // test.
            var hit = CurBattle.NumberChecker.CheckMinusPatience(topic, Field<int>(topic.NextAction, "num"));
            Assert.IsType<EnemyAction_减少耐心>(topic.NextAction);
            var kept = Cards.HandCards.ToList();
            Click(Panel, "EndTurn/YourTurn");
            Assert.NotNull(Child(Panel, "EndTurn/EnemyTurn"));
            WaitForPlayerTurn();
            // The kept cards reach the fold pile in reverse order, the hand's last card first.
            Assert.Equal(kept.AsEnumerable().Reverse(), Cards.FoldCards);
            // 40, plus 1 from 喘一口气 at the turn's end (its tip reads 耐心+1), minus the topic's hit.
            Assert.Equal(40 + 1 - hit, Data.Patience);
            Assert.IsNotType<EnemyAction_减少耐心>(topic.NextAction);
            Assert.Equal(Data.DrawCardCount, Cards.HandCards.Count);
            Assert.Equal(Data.EnergyLimit, Cards.CurEnergy);
        }

        [Fact]
        public void BattleIsWonByStudyingAndLostWhenPatienceRunsOut()
        {
            Fight("整数加法", "突击学习", "突击学习", "认真听讲");
            var topic = Topic();
            Play(Hand("突击学习"), topic);
            EndTurn();
            // The winning card is dragged without Play's wait; the test waits for the Confirm2
            // dialog instead.
            DragCard(Hand("突击学习"), topic);
            WaitDialog("Confirm2");
            Assert.True(topic.Succeed());
            Assert.Empty(CurBattle.CurChallenge.Enemies);
            Assert.Equal(BattleStatus.BattleEnd, CurBattle.CurStatus);
            Assert.Equal("挑战学习成功！", Text(Dialog("Confirm2"), "Panel/Title"));

            Fight("整数加法", "自学");
            // 2 patience is low enough for the topic's turn to reach 0, and the value is expected
            // to stop at 0, not below.
            Data.HackSetPatience(2);
            Click(Panel, "EndTurn/YourTurn");
            WaitDialog("Confirm2");
            Assert.Equal(0, Data.Patience);
            Assert.Equal("游戏复活？", Text(Dialog("Confirm2"), "Panel/Title"));
            // Declining the revive leads to the lose view, with the battle still in BattleEnd.
            Click(Dialog("Confirm2"), "Panel/Cancel");
            Until(() => View<Panel_GameLose>() != null);
            Assert.Equal(BattleStatus.BattleEnd, CurBattle.CurStatus);
        }

        [Fact]
        public void BattleWonByAnEffectEndsTheTurnFlowAndAWinningCardStillFinishes()
        {
            // A fight in which the card is played first, then the topic is brought shortBy short of its max.
            static void PlayedThenNear(string challenge, string card, int shortBy)
            {
                Fight(challenge, card);
                Play(Hand(card));
                // From a progress of 0, a max of 20 and shortBy 2 give 18, two short of the win.
                _ = Topic().AddProgress(Topic().ProgressMax - shortBy);
            }

            // Ends the turn, and the win comes in it.
            static void EndTurnIntoWin()
            {
                Click(Panel, "EndTurn/YourTurn");
                WaitDialog("Confirm2");
                // Two more frames are stepped so that what the win sets off in them has run before
                // the title is read.
                Frames(2);
                Assert.Equal("挑战学习成功！", Text(Dialog("Confirm2"), "Panel/Title"));
            }

            // No topic turn or new player turn follows the win.
            static void WonAtTurnEnd()
            {
                // The battle is held in a local so the check below reads this battle's status,
                // whatever CurBattle becomes.
                var battle = CurBattle;
                EndTurnIntoWin();
                // RunUntil must time out here: false means the status stayed BattleEnd for 3
                // seconds of real stepping.
                Assert.False(PlayerLoop.RunUntil(() => battle.CurStatus != BattleStatus.BattleEnd, 3));
            }

            // 水到渠成 completes the topic at the sixth turn's end.
            Fight("立体几何", "自我鼓励");
            // Five plain turn ends, so the one in WonAtTurnEnd is the sixth.
            for (var i = 0; i < 5; i++)
                EndTurn();
            WonAtTurnEnd();

            // 兴趣 studies at the turn's end.
            PlayedThenNear("整数加法", "兴致勃勃", 2);
            WonAtTurnEnd();

            // 苦尽甘来 studies the topic that has just cost patience in its own turn.
            PlayedThenNear("整数加法", "苦中作乐", 1);
            WonAtTurnEnd();

            // 集合 stays listed once learnt, so its own change handler is the first to find the win,
            // and ends without an error.
            PlayedThenNear("集合", "兴致勃勃", 2);
            EndTurnIntoWin();

            // 学以致用 wins with its progress, then still raises the patience limit.
            Fight("整数加法", "学以致用");
            // Read before the card is played, so the check expects the limit 3 above its value
            // before the win.
            var max = Data.PatienceMax;
            // One short of max, so the card's own progress completes the topic.
            _ = Topic().AddProgress(Topic().ProgressMax - 1);
            DragCard(Hand("学以致用"), Topic());
            WaitDialog("Confirm2");
            Eq(max + 3, () => Data.PatienceMax);
        }

        [Fact]
        public void WatchAdCardAsksShowsAnAdThenDraws()
        {
            // Eight cards, more than the first hand takes, so some are left in the draw pile for
            // the ad card to draw; the test expects a hand of 8 after it is used.
            Fight("整数加法", "自学", "自学", "自学", "自学", "自学", "自我鼓励", "自我鼓励", "自我鼓励");
            var ad = AddToHand("求助广告");
            DragCard(ad);
            WaitDialog("Confirm2");
            Assert.Equal("是否确定看广告？", Text(Dialog("Confirm2"), "Panel/Title"));
            Click(Dialog("Confirm2"), "Panel/Cancel");
            // Refusing the ad puts the card back in the hand instead of using it.
            Until(() => InHand(ad));
            Assert.Equal("你拒绝看广告", LastTip);

            var watched = Data.GameRecordManager.WatchAdCount;
            DragCard(ad);
            WaitDialog("Confirm2");
            Click(Dialog("Confirm2"), "Panel/Confirm");
            Until(() => !Panel.Find("StopEverything").gameObject.activeSelf);
            Assert.Equal(watched + 1, Data.GameRecordManager.WatchAdCount);
            Assert.Equal(8, Cards.HandCards.Count);
            Assert.Equal(new[] { "求助广告" }, Cards.FoldCards.Select(c => c.Name));
        }
    }
}
