using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using IL;
using SelroVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zero;

namespace Tests
{
    /// <summary>
    /// Drives the game as a player would: starts ILMain with a save folder, steps the player loop,
    /// clicks buttons and drags panels.
    /// </summary>
    public static class Driver
    {
        public static string SaveDir;

        public static GameManager Game => GameManager.Ins;
        public static GameData Data => GameManager.Ins.GameData;

        /// <summary>
        /// Starts the game from ILMain as the engine would; with no folder given, in a new empty one.
        /// </summary>
        public static void Start(string saveDir = null)
        {
            GameManager.ResetIns();
            UIManager.ResetIns();
            Sound.ResetIns();
            Ad.ResetIns();
            // A new start is a new process: the revive offered once per challenge is offered again.
            typeof(GameData).GetField("HasRevivedByChallengeDef", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PlayerLoop.Reset();
            SaveDir = saveDir ?? Directory.CreateTempSubdirectory("game").FullName;
            Application.persistentDataPath = SaveDir;
            Runtime.Ins.localResDir = Path.Combine(AppContext.BaseDirectory, "res");
            ILMain.Main();
            Until(() => View<Panel_GameStartMenu>() != null);
        }

        public static T View<T>() where T : AView => UIManager.Ins.GetView<T>();

        /// <summary>
        /// Runs frames until the condition holds; fails on a time-out or on any error the game logged.
        /// </summary>
        public static void Until(Func<bool> condition, double maxSeconds = 30)
        {
            var held = PlayerLoop.RunUntil(condition, maxSeconds);
            NoErrors();
            Assert.True(held, "timed out");
        }

        /// <summary>
        /// Runs frames for the given real time.
        /// </summary>
        public static void Wait(double seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            Until(() => clock.Elapsed.TotalSeconds > seconds);
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                PlayerLoop.Step();
            NoErrors();
        }

        public static void NoErrors() => Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));

        /// <summary>
        /// The active child of that name, without creating one as a placeholder lookup would.
        /// </summary>
        public static Transform Child(Transform parent, string name)
        {
            foreach (var part in name.Split('/'))
            {
                parent = Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
                    .LastOrDefault(t => t.name == part && t.gameObject.activeSelf);
                if (parent == null) return null;
            }
            return parent;
        }

        /// <summary>
        /// An open dialog, by its prefab name.
        /// </summary>
        public static Transform Dialog(string prefabName) => Child(UIManager.Ins.Root, prefabName + "(Clone)");

        public static string Text(Transform t, string path = null) => (path == null ? t : t.Find(path)).GetComponent<Text>().text;

        public static Transform WaitDialog(string name, string title = null)
        {
            Until(() => Dialog(name) != null && (title == null || Text(Dialog(name), "Panel/Title") == title));
            return Dialog(name);
        }

        public static void DragOption(string name) => Drag(View<Panel_GameStartMenu>().transform.Find("Options/" + name).gameObject, new Vector2(0, 300));

        public static bool Playing(string source) =>
            ((Transform)typeof(Sound).GetField("transform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Sound.Ins))
                .Find(source).GetComponent<AudioSource>().isPlaying;

        public static void Click(Transform button) => button.GetComponent<Button>().onClick.Invoke();

        public static void Click(Transform parent, string path) => Click(Child(parent, path) ?? parent.Find(path));

        public static void Tap(Transform target) =>
            PointerClickEventListener.Get(target.gameObject).OnPointerClick(new PointerEventData { pointerId = 1 });

        /// <summary>
        /// Pointer down, begin drag, drag by the offset, end drag, pointer up, as the event system
        /// sends them.
        /// </summary>
        public static void Drag(GameObject panel, Vector2 offset)
        {
            var e = new PointerEventData { pointerId = 1, position = Vector2.zero };
            PointerDownEventListener.Get(panel).OnPointerDown(e);
            PointerBeginDragEventListener.Get(panel).OnBeginDrag(e);
            e.position = offset * GameManager.Ins.CanvasScaleFactor;
            PointerDragEventListener.Get(panel).OnDrag(e);
            PointerEndDragEventListener.Get(panel).OnEndDrag(e);
            PointerUpEventListener.Get(panel).OnPointerUp(e);
        }

        public static string SavedGame => File.ReadAllText(Path.Combine(SaveDir, "gameData.json"));
        public static bool HasSavedGame => File.Exists(Path.Combine(SaveDir, "gameData.json"));

        public static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(target);

        public static Battle CurBattle => GameManager.Ins.Battle;

        public static void NewGame()
        {
            DragOption("NewGame");
            Until(() => View<Main>() != null && View<Main>().transform.Find("Choices").childCount == 2);
        }

        /// <summary>
        /// Clicks a choice node's button on the map (index 0: the left node).
        /// </summary>
        public static void ChooseNode(int index, string button = "Button") =>
            Click(View<Main>().transform.Find("Choices").GetChild(index), button);

        /// <summary>
        /// Starts a new game and takes its first challenge, then waits for the first player turn.
        /// </summary>
        public static void StartBattle()
        {
            Start();
            NewGame();
            ChooseNode(0);
            WaitForPlayerTurn();
        }

        static bool PlayerMayAct => CurBattle.CurStatus == BattleStatus.PlayerPlay && CurBattle.PanelBattle.transform.Find("EndTurn/YourTurn").GetComponent<UnityEngine.UI.Button>().interactable;

        public static void WaitForPlayerTurn() => Until(() => CurBattle != null && PlayerMayAct);

        static List<Panel_Card> HandPanels => Field<List<Panel_Card>>(CurBattle.PanelBattle.ShowingCards, "PanelCards");

        public static Panel_Card HandPanel(Card card) => HandPanels.First(p => p.Card == card);

        public static Panel_Enemy EnemyPanel(Enemy enemy) =>
            Field<List<Panel_Enemy>>(CurBattle.PanelBattle.PanelEnemyList, "PanelEnemies").First(p => p.CurEnemy == enemy);

        static Vector3 Centre(RectTransform t)
        {
            var corners = new Vector3[4];
            t.GetWorldCorners(corners);
            return (corners[0] + corners[2]) / 2;
        }

        public static bool InHand(Card card) => HandPanels.Any(p => p.Card == card);

        /// <summary>
        /// Drags a hand card onto a topic (a study card) or above the line (any other card).
        /// </summary>
        public static void DragCard(Card card, Enemy target = null)
        {
            var panel = HandPanel(card).rectTransform;
            Drag(panel.gameObject, target == null ? new Vector3(0, 400) : Centre(EnemyPanel(target).rectTransform) - Centre(panel));
        }

        /// <summary>
        /// Plays a hand card by drag, then waits until the play has settled.
        /// </summary>
        public static void PlayCard(Card card, Enemy target = null)
        {
            DragCard(card, target);
            WaitForPlayerTurn();
            Until(() => !CurBattle.CardManager.HandCards.Contains(card) || InHand(card));
        }

        public static void EndTurn()
        {
            Click(CurBattle.PanelBattle.transform, "EndTurn/YourTurn");
            Until(() => CurBattle == null || CurBattle.CurStatus != BattleStatus.PlayerPlay);
            Until(() => CurBattle == null || PlayerMayAct);
        }
    }
}
