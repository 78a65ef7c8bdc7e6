/*
 * Holds one battle's draw, fold and hand piles and its energy, and carries out card moves and
 * plays. The constructor fills the draw pile from the deck and registers with Battle, so that
 * PlayerStart draws the turn's cards and PlayerEnd folds the hand. Moves are reported through
 * NotifyCardEvent to callbacks that are awaited one after another. TryPlayHandCard checks the play
 * rules and energy before anything changes, applies the card's functions, and then folds,
 * dissolves or uses the card. TryPlayOtherCard plays a card without cost or pile moves and also
 * performs the replay requested through TrySetPlayAgain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class BattleCardManager
    {
        Battle battle;
        GameData gameData;

        /// <summary>
        /// willPlayAgain is set by TrySetPlayAgain during a hand-card play. isPlayingCardAgain
        /// stays true while TryPlayOtherCard runs and blocks new replay requests.
        /// </summary>
        bool willPlayAgain;
        bool isPlayingCardAgain;

        /// <summary>
        /// Spent by TryPlayHandCard. Battle adds EnergyLimit to it at PlayerStart and zeroes it at
        /// PlayerEnd unless a technic keeps it.
        /// </summary>
        public int CurEnergy;

        /// <summary>
        /// Copied from GameData when the battle is built, so later changes to
        /// GameData.DrawCardCount do not affect this battle.
        /// </summary>
        public int DrawCardCount;

        /// <summary>
        /// Hand cards come last. Cards that were dissolved, used as 能力 or removed from the draw
        /// pile are in none of the three lists.
        /// </summary>
        public IEnumerable<Card> AllCards => DrawCards.Concat(FoldCards).Concat(HandCards);
        public List<Card> DrawCards = new List<Card>();
        public List<Card> FoldCards = new List<Card>();
        public List<Card> HandCards = new List<Card>();

        public List<Card> ShowDrawCards
        {
            // Returns the pile itself, in draw order, when Technics_理清思路 is held; otherwise it
            // returns a shuffled copy. Saving and restoring Random.state keeps this display
            // shuffle from changing later random draws and shuffles.
            get
            {
                if (DrawCardPileInNormalOrder)
                {
                    return DrawCards;
                }

                List<Card> cards = new List<Card>();
                cards.AddRange(DrawCards);
                var state = UnityEngine.Random.state;
                cards.Shuffle();
                UnityEngine.Random.state = state;
                return cards;
            }
        }

        public bool DrawCardPileInNormalOrder => battle.TechnicsManager.HasTechnics<Technics_理清思路>();

        public BattleCardManager(Battle battle)
        {
            this.battle = battle;
            gameData = battle.GameData;

            DrawCardCount = gameData.DrawCardCount;

            Init();
        }

        List<Func<CardEvent, Card, Task>> OnCardEventCallbacks = new List<Func<CardEvent, Card, Task>>();

        public void AddCardEventCallback(Func<CardEvent, Card, Task> callback)
        {
            OnCardEventCallbacks.Add(callback);
        }

        public void RemoveCardEventCallback(Func<CardEvent, Card, Task> callback)
        {
            OnCardEventCallbacks.Remove(callback);
        }

        /// <summary>
        /// Awaits each callback in turn over a snapshot, so a callback can add or remove callbacks
        /// without breaking the loop.
        /// </summary>
        async Task NotifyCardEvent(CardEvent cardEvent, Card card)
        {
            foreach (var callback in OnCardEventCallbacks.ToList())
            {
                await callback(cardEvent, card);
            }
        }

        void Init()
        {
            // Fills the draw pile with Clone() of each card in GameData.AllCards, then shuffles
            // it.
            DrawCards.AddRange(gameData.AllCards.Select(c => c.Clone()));
            DrawCards.Shuffle();

            battle.AddBattleEventCallback(OnBattleEvent);
        }

        async Task OnBattleEvent(BattleStatus battleStatus)
        {
            if (battleStatus == BattleStatus.PlayerStart)
            {
                await OnTurnStart();
            }
            else if(battleStatus == BattleStatus.PlayerEnd)
            {
                await OnTurnEnd();
            }
        }

        public async Task<List<Card>> ChooseCards(string title, List<Card> cards, int cardCount)
        {
            return await Dialog_ChooseCard.Create(true).SetTitle(title).SetCardList(cards).SetNeedCardCount(cardCount).WaitForDone();
        }

        /// <summary>
        /// Callbacks run before the card is placed. Unity's integer Random.Range excludes its upper
        /// bound, so the card lands before some existing card and never after the last one; on an
        /// empty pile the index is 0.
        /// </summary>
        public async Task AddCardToDrawCardPile(Card c)
        {
            await NotifyCardEvent(CardEvent.AddCardToDrawPile, c);
            DrawCards.Insert(UnityEngine.Random.Range(0, DrawCards.Count), c);
        }

        public async Task AddCardToFoldCardPile(Card c)
        {
            await NotifyCardEvent(CardEvent.AddCardToFoldPile, c);
            FoldCards.Add(c);
        }

        /// <summary>
        /// As in the other Add methods, callbacks run before the card is added, and this path does
        /// not check the hand limit.
        /// </summary>
        public async Task AddCardToHand(Card c)
        {
            await NotifyCardEvent(CardEvent.AddCardToHand, c);
            AddHandCard(c);
        }

        public async Task DrawCardFromFoldPile(Card card)
        {
            if (FoldCards.Contains(card))
            {
                // The hand limit is checked in every path that adds cards by drawing.
                if (HandCards.Count >= GameData.HandCardCountLimit)
                {
                    Tip.Create($"手牌已满");
                    return;
                }
                FoldCards.Remove(card);
                AddHandCard(card);
                await NotifyCardEvent(CardEvent.DrawCardFromFoldPile, card);
            }
        }

        /// <summary>
        /// Stops at the first full hand and shows one tip. With a limit of 10, 8 cards in hand and
        /// a cardCount of 5, two cards are drawn. Zero or negative counts draw nothing.
        /// </summary>
        public async Task DrawCard(int cardCount)
        {
            for (int i = 0; i < cardCount; ++i)
            {
                if (HandCards.Count >= GameData.HandCardCountLimit)
                {
                    Tip.Create($"手牌已满");
                    break;
                }
                await DrawOneCard();
            }
        }

        public async Task DrawOneCard()
        {
            if (HandCards.Count >= GameData.HandCardCountLimit)
            {
                Tip.Create($"手牌已满");
                return;
            }
            // An empty draw pile is refilled from the fold pile first; when both are empty,
            // nothing is drawn.
            if (DrawCards.Count == 0)
            {
                if (FoldCards.Count == 0)
                {
                    Tip.Create($"无牌可抽");
                    return;
                }

                await ShuffleCards();
            }

            Card drawCard = DrawCards[0];
            AddHandCard(drawCard);
            DrawCards.RemoveAt(0);
            await NotifyCardEvent(CardEvent.DrawCard, drawCard);
        }

        /// <summary>
        /// Energy has no upper bound here, and the event carries a null card.
        /// </summary>
        public async Task AddEnergy(int addNum)
        {
            CurEnergy += addNum;
            await NotifyCardEvent(CardEvent.AddEnergy, null);
        }

        /// <summary>
        /// Moves fold cards one at a time and awaits the panel's effect for each, then shuffles the
        /// whole draw pile.
        /// </summary>
        async Task ShuffleCards()
        {
            foreach (var foldCard in FoldCards.ToList())
            {
                FoldCards.Remove(foldCard);
                await battle.PanelBattle.ShowingCards.ShowShuffleOneCardEffect();
                DrawCards.Add(foldCard);
            }
            DrawCards.Shuffle();
            await NotifyCardEvent(CardEvent.ShuffleCards, null);
        }

        /// <summary>
        /// Returns false while a replay is running, so a replayed card cannot request another one.
        /// </summary>
        public bool TrySetPlayAgain()
        {
            if (isPlayingCardAgain)
            {
                return false;
            }
            willPlayAgain = true;
            return true;
        }

        public async Task<(bool success, string tipStr)> TryPlayHandCard(Card card)
        {
            // Checks run in this order, and each returns before any state changes: card in hand,
            // the three-card limit, Effect_无法学习 for 学习 cards, Effect_次数限定, each function's
            // CanPlay, and then energy.
            int handCardIndex = HandCards.IndexOf(card);
            if (handCardIndex < 0)
            {
                Debug.LogError("不能打出不在手牌中的牌：" + card.Name);
                return (false, "程序错误：不能打出不在手牌中的牌");
            }

            // The limit applies when any hand card has CardFn_CannotPlayMoreThanThreeCards and
            // three or more cards were already played this turn. The card being played is still in
            // hand at this point, so it counts.
            if (HandCards.Select(c => c.GetFunction<CardFn_CannotPlayMoreThanThreeCards>()).FirstOrDefault(f => f != null) != null && battle.RecordManager.PlayedCardsOnThisTurn.Count >= 3)
            {
                return (false, $"该回合不能打出3张以上的牌");
            }

            if (battle.EffectManager.GetEffect<Effect_无法学习>() != null && card.Category == CardCategory.学习)
            {
                return (false, "该回合不能打出学习牌");
            }

            Effect_次数限定 playLimitEffect = battle.EffectManager.GetEffect<Effect_次数限定>();
            if (playLimitEffect != null && !playLimitEffect.CanPlayCard())
            {
                return (false, playLimitEffect.GetTipDesc());
            }

            foreach (var fn in card.Functions)
            {
                if (!await fn.CanPlay())
                {
                    return (false, fn.CannotPlayReason);
                }
            }

            if (CurEnergy < card.NeedEnergy)
            {
                return (false, $"没有足够的体力");
            }

            // Energy is paid and the card leaves the hand only after every check has passed: 3
            // energy and a cost of 2 leave 1.
            CurEnergy -= card.NeedEnergy;
            HandCards.RemoveAt(handCardIndex);

            await NotifyCardEvent(CardEvent.PlayCardStart, card);

            // Both flags are reset before the functions run, so only a DissolveCard or
            // TrySetPlayAgain call made during this play counts.
            WillDissolveThisCard = false;
            willPlayAgain = false;

            // An active Effect_卡牌无效 uses up one charge instead of the card's functions, so a
            // CountNum of 2 becomes 1. The play events and the pile handling still follow.
            Effect_卡牌无效 eff_invalid = battle.EffectManager.GetEffect<Effect_卡牌无效>();
            if (eff_invalid != null && eff_invalid.CountNum > 0)
            {
                await battle.EffectManager.AddCountableEffect<Effect_卡牌无效>(-1);
            }
            else
            {
                await ApplyCardFunctions(card);
            }

            await NotifyCardEvent(CardEvent.PlayCard, card);

            // A dissolved card goes to no pile. A 能力 card is reported as used and also stays out
            // of the piles. Every other card goes to the fold pile, which clears its battle and
            // target.
            if (WillDissolveThisCard)
            {
                await NotifyCardEvent(CardEvent.DissolveCard, card);
            }
            else
            {
                if (card.Category == CardCategory.能力)
                {
                    await NotifyCardEvent(CardEvent.UseCard, card);
                }
                else
                {
                    await NotifyCardEvent(CardEvent.FoldCard, card);
                    AddCardToFold(card);
                }
            }

            await NotifyCardEvent(CardEvent.PlayCardEnd, card);

            // The replay runs after the card has already been folded, dissolved or used, and its
            // result is not read.
            if (willPlayAgain)
            {
                await TryPlayOtherCard(card);
            }
            
            return (true, "");
        }

        public async Task RemoveDrawCards(int count)
        {
            // Removes up to count random cards from the draw pile and puts them in no pile; once
            // the pile is empty, the remaining iterations do nothing.
            for (int i = 0; i < count; ++i)
            {
                if (DrawCards.Count > 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, DrawCards.Count);
                    var randomCard = DrawCards[randomIndex];
                    DrawCards.RemoveAt(randomIndex);
                    await NotifyCardEvent(CardEvent.DissolveCardFromDrawPile, randomCard);
                }
            }
        }

        async Task ApplyCardFunctions(Card card)
        {
            // The first CardFn_WatchAd function is applied before all others. The rest follow in
            // list order, and the reference comparison skips the one already applied.
            CardFn_WatchAd watchAdFn = card.Functions.OfType<CardFn_WatchAd>().FirstOrDefault();
            if (watchAdFn != null)
            {
                await watchAdFn.Apply();
            }
            foreach (CardFunction fn in card.Functions)
            {
                if (fn != watchAdFn)
                {
                    await fn.Apply();
                }
            }
        }

        /// <summary>
        /// Plays the card without paying energy, without the hand-card rules and without moving it
        /// between piles, and reports it as used. Only a function's CanPlay can refuse it.
        /// </summary>
        public async Task<(bool success, string tipStr)> TryPlayOtherCard(Card card)
        {
            foreach (var fn in card.Functions)
            {
                if (!await fn.CanPlay())
                {
                    return (false, fn.CannotPlayReason);
                }
            }

            isPlayingCardAgain = true;

            await NotifyCardEvent(CardEvent.PlayOtherCard, card);
            await NotifyCardEvent(CardEvent.PlayCardStart, card);

            Effect_卡牌无效 eff_invalid = battle.EffectManager.GetEffect<Effect_卡牌无效>();
            if (eff_invalid != null && eff_invalid.CountNum > 0)
            {
                await battle.EffectManager.AddCountableEffect<Effect_卡牌无效>(-1);
            }
            else
            {
                await ApplyCardFunctions(card);
            }

            await NotifyCardEvent(CardEvent.PlayCard, card);
            await NotifyCardEvent(CardEvent.UseCard, card);

            await NotifyCardEvent(CardEvent.PlayCardEnd, card);
            isPlayingCardAgain = false;

            return (true, "");
        }

        void AddHandCard(Card card)
        {
            // Cards in hand refer to the battle; AddCardToFold clears this and the target again.
            card.CurBattle = this.battle;
            HandCards.Add(card);
        }

        void AddCardToFold(Card card)
        {
            FoldCards.Add(card);
            card.CurBattle = null;
            card.TargetEnemy = null;
        }

        bool WillDissolveThisCard;
        public void DissolveCard(Card c)
        {
            WillDissolveThisCard = true;
        }

        public async Task ThrowOneRandomCard()
        {
            if (HandCards.Count == 0)
            {
                return;
            }
            // Picks a hand card at random. OnThrow runs after the card has left the hand and
            // before it reaches the fold pile.
            Card randomCard = HandCards[UnityEngine.Random.Range(0, HandCards.Count)];
            HandCards.Remove(randomCard);

            await randomCard.OnThrow();
            await NotifyCardEvent(CardEvent.ThrowCard, randomCard);
            AddCardToFold(randomCard);
        }

        public async Task ThrowCard(Card card)
        {
            // Cards that are not in the hand are ignored.
            if (HandCards.Remove(card))
            {
                await card.OnThrow();
                await NotifyCardEvent(CardEvent.ThrowCard, card);
                AddCardToFold(card);
            }
        }

        public async Task ThrowAllHandCards()
        {
            // Reverses the hand so the newest cards are thrown first, iterates a copy, and clears
            // the hand at the end.
            HandCards.Reverse();
            foreach (var card in HandCards.ToList())
            {
                await card.OnThrow();
                await NotifyCardEvent(CardEvent.ThrowCard, card);
                AddCardToFold(card);
            }
            HandCards.Clear();
        }

        public async Task OnTurnStart()
        {
            // For example, a DrawCardCount of 5 with an Effect_下回合多抽少抽手牌 whose CountNum is -2
            // draws 3; the effect is removed once it has been used.
            int drawCount = DrawCardCount;
            Effect_下回合多抽少抽手牌 eff_change_draw_count = battle.EffectManager.GetEffect<Effect_下回合多抽少抽手牌>();
            if (eff_change_draw_count != null)
            {
                drawCount += eff_change_draw_count.CountNum;
                await battle.EffectManager.RemoveEffect(eff_change_draw_count);
            }
            await DrawCard(drawCount);
        }

        public async Task OnTurnEnd()
        {
            // Technics_完整保留 keeps the hand into the next turn, where new draws add to it up to the
            // hand limit.
            bool foldHandCards = !battle.TechnicsManager.HasTechnics<Technics_完整保留>();
            if (foldHandCards)
            {
                await FoldHandCards();
            }
        }

        public async Task FoldHandCards()
        {
            await NotifyCardEvent(CardEvent.FoldAllCardsStart, null);
            // Handles the hand newest first. A card's OnTurnEnd may dissolve it, and then the card
            // is removed from the hand without reaching the fold pile.
            HandCards.Reverse();
            foreach (var card in HandCards.ToList())
            {
                WillDissolveThisCard = false;
                await card.OnTurnEnd();

                if (WillDissolveThisCard)
                {
                    await NotifyCardEvent(CardEvent.DissolveCard, card);
                }
                else
                {
                    await NotifyCardEvent(CardEvent.FoldCard, card);
                    AddCardToFold(card);
                }

                HandCards.Remove(card);
            }
        }
    }
}
