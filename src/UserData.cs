/*
 * Keeps the player's progress across games: the unlocked level, achievements and which base cards
 * are unlocked, together with the sound settings, and saves it as JSON. Init builds fresh state
 * from the listers, while Load rebuilds it from a save. UnlockedCards is a derived list, rebuilt
 * from the unlock map after each change. Utils adds pointer, rich-text, shuffle and colour
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class UserData : ISaveLoad
    {
        public const int MaxGameLevel = 10;

        /// <summary>
        /// Levels start at 1; UnlockGameLevel is the highest level open to the player and goes no
        /// higher than MaxGameLevel.
        /// </summary>
        public int UnlockGameLevel = 1;
        public int SelectedGameLevel = 1;

        public List<Achievement> AllAchievements = new List<Achievement>();

        /// <summary>
        /// Keyed by base card name only; upgraded cards take their status from their base card.
        /// </summary>
        public Dictionary<string, bool> AllUnlockAndLockCards = new Dictionary<string, bool>();

        /// <summary>
        /// Holds card objects from the card lister, upgraded versions included, for every unlocked
        /// base card.
        /// </summary>
        public List<Card> UnlockedCards = new List<Card>();

        public void Init()
        {
            // One achievement per lister key; keys with no matching class are logged and skipped.
            foreach (var achievementName in GameManager.Ins.AchievementLister.TypeName2Name.Keys)
            {
                var type = Type.GetType("IL.Achievement_" + achievementName);
                if (type is null)
                {
                    Debug.LogError("Cannot find the Achievement Type: Achievement_" + achievementName);
                }
                else
                {
                    AllAchievements.Add(Activator.CreateInstance(type) as Achievement);
                }
            }

            foreach (var card in GameManager.Ins.CardLister.AllCards)
            {
                if (card.IsUpgradedCard)
                {
                    continue;
                }
                // A base card starts unlocked only if its name is in the game's initial unlock
                // list.
                AllUnlockAndLockCards[card.Name] = GameManager.Ins.InitUnlockedCards.Contains(card.Name);
            }
            UpdateUnlockedCards();
        }

        private void UpdateUnlockedCards()
        {
            UnlockedCards.Clear();
            foreach (var card in GameManager.Ins.CardLister.AllCards)
            {
                // Each card, upgraded or not, is mapped to its original name, so an upgraded card
                // appears exactly when its base card is unlocked.
                var cardName = GameManager.Ins.CardLister.GetOriginalCard(card.Name).Name;
                if (AllUnlockAndLockCards.TryGetValue(cardName, out var isUnlocked))
                {
                    if (isUnlocked)
                    {
                        UnlockedCards.Add(card);
                    }
                }
                else
                {
                    Debug.LogError("the card " + cardName + " is not in AllUnlockAndLockCards");
                }
            }
        }

        private void SaveData()
        {
            GameManager.Ins.SaveUserData();
        }

        public bool TryUnlockGameLevel()
        {
            // Advances only when the selected level is the highest one unlocked: with 3 unlocked
            // and 3 selected it becomes 4, but with 2 selected nothing changes. At level 10 it
            // stays put.
            if (SelectedGameLevel == UnlockGameLevel && UnlockGameLevel < MaxGameLevel)
            {
                UnlockGameLevel += 1;
                SaveData();
                return true;
            }
            return false;
        }

        //return the newly gained achievements
        public List<Achievement> CheckAchievements()
        {
            List<Achievement> results = new List<Achievement>();
            foreach (var achievement in AllAchievements)
            {
                // Only achievements that change state during this call are returned; the data is
                // saved even when the list is empty.
                if (!achievement.IsAchieved)
                {
                    achievement.Check();
                    if (achievement.IsAchieved)
                    {
                        results.Add(achievement);
                    }
                }
            }
            SaveData();
            return results;
        }

        public List<Card> UnlockCards(int count)
        {
            // Picks at random without repeats and stops early when locked cards run out: with 2
            // locked and count 5, only 2 are returned. The returned cards come from GetCopiedCard.
            var lockedCards = AllUnlockAndLockCards.Where((kv) => kv.Value == false).Select((kv) => kv.Key).ToList();
            List<Card> newlyUnlockedCards = new List<Card>();
            for (int i = 0; i < count && lockedCards.Count > 0; i++)
            {
                var index = UnityEngine.Random.Range(0, lockedCards.Count);
                var name = lockedCards[index];
                newlyUnlockedCards.Add(GameManager.Ins.CardLister.GetCopiedCard(name));
                AllUnlockAndLockCards[name] = true;
                lockedCards.RemoveAt(index);
            }
            UpdateUnlockedCards();
            SaveData();
            return newlyUnlockedCards;
        }

        public void Save(LitJson.JsonData jsonData)
        {
            jsonData["UnlockGameLevel"] = UnlockGameLevel;
            jsonData["SelectedGameLevel"] = SelectedGameLevel;

            jsonData["Achievements"] = LitJson.JsonData.NewArray();
            foreach (var achievement in AllAchievements)
            {
                LitJson.JsonData jsonItem = new LitJson.JsonData();
                // Uses the same split as the Achievement constructor, so Load can rebuild the
                // class from this key.
                jsonItem["type"] = achievement.GetType().Name.Split('_')[1];
                achievement.Save(jsonItem);
                jsonData["Achievements"].Add(jsonItem);
            }

            jsonData["AllUnlockAndLockCards"] = new LitJson.JsonData();
            foreach (var cardName in AllUnlockAndLockCards.Keys)
            {
                jsonData["AllUnlockAndLockCards"][cardName] = AllUnlockAndLockCards[cardName];
            }

            jsonData["CanPlayMusic"] = Sound.Ins.CanPlayMusic;
            jsonData["CanPlaySound"] = Sound.Ins.CanPlaySound;
        }

        /// <summary>
        /// Load adds to the lists rather than replacing them, so calling it after Init would
        /// duplicate every achievement.
        /// </summary>
        public void Load(LitJson.JsonData jsonData)
        {
            UnlockGameLevel = (int)jsonData["UnlockGameLevel"];
            SelectedGameLevel = (int)jsonData["SelectedGameLevel"];

            foreach (LitJson.JsonData jsonItem in jsonData["Achievements"])
            {
                var typeName = jsonItem["type"];
                var achievementType = Type.GetType("IL.Achievement_" + typeName);
                if (achievementType is null)
                {
                    Debug.LogError("Cannot find the Achievement Type: Achievement_" + typeName);
                }
                else
                {
                    var achievement = Activator.CreateInstance(achievementType) as Achievement;
                    achievement.Load(jsonItem);
                    AllAchievements.Add(achievement);
                }
            }

            var unlockCardsJson = jsonData["AllUnlockAndLockCards"];
            foreach (string cardName in unlockCardsJson.Keys)
            {
                // Only cards present in the save are written; other entries keep their current
                // values.
                AllUnlockAndLockCards[cardName] = (bool)unlockCardsJson[cardName];
            }
            UpdateUnlockedCards();

            // Setting CanPlayMusic through its setter also starts or stops the music.
            Sound.Ins.CanPlayMusic = (bool)jsonData["CanPlayMusic"];
            Sound.Ins.CanPlaySound = (bool)jsonData["CanPlaySound"];
        }
    }

    public static class Utils
    {
        public static UnityEngine.Vector2 UIPosFromPointerPosition(UnityEngine.Vector2 pos)
        {
            // Converts a pointer position in screen pixels to canvas units by dividing by the
            // canvas scale factor.
            return pos / GameManager.Ins.CanvasScaleFactor;
        }

        public static string Signed(int num)
        {
            // Zero counts as positive: 3 gives "+3", 0 gives "+0" and -2 gives "-2".
            return (num >= 0 ? "+" : "") + num;
        }

        /// <summary>
        /// Wraps text in Unity rich-text tags, which render only where rich text is enabled.
        /// </summary>
        public static string ColorText(string text, string color) => $"<color={color}>{text}</color>";

        public static string SizeText(string text, int size) => $"<size={size}>{text}</size>";

        public static string RedText(string text) => ColorText(text, "red");

        public static string GreenText(string text) => ColorText(text, "green");

        //fisher yates shuffle
        public static void Shuffle<T>(this IList<T> ts)
        {
            var count = ts.Count;
            var last = count - 1;
            // Each position i from the first to the second-last swaps with a random index in [i,
            // count), because the integer Random.Range excludes its maximum. Lists with zero or
            // one item are left unchanged.
            for (var i = 0; i < last; ++i)
            {
                var r = UnityEngine.Random.Range(i, count);
                var tmp = ts[i];
                ts[i] = ts[r];
                ts[r] = tmp;
            }
        }

        public static UnityEngine.Color ColorFromString(string hex)
        {
            // Expects at least six hex digits as RRGGBB with no leading '#'; alpha is 1. For
            // example, "FF8000" gives about (1, 0.5, 0).
            return new UnityEngine.Color(
                Convert.ToInt32(hex.Substring(0, 2), 16) / 255.0f,
                Convert.ToInt32(hex.Substring(2, 2), 16) / 255.0f,
                Convert.ToInt32(hex.Substring(4, 2), 16) / 255.0f);
        }
    }
}
