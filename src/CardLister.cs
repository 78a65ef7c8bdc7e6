/*
 * Keeps the master list of card templates and serves lookups, clones and random picks. Lookups
 * match the exact name and return the first hit or null. Upgraded variants are separate entries
 * whose names end in "+". The random methods draw from the user's unlocked cards and pass the
 * chosen name through GameUtils.OnObtainCard. They then return a clone of the template found under
 * the name that call returns.
 */
using System.Collections.Generic;
using System.Linq;
using SelroVan;
using UnityEngine;

namespace IL
{

    public class CardLister
    {
        public List<Card> AllCards { get; private set; }

        public CardLister()
        {
            AllCards = new List<Card>();
        }

        public void AddNewCard(Card card)
        {
            AllCards.Add(card);
        }

        public Card GetCopiedCard(string cardName)
        {
            // When no card has that name, this returns null and does no cloning.
            return AllCards.FirstOrDefault(c => c.Name == cardName)?.Clone();
        }

        public Card GetCard(string cardName)
        {
            return AllCards.FirstOrDefault(c => c.Name == cardName);
        }

        /// <summary>
        /// A name without a trailing "+" gets one appended, so "A" and "A+" both resolve to the
        /// "A+" entry.
        /// </summary>
        public Card GetUpgradedCard(string cardName)
        {
            if (!cardName.EndsWith("+"))
                return GetCard(cardName + "+");
            return GetCard(cardName);
        }

        /// <summary>
        /// Strips exactly one trailing "+" before the lookup, so "A+" resolves to "A" and "A++"
        /// resolves to "A+".
        /// </summary>
        public Card GetOriginalCard(string cardName)
        {
            if (!cardName.EndsWith("+"))
                return GetCard(cardName);
            return GetCard(cardName.Substring(0, cardName.Length - 1));
        }

        public static string GetOriginalCardName(string cardName)
        {
            if (!cardName.EndsWith("+"))
                return cardName;
            return cardName.Substring(0, cardName.Length - 1);
        }

        /// <summary>
        /// Picks uniformly among unlocked, non-upgraded cards with positive Frequency. With no
        /// candidates, Random.Range(0, 0) gives 0 and indexing the empty list throws.
        /// </summary>
        public Card ObtainRandomCard()
        {
            var candidates = GameManager.Ins.UserData.UnlockedCards.Where(c => !c.IsUpgradedCard && c.Frequency > 0)
                .ToList();

            return GetCopiedCard(GameUtils.OnObtainCard(candidates[UnityEngine.Random.Range(0, candidates.Count)].Name));
        }

        /// <summary>
        /// Uses the same draw as above, restricted to a single category.
        /// </summary>
        public Card ObtainRandomCard(CardCategory category)
        {
            var candidates = GameManager.Ins.UserData.UnlockedCards.Where(c => !c.IsUpgradedCard && c.Frequency > 0 && c.Category==category)
                .ToList();

            return GetCopiedCard(GameUtils.OnObtainCard(candidates[UnityEngine.Random.Range(0, candidates.Count)].Name));
        }

        /// <summary>
        /// Cards with lower Frequency get more copies in the pool. Each card appears maxFrequency -
        /// Frequency + 1 times. With frequencies 5 and 2, the first card appears once and the
        /// second appears four times.
        /// </summary>
        public List<Card> ObtainRewardCards(bool isBossReward)
        {
            List<Card> cardList = GameManager.Ins.UserData.UnlockedCards.Where(c =>
                !c.IsUpgradedCard && c.Frequency > 0 && c.Name != "自学" && c.Name != "自我鼓励").ToList();

            // Sorts by descending Frequency so that element 0 holds the maximum used as the
            // weighting base.
            cardList.Sort((c1, c2) => c2.Frequency - c1.Frequency);
            int maxFrequency = cardList[0].Frequency;

            List<Card> fullCards = new List<Card>();

            // Boss rewards use only the eight highest-Frequency cards, so fewer than eight
            // candidates makes the indexing throw.
            if (isBossReward)
            {
                for (int i = 0; i < 8; i++)
                {
                    Card c = cardList[i];
                    for (int j = 0; j < maxFrequency - c.Frequency + 1; j++)
                    {
                        fullCards.Add(c);
                    }
                }
            }
            else
            {
                foreach (Card c in cardList)
                {
                    for (int j = 0; j < maxFrequency - c.Frequency + 1; j++)
                    {
                        fullCards.Add(c);
                    }
                }
            }

            Utils.Shuffle(fullCards);

            List<string> pickedNames = new List<string>();
            // Each pick strips all copies of that card from the pool, so the pool needs at least
            // three distinct cards or a later pick indexes an empty list.
            for (int i = 0; i < 3; i++)
            {
                Card card = fullCards[UnityEngine.Random.Range(0, fullCards.Count)];
                pickedNames.Add(card.Name);
                // Removes every copy of the picked card so the three picks never repeat.
                while (fullCards.Remove(card))
                {
                }
            }

            // Each picked name goes through GameUtils.OnObtainCard before cloning, so the returned
            // card is whatever template that call's name resolves to.
            return pickedNames.Select(n => GetCopiedCard(GameUtils.OnObtainCard(n))).ToList();
        }
    }
}
