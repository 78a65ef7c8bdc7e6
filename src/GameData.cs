/*
 * Holds the state of one run (patience, money, deck, section and layer position, prices, owned
 * technics and a record of what has already been offered) and writes it to and reads it from JSON.
 * Init starts a run and InitSection resets the per-section values. Map code gets its content from
 * GetCurrentLevelNodeTypes, GetNextChallenge and GetNextTechnics, and each of these records what
 * it hands out so that later picks can skip it. BeginBattle and EnterNextLevel take a snapshot of
 * the global Unity random state and save through GameManager, and Load puts that state back, so a
 * reloaded save replays the same random draws. CheckGameLose runs when patience may have reached
 * zero, and it can use up a technic or offer an ad-backed revive before it reports a loss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace IL
{
    public class GameData : ISaveLoad
    {
        public const int HandCardCountLimit = 12;

        /// <summary>
        /// AddPatience and AddPatienceMax keep this between 0 and PatienceMax; only Load and
        /// HackSetPatience can write a value outside that range.
        /// </summary>
        public int Patience { get; private set; }
        public int PatienceMax { get; private set; }
        public int Money { get; private set; }
        /// <summary>
        /// DifficultLevel scaled by a tenth, so a level of 5 gives 0.5; IncreaseSectionPrice uses
        /// this value.
        /// </summary>
        public float DifficultLevelNormal => DifficultLevel / 10f;
        /// <summary>
        /// The run's deck. Save stores only each card's Name, and Load rebuilds the cards from
        /// those names through CardLister.
        /// </summary>
        public List<Card> AllCards;
        public int EnergyLimit = 3;
        public int DrawCardCount = 5;

        /// <summary>
        /// Runs from 1 to 3: EnterNextSection stops advancing at 3, and IsEndLayer treats the last
        /// layer of section 3 as the end of the run.
        /// </summary>
        public int SectionIndex = 1;
        public int CurLayerIndex = 1;
        public int LayerCountInSection = 25;

        /// <summary>
        /// InitSection sets the three section prices from SectionIndex, and they are saved and
        /// loaded with the run.
        /// </summary>
        public int SectionPrice_升级卡牌;

        public int SectionPrice_移除卡牌;

        public int SectionPrice_修身养性;

        public TechnicsManager TechnicsManager;
        /// <summary>
        /// Node types shown so far in the current section. InitSection clears it, and while a type
        /// is listed here any config that forbids repeats is left out of later layers.
        /// </summary>
        private HashSet<ChoiceNodeType> appearedNodeTypes;
        /// <summary>
        /// Names of technics already offered in this run. It is never cleared between sections, so
        /// each technic is offered at most once per run.
        /// </summary>
        private HashSet<string> appearedTechnics;
        /// <summary>
        /// Challenges handed out by GetNextChallenge in this run; the list is passed back to the
        /// lister on every difficulty lookup.
        /// </summary>
        private List<ChallengeDef> appearedChallenges;
        /// <summary>
        /// Copy of Random.state taken in Init, BeginBattle and EnterNextLevel; Load writes it back
        /// into Random.state.
        /// </summary>
        private Random.State storeRandomState;

        /// <summary>
        /// Names of the starting deck, filled once in Init and saved with the run.
        /// </summary>
        public HashSet<string> FirstCardNameSet;
        /// <summary>
        /// Id of the battle in progress, where empty means no battle. BeginBattle checks it to set
        /// IsContinueBattle, and EndBattle empties it again.
        /// </summary>
        private string CurBattleChallengeId = "";
        /// <summary>
        /// Running difficulty for challenge lookups. InitSection sets it to (SectionIndex - 1) *
        /// 16, and each GetNextChallenge or ShowNextChallenge call adds 0.5.
        /// </summary>
        private float challengeDifficulty;
        public static bool CheatPatience; //调试用,啥都不扣的作弊模式
        public bool IsContinueBattle;
        public GameRecordManager GameRecordManager;
        public int DifficultLevel;
        /// <summary>
        /// Set when patience runs out and no technic saves the run. GameManager.CanLoadGame
        /// discards any save written while this is true.
        /// </summary>
        public bool IsGameLosing;
        /// <summary>
        /// Guard that makes CheckGameLose reject a second call while an earlier one is still
        /// awaiting.
        /// </summary>
        bool IsCheckingGameLose;

        /// <summary>
        /// Writes each run field under a key with the same name, and Load reads the same keys, so
        /// any new key needs a matching read there. Sets and lists become JSON arrays of strings,
        /// while the random state and GameRecordManager are stored as JSON text inside a string
        /// value.
        /// </summary>
        public void Save(JsonData data)
        {
            data["Patience"] = Patience;
            data["PatienceMax"] = PatienceMax;
            data["AllCards"] = JsonData.NewArray();
            foreach (var card in AllCards)
            {
                data["AllCards"].Add(card.Name);
            }

            data["EnergyLimit"] = EnergyLimit;
            data["DrawCardCount"] = DrawCardCount;

            data["Money"] = Money;
            data["SectionIndex"] = SectionIndex;
            data["CurLayerIndex"] = CurLayerIndex;
            data["LayerCountInSection"] = LayerCountInSection;
            data["SectionPrice_升级卡牌"] = SectionPrice_升级卡牌;
            data["SectionPrice_移除卡牌"] = SectionPrice_移除卡牌;
            data["SectionPrice_修身养性"] = SectionPrice_修身养性;
            JsonData technicsManagerData = new JsonData();
            // TechnicsManager fills its own JsonData object, which is then attached under its key.
            TechnicsManager.Save(technicsManagerData);
            data["TechnicsManager"] = technicsManagerData;
            data["appearedNodeTypes"] = JsonData.NewArray();
            foreach (var type in appearedNodeTypes)
            {
                data["appearedNodeTypes"].Add(type.ToString());
            }

            data["appearedTechnics"] = JsonData.NewArray();
            foreach (var technics in appearedTechnics)
            {
                data["appearedTechnics"].Add(technics);
            }

            data["appearedChallenges"] = JsonData.NewArray();
            foreach (var challenge in appearedChallenges)
            {
                data["appearedChallenges"].Add(challenge.ChallengeId);
            }

            data["storeRandomState"] = JsonUtility.ToJson(storeRandomState);
            data["FirstCardNameSet"] = JsonData.NewArray();
            foreach (var cardName in FirstCardNameSet)
            {
                data["FirstCardNameSet"].Add(cardName);
            }

            data["challengeDifficulty"] = challengeDifficulty;

            data["CurBattleChallengeId"] = CurBattleChallengeId;
            data["GameRecordManager"] = JsonMapper.ToJson(GameRecordManager);
            data["DifficultLevel"] = DifficultLevel;
            data["IsGameLosing"] = IsGameLosing;
        }

        /// <summary>
        /// Rebuilds a run from the keys that Save writes. Cards and challenges are resolved through
        /// the listers, so the configs must be loaded before this runs.
        /// </summary>
        public void Load(JsonData data)
        {
            Patience = (int)data["Patience"];
            PatienceMax = (int)data["PatienceMax"];
            AllCards = new List<Card>();
            foreach (JsonData cardName in data["AllCards"])
            {
                AllCards.Add(GameManager.Ins.CardLister.GetCopiedCard((string)cardName));
            }

            EnergyLimit = (int)data["EnergyLimit"];
            DrawCardCount = (int)data["DrawCardCount"];
            Money = (int)data["Money"];
            SectionIndex = (int)data["SectionIndex"];
            CurLayerIndex = (int)data["CurLayerIndex"];
            LayerCountInSection = (int)data["LayerCountInSection"];
            SectionPrice_升级卡牌 = (int)data["SectionPrice_升级卡牌"];
            SectionPrice_移除卡牌 = (int)data["SectionPrice_移除卡牌"];
            SectionPrice_修身养性 = (int)data["SectionPrice_修身养性"];
            TechnicsManager = new TechnicsManager();
            TechnicsManager.Load(data["TechnicsManager"]);
            appearedNodeTypes = new HashSet<ChoiceNodeType>();
            foreach (JsonData typeString in data["appearedNodeTypes"])
            {
                // Enum.Parse reverses the ToString call in Save, so renaming a ChoiceNodeType
                // value stops older saves from loading.
                appearedNodeTypes.Add((ChoiceNodeType)Enum.Parse(typeof(ChoiceNodeType), (string)typeString));
            }

            appearedTechnics = new HashSet<string>();
            foreach (JsonData technicsName in data["appearedTechnics"])
            {
                appearedTechnics.Add((string)technicsName);
            }

            appearedChallenges = new List<ChallengeDef>();
            foreach (JsonData challengeId in data["appearedChallenges"])
            {
                appearedChallenges.Add(GameManager.Ins.ChallengeLister.GetChallengeDefById((string)challengeId));
            }

            storeRandomState = JsonUtility.FromJson<Random.State>((string)data["storeRandomState"]);
            // Besides restoring the field, this sets the global Unity random state. Loading any
            // save, including the throwaway one in GameManager.CanLoadGame, rewinds random draws
            // to the last snapshot.
            Random.state = storeRandomState;
            FirstCardNameSet = new HashSet<string>();
            foreach (JsonData cardName in data["FirstCardNameSet"])
            {
                FirstCardNameSet.Add((string)cardName);
            }

            // LitJson holds the number as a double, so it is read as a double and then narrowed to
            // float.
            challengeDifficulty = (float)(double)data["challengeDifficulty"];
            CurBattleChallengeId = (string)data["CurBattleChallengeId"];
            // The record was stored as a JSON string, so it has to be parsed a second time here.
            GameRecordManager = JsonMapper.ToObject<GameRecordManager>((string)data["GameRecordManager"]);
            DifficultLevel = (int)data["DifficultLevel"];
            IsGameLosing = (bool)data["IsGameLosing"];
        }

        /// <summary>
        /// Starts a new run at the given difficulty with fixed starting values, the starting deck
        /// and the initial technics, then saves it. SaveGameData writes GameManager.Ins.GameData,
        /// so that field must already point at this instance, as GameManager.NewGame arranges.
        /// </summary>
        public void Init(int gameDifficultyLevel)
        {
            DifficultLevel = gameDifficultyLevel;
            PatienceMax = 50;
            Patience = PatienceMax;
            Money = 0;
            DrawCardCount = 5;
            SectionIndex = 1;
            CurLayerIndex = 1;
            LayerCountInSection = 25;
            EnergyLimit = 3;
            challengeDifficulty = 0;
            // The first snapshot, so a save made before any battle or level change still restores
            // a valid random state.
            storeRandomState = Random.state;
            TechnicsManager = new TechnicsManager();
            appearedNodeTypes = new HashSet<ChoiceNodeType>();
            appearedTechnics = new HashSet<string>();
            appearedChallenges = new List<ChallengeDef>();
            AllCards = new List<Card>();
            foreach (string cardName in GameManager.Ins.StartHandCards)
            {
                AllCards.Add(GameManager.Ins.CardLister.GetCopiedCard(cardName));
            }

            FirstCardNameSet = new HashSet<string>();
            foreach (var card in AllCards)
            {
                FirstCardNameSet.Add(card.Name);
            }

            foreach (string technicsDefName in GameManager.Ins.TechnicsDefLister.InitTechnicses)
            {
                TechnicsManager.AddTechnics(technicsDefName);
            }

            // InitSection clears appearedNodeTypes and refills Patience, so it has to run after
            // that set is created; it also sets the section 1 prices and a challengeDifficulty of
            // 0.
            InitSection();
            GameRecordManager = new GameRecordManager();
            GameManager.Ins.SaveGameData();
        }

        /// <summary>
        /// Resets everything tied to the current section. For example, entering section 2 sets each
        /// price to 20 + 2 * 10 = 40 and challengeDifficulty to (2 - 1) * 16 = 16, starts at layer
        /// 1 of 25 and refills patience to the maximum.
        /// </summary>
        private void InitSection()
        {
            SectionPrice_升级卡牌 = 20 + SectionIndex * 10;
            SectionPrice_移除卡牌 = 20 + SectionIndex * 10;
            SectionPrice_修身养性 = 20 + SectionIndex * 10;
            appearedNodeTypes.Clear();
            CurLayerIndex = 1;
            LayerCountInSection = 25;
            challengeDifficulty = (SectionIndex - 1) * 16;
            Patience = PatienceMax;
        }

        /// <summary>
        /// Scales the price by 1.8 plus half of DifficultLevelNormal, and the int cast drops any
        /// fraction. For example, DifficultLevel 4 gives a factor of 1.8 + 0.4 / 2 = 2, so a price
        /// of 40 becomes 80.
        /// </summary>
        public int IncreaseSectionPrice(int price)
        {
            return (int)(price * (1.8f + DifficultLevelNormal / 2f));
        }

        /// <summary>
        /// Spends only when the full amount is available. With Money at 30, a cost of 40 returns
        /// false and changes neither Money nor the sound. A cost of 0 succeeds and still plays the
        /// sound.
        /// </summary>
        public bool TryCostMoney(int moneyCost)
        {
            if (Money >= moneyCost)
            {
                Sound.Ins.PlaySound(SoundType.CostMoney);
                Money -= moneyCost;
                return true;
            }

            return false;
        }

        public void AddMoney(int amount)
        {
            // Money is clamped at 0, so a large negative amount empties the wallet rather than going
            // negative.
            Money = Math.Max(0, Money + amount);
            // The sound follows the sign of the requested amount, not the actual change, so taking
            // money from an empty wallet still plays the cost sound.
            if (amount > 0)
            {
                Sound.Ins.PlaySound(SoundType.Money);
            }
            else if (amount < 0)
            {
                Sound.Ins.PlaySound(SoundType.CostMoney);
            }
        }

        /// <summary>
        /// The boss is on the last layer of each section, which is layer 25 with the value
        /// InitSection sets.
        /// </summary>
        public bool IsBossLayer()
        {
            return CurLayerIndex == LayerCountInSection;
        }

        public bool IsEndLayer()
        {
            return CurLayerIndex == LayerCountInSection && SectionIndex == 3;
        }

        /// <summary>
        /// Picks the node types offered on the current layer. The boss layer gets one slot; other
        /// layers get a weighted draw for the first slot and a second draw among the remaining
        /// types. Every returned type is added to appearedNodeTypes.
        /// </summary>
        public ChoiceNodeType[] GetCurrentLevelNodeTypes()
        {
            ChoiceNodeType[] nodeTypes = new ChoiceNodeType[2];
            if (IsBossLayer())
            {
                // The single slot keeps the default ChoiceNodeType value.
                nodeTypes = new ChoiceNodeType[1];
            }
            else
            {
                float randomValue = UnityEngine.Random.value;
                float randomValueCursor = 0;
                var availConfigs = new List<MapNodeConfigLister.MapNodeConfig>();
                // Checked once before the loop. 挑战学习 is left out when no challenge would be found
                // at the current difficulty.
                bool hasNextChallenge = HasNextChallenge();
                foreach (var config in GameManager.Ins.MapNodeConfigLister.Configs)
                {
                    if (config.CanAppearRepeatedly || !appearedNodeTypes.Contains(config.NodeType))
                    {
                        //没有下个挑战时，选项里去掉挑战学习
                        if (config.NodeType == ChoiceNodeType.挑战学习 && !hasNextChallenge)
                        {
                            continue;
                        }

                        availConfigs.Add(config);
                    }
                }

                float expectedAppearCountTotal = 0;
                foreach (var config in availConfigs)
                {
                    expectedAppearCountTotal += config.ExpectedAppearCount;
                }

                foreach (var config in availConfigs)
                {
                    // Divides each weight by the sum to get a probability, which is stored on the
                    // shared config objects. For example, ExpectedAppearCount values of 2, 1 and 1
                    // give 0.5, 0.25 and 0.25.
                    config.AppearProba = config.ExpectedAppearCount / expectedAppearCountTotal;
                }

                // On layers 1 to 3 the first choice is forced to the challenge node, unless that
                // type was filtered out.
                if (CurLayerIndex <= 3 && availConfigs.Exists(c => c.NodeType == ChoiceNodeType.挑战学习))
                {
                    nodeTypes[0] = ChoiceNodeType.挑战学习; //开局必定是挑战学习
                }
                else
                {
                    // Walks the running total of probabilities until the random value falls inside
                    // one. With 0.5, 0.25, 0.25 and a value of 0.6: 0.6 > 0.5, so the cursor moves
                    // to 0.5, and then 0.6 <= 0.75 picks the second type.
                    foreach (var config in availConfigs)
                    {
                        if (randomValue <= config.AppearProba + randomValueCursor)
                        {
                            nodeTypes[0] = config.NodeType;
                            break;
                        }
                        else
                        {
                            randomValueCursor += config.AppearProba;
                        }
                    }
                }


                // The second draw skips the first type and rescales the others by dividing each by
                // 1 minus the first type's share.
                float firstNodeOriginProba = availConfigs.Find(c => c.NodeType == nodeTypes[0]).AppearProba;
                randomValueCursor = 0;
                randomValue = UnityEngine.Random.value;
                foreach (var config in availConfigs)
                {
                    if (config.NodeType != nodeTypes[0])
                    {
                        // For example, if the first type had 0.25, the remaining 0.5 and 0.25
                        // become 0.667 and 0.333; a value of 0.7 passes the first of these and
                        // lands in the second.
                        float proba = config.AppearProba / (1 - firstNodeOriginProba);
                        if (randomValue <= proba + randomValueCursor)
                        {
                            nodeTypes[1] = config.NodeType;
                            break;
                        }
                        else
                        {
                            randomValueCursor += proba;
                        }
                    }
                }

                // When 挑战学习 is drawn second it moves to the first slot, so whenever it is offered
                // it comes first.
                if (nodeTypes[1] == ChoiceNodeType.挑战学习)
                {
                    var temp = nodeTypes[0];
                    nodeTypes[0] = nodeTypes[1];
                    nodeTypes[1] = temp;
                }
            }

            // Recording both types here is what lets later layers in the section skip types that
            // may not repeat.
            foreach (var nodeType in nodeTypes)
            {
                appearedNodeTypes.Add(nodeType);
            }

            return nodeTypes;
        }

        /// <summary>
        /// Picks a random technic not yet offered in this run from a pool that widens with the
        /// section. Section 1 allows Frequency 1, section 2 allows 1 to 2, and section 3 allows 1
        /// to 3. The pick is recorded so later calls leave it out.
        /// </summary>
        public TechnicsDef GetNextTechnics()
        {
            var technicsDefs = GameManager.Ins.TechnicsDefLister.TechnicsDefs.Where(def =>
                (SectionIndex == 1 && def.Frequency == 1 ||
                 SectionIndex == 2 && def.Frequency >= 1 && def.Frequency <= 2 ||
                 SectionIndex == 3 && def.Frequency >= 1 && def.Frequency <= 3) &&
                !appearedTechnics.Contains(def.Name)).ToList();
            var currentTechnicsDef = technicsDefs[UnityEngine.Random.Range(0, technicsDefs.Count)];
            appearedTechnics.Add(currentTechnicsDef.Name);
            return currentTechnicsDef;
        }

        /// <summary>
        /// Returns true only when the run is lost. If patience is above zero it returns false at
        /// once. At zero or below it first uses up a Technics_重获新生, then may offer an ad revive,
        /// and reports a loss only when neither applies or the player declines.
        /// </summary>
        public async Task<bool> CheckGameLose()
        {
            if (IsCheckingGameLose)
            {
                Debug.LogError("cannot check game lose when is checking");
                return false;
            }

            IsCheckingGameLose = true;
            if (Patience <= 0)
            {
                Technics_重获新生 technics = TechnicsManager.GetTechnics<Technics_重获新生>();
                if (technics != null)
                {
                    await TechnicsManager.NotifyApply(technics);
                    await TechnicsManager.RemoveTechnics(technics);
                    // Adds the difference needed to reach 60% of the maximum. For example, with
                    // PatienceMax 50 and Patience 0 this calls AddPatience(30), which leaves
                    // Patience at 30.
                    AddPatience(Mathf.RoundToInt(0.6f * PatienceMax) - Patience);
                    IsCheckingGameLose = false;
                    return false;
                }

                // Set before the dialog opens, and it stays true if the loss is accepted or no ad
                // is available.
                IsGameLosing = true;
                var battle = GameManager.Ins.Battle;
                // An ad revive is offered at most once per challenge. HasRevivedByChallengeDef is
                // static, so it outlives the new GameData that RestartBattle loads.
                if (Ad.Ins.CanShowAd() &&
                    !(battle != null && HasRevivedByChallengeDef == battle.CurChallengeDef))
                {
                    var reviveConfirmed = await Dialog_Confirm2.Create()
                        .SetTitle("游戏复活？")
                        .SetContent(battle != null ? "你的耐心消耗完了，游戏即将失败。\n看一次广告，耐心值可恢复到满，并重新挑战学习此知识点" : "你的耐心消耗完了，游戏即将失败。\n看一次广告，耐心值可恢复到满")
                        .SetConfirmText("复活")
                        .SetCancelText("接受失败")
                        .WaitForDone();
                    if (reviveConfirmed)
                    {
                        if (battle != null)
                        {
                            HasRevivedByChallengeDef = battle.CurChallengeDef;
                            await Ad.Ins.ShowAd();
                            // RestartBattle loads a fresh GameData into GameManager and starts a
                            // new battle, so this instance and the captured battle are no longer
                            // live; the old battle is stopped afterwards.
                            GameManager.Ins.RestartBattle(true);
                            IsCheckingGameLose = false;
                            battle.StopAndExit();
                        }
                        else
                        {
                            await Ad.Ins.ShowAd();
                            // Outside a battle the revive refills patience and the run is no
                            // longer losing, so the next save keeps it.
                            Patience = PatienceMax;
                            IsGameLosing = false;
                        }

                        IsCheckingGameLose = false;
                        return false;
                    }
                }

                // Reached when no ad can be shown, the ad was already used for this challenge, or
                // the player declined.
                IsCheckingGameLose = false;
                return true;
            }

            IsCheckingGameLose = false;
            return false;
        }

        /// <summary>
        /// Raises the difficulty by 0.5 without choosing or recording a challenge.
        /// </summary>
        public void ShowNextChallenge()
        {
            challengeDifficulty += 0.5f;
        }

        /// <summary>
        /// On the boss layer the boss always counts as available. Otherwise it asks the lister at
        /// the current difficulty, without the 0.5 step that GetNextChallenge adds, and records
        /// nothing.
        /// </summary>
        public bool HasNextChallenge()
        {
            if (IsBossLayer())
            {
                return true;
            }

            var challengeDef = GameManager.Ins.ChallengeLister.GetChallengeDefByDifficulty(challengeDifficulty,
                appearedChallenges);
            return challengeDef != null;
        }

        /// <summary>
        /// On the boss layer it returns the section's boss without changing the difficulty or the
        /// appeared list. Otherwise the difficulty rises by 0.5 before the lookup; at the start of
        /// section 2, for example, the first lookup uses 16.5. Throws when no challenge is found.
        /// </summary>
        public ChallengeDef GetNextChallenge()
        {
            if (IsBossLayer())
            {
                return GameManager.Ins.ChallengeLister.GetBossChallengeDef(SectionIndex);
            }

            challengeDifficulty += 0.5f;
            var challengeDef = GameManager.Ins.ChallengeLister.GetChallengeDefByDifficulty(challengeDifficulty,
                appearedChallenges);
            if (challengeDef == null)
            {
                throw new Exception("No Available Challenges!");
            }

            appearedChallenges.Add(challengeDef);
            return challengeDef;
        }

        /// <summary>
        /// Takes a random-state snapshot, then moves one layer forward or, from the boss layer,
        /// into the next section at layer 1, and saves. On the final boss layer of section 3
        /// nothing moves forward, but the save still happens.
        /// </summary>
        public void EnterNextLevel()
        {
            storeRandomState = Random.state;
            if (CurLayerIndex == LayerCountInSection)
            {
                EnterNextSection();
            }
            else
            {
                CurLayerIndex++;
            }

            GameManager.Ins.SaveGameData();
        }

        public ChallengeDef GetCurrentChallengeDef()
        {
            return GameManager.Ins.ChallengeLister.GetChallengeDefById(CurBattleChallengeId);
        }

        /// <summary>
        /// Holds the challenge whose battle last used an ad revive; being static, it outlives
        /// GameData instances.
        /// </summary>
        private static ChallengeDef HasRevivedByChallengeDef = null;

        /// <summary>
        /// Marks a battle as in progress and saves before it starts, along with the random state,
        /// so both GameManager.RestartBattle and a later load begin from this point.
        /// IsContinueBattle is true only when EndBattle never cleared the previous battle id.
        /// </summary>
        public void BeginBattle(ChallengeDef challengeDef)
        {
            storeRandomState = Random.state;
            IsContinueBattle = !string.IsNullOrEmpty(CurBattleChallengeId);
            CurBattleChallengeId = challengeDef.ChallengeId;
            GameManager.Ins.SaveGameData();
        }

        public void EndBattle()
        {
            // Not saved here; the id leaves the file at the next save.
            CurBattleChallengeId = "";
        }

        /// <summary>
        /// At section 3 nothing changes, so the run stays on the final layer.
        /// </summary>
        private void EnterNextSection()
        {
            if (SectionIndex != 3)
            {
                SectionIndex++;
                InitSection();
            }
        }

        /// <summary>
        /// Losses are ignored completely while CheatPatience is set. The result stays between 0 and
        /// PatienceMax: with PatienceMax 50 and Patience 45, adding 10 gives 50 and subtracting 60
        /// gives 0.
        /// </summary>
        public void AddPatience(int addNum)
        {
            if (addNum < 0 && CheatPatience)
            {
                return;
            }
            if (addNum < 0)
            {
                Sound.Ins.PlaySound(SoundType.Injured);
            }
            else if (addNum > 0)
            {
                Sound.Ins.PlaySound(SoundType.Heal);
            }
            Patience = Math.Max(Math.Min(PatienceMax, Patience + addNum), 0);
        }

        /// <summary>
        /// Raising the maximum raises current patience by the same amount, while lowering it only
        /// clamps current patience down. For example, with max 50 and patience 20, -40 gives max 10
        /// and patience 10, and +10 gives max 60 and patience 30.
        /// </summary>
        public void AddPatienceMax(int addNum)
        {
            if (addNum < 0)
            {
                Sound.Ins.PlaySound(SoundType.Injured);
            }
            else if (addNum > 0)
            {
                Sound.Ins.PlaySound(SoundType.Heal);
            }
            PatienceMax = Math.Max(0, PatienceMax + addNum);
            Patience = Math.Max(Math.Min(PatienceMax, Patience + (addNum > 0 ? addNum : 0)), 0);
        }

        /// <summary>
        /// Sets the value directly, with no clamping of Patience and no sound.
        /// </summary>
        public void HackSetPatienceMax(int patienceMax)
        {
            PatienceMax = patienceMax;
        }

        /// <summary>
        /// Sets patience directly, bypassing CheatPatience, the clamp and the sounds; RestartBattle
        /// uses it to refill patience to the maximum.
        /// </summary>
        public void HackSetPatience(int patience)
        {
            Patience = patience;
        }
    }
}
