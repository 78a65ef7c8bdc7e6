/*
 * Central singleton that owns the loaded config listers, the player's persistent UserData, the
 * current run's GameData and the active Battle, and switches screens between the start menu, map,
 * battle and end panels. Init loads the configs and user data, then shows the start menu. NewGame
 * and ContinueGame create or load GameData, while BeginBattle and EndBattle wrap a Battle and
 * connect GameRecordManager to it. Run state lives in gameData.json under the persistent data
 * path; SaveGameData rewrites the whole file, and a won or lost run deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelroVan;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
    public class GameManager : ASingleton<GameManager>
    {
        public GameData GameData;
        public Battle Battle;
        public float CanvasScaleFactor;
        ConfigLoader configLoader = new ConfigLoader();

        public CardLister CardLister = new CardLister();

        public EnemyDefLister EnemyDefLister = new EnemyDefLister();
        public EffectDescLister EffectDescLister = new EffectDescLister();
        public MapNodeConfigLister MapNodeConfigLister = new MapNodeConfigLister();
        public TechnicsDefLister TechnicsDefLister = new TechnicsDefLister();
        public ChallengeLister ChallengeLister = new ChallengeLister();
        
        public AchievementLister AchievementLister = new AchievementLister();

        /// <summary>
        /// Card names that GameData.Init uses to build the deck of each new run.
        /// </summary>
        public List<string> StartHandCards = new List<string>();
        public List<string> InitUnlockedCards = new List<string>();

        public UserData UserData;

        /// <summary>
        /// On first launch it writes default user data right away, so the file exists from then on.
        /// </summary>
        private void LoadOrCreateUserData()
        {
            UserData = new UserData();
            string path = Application.persistentDataPath + "/userData.json";
            if (File.Exists(path))
            {
                string content = File.ReadAllText(path);
                JsonData data = JsonMapper.ToObject(content);
                UserData.Load(data);
            }
            else
            {
                UserData.Init();
                SaveUserData();
            }
        }

        public void SaveUserData()
        {
            JsonData data = new JsonData();
            UserData.Save(data);
            string content = data.ToJson();
            File.WriteAllText(Application.persistentDataPath + "/userData.json", content);
        }

        public void Init()
        {
            // Uses the first Canvas found in the scene.
            CanvasScaleFactor = UnityEngine.Object.FindObjectOfType<Canvas>().scaleFactor;
            Debug.Log("CanvasScaleFactor: " + CanvasScaleFactor);
            // Configs are loaded before anything that looks up cards, challenges or technics by
            // name.
            configLoader.LoadAllConfigs();
            LoadOrCreateUserData();
            StartMenu();
        }

        /// <summary>
        /// Reports whether a save can be resumed. It fully loads the file into a throwaway
        /// GameData, which requires the listers to be loaded and also resets Random.state. A save
        /// flagged IsGameLosing is deleted and reported as not loadable.
        /// </summary>
        public bool CanLoadGame()
        {
            string path = Application.persistentDataPath + "/gameData.json";
            if (File.Exists(path))
            {
                string content = File.ReadAllText(path);
                JsonData data = JsonMapper.ToObject(content);
                var gameData = new GameData();
                gameData.Load(data);
                if (gameData.IsGameLosing)
                {
                    DeleteGameData();
                    return false;
                }

                return true;
            }

            return false;
        }

        public void SaveGameData()
        {
            JsonData data = new JsonData();
            GameData.Save(data);
            string content = data.ToJson();
            File.WriteAllText(Application.persistentDataPath + "/gameData.json", content);
        }

        public void DeleteGameData()
        {
            string path = Application.persistentDataPath + "/gameData.json";
            // File.Delete does nothing if the file does not exist.
            File.Delete(path);
        }

        /// <summary>
        /// Replaces GameData with a new instance, so anything still holding the old one sees stale
        /// values.
        /// </summary>
        public bool LoadGameData()
        {
            string path = Application.persistentDataPath + "/gameData.json";
            if (File.Exists(path))
            {
                string content = File.ReadAllText(path);
                JsonData data = JsonMapper.ToObject(content);
                GameData = new GameData();
                GameData.Load(data);
                return true;
            }

            return false;
        }

        /// <summary>
        /// GameData.BeginBattle saves first, so the file holds the pre-battle state that
        /// RestartBattle returns to. Battle needs its panel before Init, and the record callbacks
        /// are attached before Start so the first player turn is counted.
        /// </summary>
        public void BeginBattle(ChallengeDef challengeDef)
        {
            GameData.BeginBattle(challengeDef);
            Battle = new Battle(challengeDef);
            UIManager.Ins.GetView<Main>()?.Destroy();
            Battle.PanelBattle = UIManager.Ins.Open<Panel_Battle>();
            Battle.Init();
            GameData.GameRecordManager.OnBeginBattle(Battle);
            Battle.Start();
        }

        public void EndBattle()
        {
            // Recording is disconnected while Battle is still valid, before End runs and the
            // reference is cleared.
            GameData.GameRecordManager.OnEndBattle(Battle);
            GameData.EndBattle();
            Battle.End();
            Battle = null;
            UIManager.Ins.GetView<Panel_Battle>().Destroy();

            // BeginBattle destroyed Main, so it is reopened before EnterNextLevel is called on it.
            if (UIManager.Ins.GetView<Main>() == null)
            {
                UIManager.Ins.Open<Main>();
            }

            UIManager.Ins.GetView<Main>().EnterNextLevel();
        }

        /// <summary>
        /// Writes nothing itself; resuming depends on the last save.
        /// </summary>
        public void SaveAndExit()
        {
            Battle = null;
            StartMenu();
        }

        /// <summary>
        /// Rebuilds the battle from the save written when it began, so deck, patience and money
        /// return to their values at that point, and fullPatience refills patience after the load.
        /// Clearing the battle id before BeginBattle keeps IsContinueBattle false, and if no
        /// challenge is found nothing restarts.
        /// </summary>
        public void RestartBattle(bool fullPatience = false)
        {
            if (Battle != null)
            {
                Battle.End();
            }

            // The ad just watched to restart or revive stays counted in the reloaded run.
            int watchAdCount = GameData.GameRecordManager.WatchAdCount;
            LoadGameData();
            GameData.GameRecordManager.WatchAdCount = watchAdCount;
            if (fullPatience)
            {
                GameData.HackSetPatience(GameData.PatienceMax);
            }

            ChallengeDef challengeDef = GameData.GetCurrentChallengeDef();
            GameData.EndBattle();
            if (challengeDef != null)
            {
                UIManager.Ins.GetView<Panel_Battle>()?.Destroy();
                BeginBattle(challengeDef);
            }
        }

        /// <summary>
        /// Ends the battle the same way a finished battle ends.
        /// </summary>
        public void SkipBattle()
        {
            EndBattle();
        }

        public void GameLose()
        {
            UIManager.Ins.GetView<Panel_Battle>()?.Destroy();
            UIManager.Ins.GetView<Main>()?.Destroy();

            UIManager.Ins.Open<Panel_GameLose>();
            // Deleting the save stops ContinueGame from resuming a lost run.
            DeleteGameData();
        }

        public void GameWin()
        {
            UIManager.Ins.Open<Panel_GameWin>();
            DeleteGameData();
        }

        public void NewGame()
        {
            UIManager.Ins.GetView<Panel_Battle>()?.Destroy();
            UIManager.Ins.GetView<Main>()?.Destroy();
            // GameData is assigned before Init because Init saves through SaveGameData, which
            // writes this field.
            GameData = new GameData();
            GameData.Init(UserData.SelectedGameLevel);
            UIManager.Ins.Open<Main>().UpdateViews();
            if (UIManager.Ins.GetView<TopBar>() == null)
            {
                UIManager.Ins.Open<TopBar>();
            }

            Sound.Ins.PlayMusic(MusicType.Main);
        }

        public void ContinueGame()
        {
            UIManager.Ins.GetView<Panel_Battle>()?.Destroy();
            UIManager.Ins.GetView<Main>()?.Destroy();
            LoadGameData();
            // Main closes itself in OnInit when it resumes a saved battle; only a map still open
            // draws its nodes.
            UIManager.Ins.Open<Main>();
            UIManager.Ins.GetView<Main>()?.UpdateViews();
            if (UIManager.Ins.GetView<TopBar>() == null)
            {
                UIManager.Ins.Open<TopBar>();
            }

            Sound.Ins.PlayMusic(MusicType.Main);
        }


        /// <summary>
        /// Returning to the menu drops the battle reference without ending the battle or saving.
        /// </summary>
        public void StartMenu()
        {
            UIManager.Ins.GetView<Panel_Battle>()?.Destroy();
            Battle = null;
            UIManager.Ins.GetView<Main>()?.Destroy();
            UIManager.Ins.GetView<TopBar>()?.Destroy();
            UIManager.Ins.Open<Panel_GameStartMenu>();
            Sound.Ins.PlayMusic(MusicType.Start);
        }
    }
}
