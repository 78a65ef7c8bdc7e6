/*
 * Checks battle rules one at a time: progress against shields, perception and speed-up effects,
 * topic effects and actions, temporary patience and blocking, effects for the next turn, topic
 * splitting, piles of cards and losing by playing a card. Each test starts a fight with a fixed
 * hand, plays cards, ends turns and asserts exact numbers for progress, patience, temporary
 * patience, energy, hand size and effect counts. The helpers read the battle's number and effect
 * managers, sort card names so piles compare without regard to order, and check that a refused
 * play leaves the card in hand and costs no energy. Technics starts a new game with the given
 * technics already owned.
 */
using System.Linq;
using IL;
using UnityEngine;
using Xunit;
using static Tests.BattleTests;
using static Tests.Driver;

namespace Tests
{
    public class RuleTests
    {
        static int Temp => CurBattle.NumberManager.TempPatience;
        /// <summary>
        /// A missing effect counts as 0, so tests can assert that an effect has run out without a
        /// null check.
        /// </summary>
        static int Count<T>() where T : EffectCountable => CurBattle.EffectManager.GetEffect<T>()?.CountNum ?? 0;
        static string[] Names(System.Collections.Generic.IEnumerable<Card> cards) => S(cards.Select(c => c.Name).ToArray());
        /// <summary>
        /// Ordinal sorting makes two piles equal when they hold the same names, whatever their
        /// order.
        /// </summary>
        static string[] S(params string[] names) => names.OrderBy(n => n, System.StringComparer.Ordinal).ToArray();

        /// <summary>
        /// A refused play must show the given tip, leave the card in hand and leave energy
        /// unchanged.
        /// </summary>
        static void Refused(Card card, string tip, Enemy target = null)
        {
            var energy = Cards.CurEnergy;
            PlayCard(card, target);
            Assert.Equal(tip, LastTip);
            Assert.Contains(card, Cards.HandCards);
            Assert.Equal(energy, Cards.CurEnergy);
        }

        static void Technics(params string[] names)
        {
            Start();
            NewGame();
            foreach (var name in names)
                _ = Data.TechnicsManager.AddTechnics(name);
        }

        [Fact]
        public void ProgressPassesShieldPerceptionAndSpeedUp()
        {
            Technics("有备无患");
            Begin("函数的单调性", "认真听讲", "豁然开朗", "速成法", "认真听讲");
            var topic = Topic();
            Assert.Equal(5, topic.GetEnemyEffect<EnemyEffect_临时困难>().CountNum);
            Play(Hand("认真听讲"), topic);
            // The shield of 5 is used up first, so a play worth 7 leaves progress at 2 and removes
            // the effect.
            Eq(2, () => topic.CurProgress);
            Eq(null, () => topic.GetEnemyEffect<EnemyEffect_临时困难>());
            Play(Hand("豁然开朗"), topic);
            Eq(9, () => topic.CurProgress);
            Eq(1, Count<Effect_悟性>);

            EndTurn();
            Assert.Equal(5, Cards.HandCards.Count);
            Refused(Hand("无精打采"), "不可打出");
            Play(Hand("速成法"));
            Eq(2, Count<Effect_快速学习>);
            Play(Hand("认真听讲"), topic);
            // The expected gain is written as (7 + 1) * 3 / 2, which is 12 with integer division,
            // giving 9 + 12 = 21.
            Eq(9 + (7 + 1) * 3 / 2, () => topic.CurProgress);
        }

        [Fact]
        public void TopicEffectsAndActionsTakeProgressBack()
        {
            Fight("有理数", "突击学习", "认真听讲");
            var topic = Topic();
            Play(Hand("突击学习"), topic);
            Play(Hand("认真听讲"), topic);
            Eq(20, () => topic.CurProgress);
            EndTurn();
            Assert.Equal(10, topic.CurProgress);
            // Ending the turn halved progress from 20 to 10 and cost 5 patience from 50.
            Assert.Equal(50 - 5, Data.Patience);
            Play(Hand("突击学习"), topic);
            EndTurn();
            // Progress of 23 first loses 3 and is then halved: (23 - 3) / 2 = 10.
            Assert.Equal((23 - 3) / 2, topic.CurProgress);
        }

        [Fact]
        public void PatienceLossGoesThroughTempPatienceThenBlocks()
        {
            Fight("整数乘法", "自我鼓励", "勤学苦练", "坚强不屈");
            Play(Hand("自我鼓励"));
            Eq(5, () => Temp);
            Play(Hand("勤学苦练"), Topic());
            // This play takes 2 patience directly; the temporary patience of 5 is left untouched.
            Eq(48, () => Data.Patience);
            Assert.Equal(5, Temp);
            Play(Hand("坚强不屈"));
            Eq(1, Count<Effect_坚韧不拔>);
            // 坚强不屈 is no longer among the battle's cards after it is played.
            Assert.Equal(S("勤学苦练", "自我鼓励"), Names(Cards.AllCards));

            EndTurn();
            // The topic's hit is taken from temporary patience, which drops to 0, while patience
            // stays at 48.
            Assert.Equal(48, Data.Patience);
            Assert.Equal(0, Temp);
            Assert.Equal(1, Count<Effect_坚韧不拔>());
            EndTurn();
            EndTurn();
            Assert.Equal(48, Data.Patience);
            Assert.Equal(0, Count<Effect_坚韧不拔>());
            EndTurn();
            EndTurn();
            // Once the effect is gone, the next hit lowers patience by 4.
            Assert.Equal(48 - 4, Data.Patience);
        }

        [Fact]
        public void NextTurnEffectsApplyOnTheNextTurnOnly()
        {
            Fight("分数的认识", "自学", "自学", "自学", "自学", "自学", "自学");
            foreach (var name in new[] { "喝杯咖啡", "废寝忘食", "早睡早起", "未雨绸缪", "持久战" })
                AddToHand(name);
            var topic = Topic();
            Play(Hand("喝杯咖啡"));
            Play(Hand("废寝忘食"), topic);
            Play(Hand("早睡早起"));
            Play(Hand("未雨绸缪"));
            Play(Hand("持久战"));
            // After five plays only 1 energy is left, with 6 temporary patience and progress of
            // 18.
            Eq(6, () => Temp);
            Assert.Equal(1, Cards.CurEnergy);
            Assert.Equal(18, topic.CurProgress);

            EndTurn();
            Eq(5, () => Cards.CurEnergy);
            Assert.Equal(7, Cards.HandCards.Count);
            // On the next turn 4 of the 6 temporary patience is gone, energy is 5, the hand is 7,
            // and study cards are refused.
            Assert.Equal(6 - 4, Temp);
            Assert.Equal(50, Data.Patience);
            Refused(Hand("自学"), "该回合不能打出学习牌", topic);

            EndTurn();
            Assert.Equal(0, Temp);
            Assert.Equal(3, Cards.CurEnergy);
            Assert.Equal(5, Cards.HandCards.Count);
            Assert.Null(CurBattle.EffectManager.GetEffect<Effect_无法学习>());
            Play(Hand("自学"), topic);
            // A turn later the ban is lifted, but this 自学 adds no progress and costs 1 energy.
            Assert.Equal(18, topic.CurProgress);
            Assert.Equal(2, Cards.CurEnergy);
        }

        [Fact]
        public void TopicSplitsThenCutsDrawsAndVoidsACard()
        {
            Fight("合数与质数", "废寝忘食", "刷题", "自我鼓励", "自我鼓励", "自我鼓励");
            var topic = Topic();
            Play(Hand("废寝忘食"), topic);
            Assert.IsType<EnemyAction_减少耐心>(topic.NextAction);
            Play(Hand("刷题"), topic);
            Eq(22, () => topic.CurProgress);
            Assert.IsType<EnemyAction_分开学习>(topic.NextAction);

            EndTurn();
            Assert.Equal(new[] { "合数", "质数" }, CurBattle.CurChallenge.Enemies.Select(e => e.Name));
            // Each new topic gets the progress that was still missing, 44 - 22 = 22, as its
            // maximum.
            Assert.All(CurBattle.CurChallenge.Enemies, e => Assert.Equal(44 - 22, e.ProgressMax));
            Assert.Equal(2, Enumerable.Range(0, Panel.Find("Enemies").childCount).Count(i => Panel.Find("Enemies").GetChild(i).name == "Enemy(Clone)"));
            Assert.Equal(50, Data.Patience);
            EndTurn();
            Assert.Equal(50 - 4 - 4, Data.Patience);
            EndTurn();
            // The next turn draws 4 cards and leaves one count of 卡牌无效.
            Assert.Equal(4, Cards.HandCards.Count);
            Assert.Equal(1, Count<Effect_卡牌无效>());
            Play(Hand("自我鼓励"));
            // The voided 自我鼓励 adds no temporary patience but still costs energy, and it uses up
            // the effect.
            Assert.Equal(0, Temp);
            Assert.Equal(2, Cards.CurEnergy);
            Assert.Null(CurBattle.EffectManager.GetEffect<Effect_卡牌无效>());
        }

        [Fact]
        public void KeptTempPatienceDecaysWithoutGoingNegative()
        {
            Technics("保持耐心", "留有一手", "越挫越勇");
            Begin("整数加法", "自我鼓励", "自我鼓励", "勤学苦练");
            var topic = Topic();
            Play(Hand("自我鼓励"));
            Play(Hand("自我鼓励"));
            Play(Hand("勤学苦练"), topic);
            // Topic progress ends at 12, patience at 48, and temporary patience at 10.
            Eq(9 + 3, () => topic.CurProgress);
            Assert.Equal(48, Data.Patience);
            Assert.Equal(10, Temp);

            EndTurn();
            // With these technics the kept temporary patience runs out without going below zero,
            // and patience stays at 48.
            Assert.Equal(0, Temp);
            Assert.Null(CurBattle.EffectManager.GetEffect<Effect_临时耐心>());
            EndTurn();
            Assert.Equal(0, Temp);
            EndTurn();
            Assert.Equal(48, Data.Patience);
            Assert.Equal(12, topic.CurProgress);
        }

        [Fact]
        public void CardsAddCopyAndBringBackCardsWhilePilesFollow()
        {
            Fight("一元一次方程", "题海战术", "日积月累", "温故知新", "查漏补缺", "加倍努力");
            var topic = Topic();
            Play(Hand("加倍努力"));
            Assert.Equal(6, Cards.CurEnergy);
            Play(Hand("题海战术"), topic);
            // 题海战术 puts a 略有疲惫 into the discard pile next to itself.
            Assert.Equal(S("略有疲惫", "题海战术"), Names(Cards.FoldCards));
            Play(Hand("日积月累"), topic);
            Eq(4, () => Cards.FoldCards.Count);
            // 日积月累 adds a copy of itself, so two are in the discard pile.
            Assert.Equal(S("日积月累", "日积月累", "略有疲惫", "题海战术"), Names(Cards.FoldCards));

            var card = Hand("温故知新");
            PlayCard(card, topic);
            var choose = WaitDialog("ChooseCardInHorizontalLayout");
            var content = choose.Find("Scroll View/Viewport/Content");
            // The choice lists the four discarded cards; the 略有疲惫 picked goes back to the hand.
            Assert.Equal(4, content.childCount);
            Tap(Enumerable.Range(0, content.childCount).Select(content.GetChild).First(t => Text(t, "Title") == "略有疲惫"));
            Click(choose, "Button");
            Until(() => !Panel.Find("StopEverything").gameObject.activeSelf);
            Assert.Equal(9 + 8 + 6, topic.CurProgress);
            Assert.Equal(S("略有疲惫", "查漏补缺"), Names(Cards.HandCards));
            // This would be a third card in the turn, so it is refused.
            Refused(Hand("查漏补缺"), "该回合不能打出3张以上的牌");

            EndTurn();
            // After the turn the deck keeps both copies of 日积月累, while 略有疲惫 and 加倍努力 are gone.
            Assert.Equal(S("日积月累", "日积月累", "查漏补缺", "温故知新", "题海战术"), Names(Cards.AllCards));
        }

        [Fact]
        public void PatienceLostToACardPlayEndsTheGameOnce()
        {
            Fight("勾股定理", "认真听讲");
            // With patience at 1, the patience cost of 认真听讲 brings it to 0.
            Data.HackSetPatience(1);
            PlayCard(Hand("认真听讲"), Topic());
            WaitDialog("Confirm2");
            // The wait gives the game time to act twice; patience must stay at 0 while the card's
            // progress of 7 still counts.
            Wait(1.5);
            Assert.Equal(0, Data.Patience);
            Assert.Equal(7, Topic().CurProgress);
            Click(Dialog("Confirm2"), "Panel/Cancel");
            Until(() => View<Panel_GameLose>() != null);
            // After the lose panel appears, extra frames pass before the check, so the battle must
            // stay ended.
            Frames(30);
            Assert.Equal(BattleStatus.BattleEnd, CurBattle.CurStatus);
        }
    }
}
