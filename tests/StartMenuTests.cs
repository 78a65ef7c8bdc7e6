/*
 * Drives the game through its start menu, top bar and in-game menu using the Driver helpers, then
 * checks the user data, the selected difficulty, the saved run, the achievement and card lists and
 * the sound switches. Each test begins with Start(), acts by clicking or dragging UI elements
 * found by path, and asserts on the Game, Data and Sound state. A later call to Start(SaveDir)
 * reloads from the same save directory, which shows whether the state written to disk is read
 * back.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using IL;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Driver;

namespace Tests
{
    public class StartMenuTests
    {
        /// <summary>
        /// Looked up again on each access, so after a restart it refers to the start menu panel
        /// that is current at that moment.
        /// </summary>
        static Transform Menu => View<Panel_GameStartMenu>().transform;

        [Fact]
        public void StartCreatesUserDataThenLoadsIt()
        {
            Start();
            var saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(SaveDir, "userData.json")));
            // The saved file has one achievement entry per name in TypeName2Name, and the only
            // unlocked cards are the initial ones.
            Assert.Equal(Game.AchievementLister.TypeName2Name.Count, saved["Achievements"].Count);
            Assert.Equal(Game.InitUnlockedCards.Count, Game.UserData.AllUnlockAndLockCards.Count(kv => kv.Value));
            Assert.True(Playing("Music_Start"));
            // A fresh user has no saved run, so the continue option is not created.
            Assert.Null(Child(Menu, "Options/ContinueGame"));

            // The level is saved before the restart so that the assertion after it can only pass
            // if the value was read back from userData.json.
            Game.UserData.UnlockGameLevel = 3;
            Game.SaveUserData();
            // A device whose locale writes decimals with a comma reads the configs as any other.
            var culture = CultureInfo.CurrentCulture;
            // Cloning the invariant culture gives a writable copy. The separators are then swapped
            // so that a loader using the current culture would read "1.5" differently.
            CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator) = (",", ".");
            try
            {
                Start(SaveDir);
            }
            finally
            {
                // Restoring the culture in finally keeps the comma culture out of later tests even
                // when Start throws.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(3, Game.UserData.UnlockGameLevel);
            // The value 1.5 comes out only if the config numbers were parsed without the comma
            // culture.
            Assert.Equal(1.5f, Game.MapNodeConfigLister.Configs.First(c => c.NodeType == ChoiceNodeType.移除卡牌).ExpectedAppearCount);
        }

        [Fact]
        public void UnlockedLevelsCanBeSelected()
        {
            Start();
            Game.UserData.UnlockGameLevel = 2;
            Click(Menu, "Options/NewGame/GameLevel");
            var content = Dialog("SelectGameLevel").Find("Panel/Scroll View/Viewport/Content");
            Assert.Equal(11, content.childCount);
            // In this list, child 3 selects level 1 and child 2 selects level 2. Both are within
            // the unlocked level 2.
            Click(content.GetChild(3));
            Assert.Equal(1, Game.UserData.SelectedGameLevel);
            Click(content.GetChild(2));
            Assert.Equal(2, Game.UserData.SelectedGameLevel);
            // Picking a level closes the dialog.
            Assert.Null(Dialog("SelectGameLevel"));
            Assert.Equal("难度等级:2", Menu.Find("Options/NewGame/GameLevel/Text").GetComponent<Text>().text);
            // The label still shows the choice after the restart, so the selected level is
            // persisted.
            Start(SaveDir);
            Assert.Equal("难度等级:2", Menu.Find("Options/NewGame/GameLevel/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void NewGameOpensTheMapAndSavesTheRun()
        {
            Start();
            Game.UserData.SelectedGameLevel = 2;
            NewGame();
            Assert.Null(View<Panel_GameStartMenu>());
            Assert.NotNull(View<TopBar>());
            Assert.True(Playing("Music_Main"));
            Assert.False(Playing("Music_Start"));
            var saved = JsonMapper.ToObject(SavedGame);
            Assert.Equal(Game.StartHandCards, saved["AllCards"].Cast<JsonData>().Select(c => (string)c));
            // The run's difficulty is copied from SelectedGameLevel when the game starts.
            Assert.Equal(2, Data.DifficultLevel);

            Game.StartMenu();
            Until(() => View<Panel_GameStartMenu>() != null);
            // With a saved run present, starting a new game asks for confirmation in Confirm2.
            DragOption("NewGame");
            Click(WaitDialog("Confirm2"), "Panel/Cancel");
            // Waiting a few frames gives a wrong scene change time to appear before the menu and
            // Main are checked.
            Frames(5);
            Assert.NotNull(View<Panel_GameStartMenu>());
            Assert.Null(View<Main>());
        }

        [Fact]
        public void ContinueBringsBackTheSavedRun()
        {
            Start();
            NewGame();
            Click(View<Main>().transform, "ChooseInfo/SkipButton");
            // Skipping the first choice moves the run on to layer 2.
            Until(() => Data.CurLayerIndex == 2);
            Start(SaveDir);
            DragOption("ContinueGame");
            Until(() => View<Main>() != null);
            Assert.Equal(2, Data.CurLayerIndex);
        }

        [Fact]
        public void AchievementsAndCardsAreListed()
        {
            Start();
            DragOption("Achievements");
            var items = Dialog("Achievements").Find("Panel/ListView/Viewport/Content");
            // The list holds one child more than there are achievements. The title counts zero
            // earned achievements.
            Assert.Equal(Game.UserData.AllAchievements.Count + 1, items.childCount);
            Assert.Equal($"成就(0/{Game.UserData.AllAchievements.Count})", Dialog("Achievements").Find("Panel/Title/Text").GetComponent<Text>().text);
            Click(Dialog("Achievements"), "Panel/Close");

            DragOption("Cards");
            var cards = Dialog("AllCards").Find("Panel/ListView/Viewport/Content");
            var all = Game.UserData.AllUnlockAndLockCards;
            // Unlocked cards appear as Card(Clone) and locked ones as LockedCard(Clone). Each
            // count must match the dictionary.
            Assert.Equal(all.Count(kv => kv.Value), Enumerable.Range(0, cards.childCount).Count(i => cards.GetChild(i).name == "Card(Clone)"));
            Assert.Equal(all.Count(kv => !kv.Value), Enumerable.Range(0, cards.childCount).Count(i => cards.GetChild(i).name == "LockedCard(Clone)"));
        }

        [Fact]
        public void TopBarOpensTheDeckHelpAndMenu()
        {
            Start();
            NewGame();
            var bar = View<TopBar>().transform;
            Data.AddMoney(7);
            // The two frames let the top bar refresh its money text.
            Frames(2);
            Assert.Equal("7", bar.Find("Content/Money/Number").GetComponent<Text>().text);
            Click(bar, "Content/MyCards");
            Assert.Equal(Data.AllCards.Count, Dialog("CardList").Find("Scroll View/Viewport/Content").childCount);
            Click(Dialog("CardList"), "Button");
            Click(bar, "Content/Help");
            Assert.Equal("游戏帮助", Dialog("Confirm").Find("Panel/Title").GetComponent<Text>().text);
            Click(bar, "Content/Menu");
            Assert.NotNull(Dialog("Menu"));
        }

        [Fact]
        public void InGameMenuTogglesSoundAndLeavesTheRun()
        {
            Start();
            NewGame();
            Click(View<TopBar>().transform, "Content/Menu");
            var menu = Dialog("Menu");
            // Turning music off stops the main track and changes the button label.
            Click(menu, "Panel/Options/Sound/Music");
            Assert.False(Sound.Ins.CanPlayMusic);
            Assert.False(Playing("Music_Main"));
            Assert.Equal("音乐: 关", menu.Find("Panel/Options/Sound/Music").GetComponentInChildren<Text>().text);
            Click(menu, "Panel/Options/Sound/Effect");
            Assert.False(Sound.Ins.CanPlaySound);
            // Saving and exiting returns to the start menu and keeps the run on disk.
            Click(menu, "Panel/Options/SaveAndExit");
            Until(() => View<Panel_GameStartMenu>() != null);
            Assert.Null(View<Main>());
            Assert.True(HasSavedGame);

            Start(SaveDir);
            // Both sound switches survive the restart, so the start music stays silent and sound
            // effects stay off.
            Assert.False(Playing("Music_Start") || Sound.Ins.CanPlaySound);
            DragOption("ContinueGame");
            Until(() => View<Main>() != null);
            Click(View<TopBar>().transform, "Content/Menu");
            Click(Dialog("Menu"), "Panel/Options/GiveUp");
            // Confirming the give-up ends the run on the lose panel and removes the saved game.
            Click(Dialog("Confirm2"), "Panel/Confirm");
            Until(() => View<Panel_GameLose>() != null);
            Assert.False(HasSavedGame);
        }
    }
}
