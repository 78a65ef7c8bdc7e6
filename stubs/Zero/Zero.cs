// Replaces the parts of the Zero framework the game calls: ResMgr, Runtime, ILBridge, pointer listeners, ColorBindingData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Zero
{
    public sealed class Runtime
    {
        public static Runtime Ins { get; } = new Runtime();
        public string localResDir = Path.Combine(AppContext.BaseDirectory, "res");
    }

    // Prefabs are placeholders: a blank GameObject named after the prefab, with the children and
    // components listed in res/prefabs/<folder>/<name>.txt (a child path a line, then type names).
    public sealed class ResMgr
    {
        public static ResMgr Ins { get; } = new ResMgr();
        readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public T Load<T>(string folder, string name) where T : Object
        {
            var key = folder + "/" + name;
            if (!loaded.TryGetValue(key, out var prefab))
                loaded[key] = prefab = Build(key, name);
            return (T)(Object)prefab;
        }

        static GameObject Build(string key, string name)
        {
            var root = new GameObject(name) { fromPrefab = true, asset = true };
            GameObject.roots.Remove(root);
            var file = Path.Combine(Runtime.Ins.localResDir, "prefabs", key + ".txt");
            if (!File.Exists(file))
                return root;
            var types = typeof(GameObject).Assembly.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
            foreach (var line in File.ReadAllLines(file))
            {
                // Trailing words naming a component type are components; the rest is the path ("Scroll View").
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
                var added = new List<Type>();
                Type type;
                while (words.Count > 1 && (type = types.Find(t => t.Name == words[^1])) != null)
                {
                    added.Insert(0, type);
                    words.RemoveAt(words.Count - 1);
                }
                if (words.Count == 0)
                    continue;
                var child = root.transform.Find(string.Join(" ", words)).gameObject;
                foreach (var t in added)
                    child.AddComponent(t);
            }
            return root;
        }
    }

    public abstract class ASingletonMonoBehaviour<T> : MonoBehaviour where T : ASingletonMonoBehaviour<T>
    {
        static T ins;

        // Made on first use, and again after it is destroyed.
        public static T Ins => ins != null ? ins : ins = new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public sealed class ILBridge : ASingletonMonoBehaviour<ILBridge>
    {
        public event Action onUpdate;

        void Update() => onUpdate?.Invoke();
    }

    public abstract class PointerEventListener<T> : MonoBehaviour where T : PointerEventListener<T>
    {
        public Action<PointerEventData> onEvent;

        public static T Get(GameObject gameObject)
        {
            var listener = gameObject.GetComponent<T>();
            return listener != null ? listener : gameObject.AddComponent<T>();
        }

        protected void Raise(PointerEventData eventData) => onEvent?.Invoke(eventData);

        internal override Component Copy(GameObject owner)
        {
            var copy = (T)base.Copy(owner);
            copy.onEvent = null;
            return copy;
        }
    }

    public sealed class PointerClickEventListener : PointerEventListener<PointerClickEventListener>, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData) => Raise(eventData);
    }

    public sealed class PointerDownEventListener : PointerEventListener<PointerDownEventListener>, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData) => Raise(eventData);
    }

    public sealed class PointerUpEventListener : PointerEventListener<PointerUpEventListener>, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData) => Raise(eventData);
    }

    public sealed class PointerBeginDragEventListener : PointerEventListener<PointerBeginDragEventListener>, IBeginDragHandler
    {
        public void OnBeginDrag(PointerEventData eventData) => Raise(eventData);
    }

    public sealed class PointerDragEventListener : PointerEventListener<PointerDragEventListener>, IDragHandler
    {
        public void OnDrag(PointerEventData eventData) => Raise(eventData);
    }

    public sealed class PointerEndDragEventListener : PointerEventListener<PointerEndDragEventListener>, IEndDragHandler
    {
        public void OnEndDrag(PointerEventData eventData) => Raise(eventData);
    }

    // The colours a prefab binds by key; a placeholder binds none, so every key gives plain white.
    public sealed class ColorBindingData : Component
    {
        public Color[] Find(string key) => new[] { Color.white };
    }
}
