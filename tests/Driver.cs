using System;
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
            ASingleton<GameManager>.ResetIns();
            ASingleton<UIManager>.ResetIns();
            ASingleton<Sound>.ResetIns();
            ASingleton<Ad>.ResetIns();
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
    }
}
