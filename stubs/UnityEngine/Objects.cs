// Stands in for the Unity engine: objects, the scene tree, components and their lifetime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;

        public virtual string name { get => objName; set => objName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null ? Dead(b) : b is null ? Dead(a) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject g)
                return (T)(Object)g.Clone(parent);
            if (original is Component c)
                return (T)(Object)c.gameObject.Clone(parent).components[c.gameObject.components.IndexOf(c)];
            var copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            if (copy is Material m)
                m.floats = new Dictionary<int, float>(m.floats);
            return (T)copy;
        }

        /// <summary>
        /// Destruction happens at once here: the object leaves its lists and OnDisable and
        /// OnDestroy run during this call, unlike Unity, which delays the actual destruction until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (Dead(o))
                return;
            if (o is GameObject g)
                g.DestroyTree(true);
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.Kill();
            }
            else
                o.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in GameObject.roots.ToArray())
            {
                var found = g.FindInTree(typeof(T), false);
                if (found != null)
                    return (T)(Object)found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        // Set on prefab placeholders: missing children and components are made at first lookup.
        internal bool fromPrefab;
        // Set on a loaded prefab asset: kept out of the scene, so never active and never updated.
        internal bool asset;
        bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            SyncTree();
        }

        internal void SyncTree()
        {
            foreach (var c in components.ToArray())
                (c as MonoBehaviour)?.Sync();
            foreach (var t in transform.children.ToArray())
                t.gameObject.SyncTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                PlayerLoop.behaviours.Add(b);
                b.Sync();
            }
            return c;
        }

        static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            // On a prefab placeholder, a missing component type that can be added is added and
            // returned here, where Unity's GetComponent returns null.
            return fromPrefab && CanAdd(type) ? AddComponent(type) : null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = FindInTree(typeof(T), includeInactive);
            // As with GetComponent, a placeholder that lacks the type in its whole tree gets it
            // added to itself, where Unity returns null.
            return (T)(object)(found ?? (fromPrefab && CanAdd(typeof(T)) ? AddComponent(typeof(T)) : null));
        }

        internal Component FindInTree(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            foreach (var c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            foreach (var t in transform.children)
            {
                var found = t.gameObject.FindInTree(type, includeInactive);
                if (found != null)
                    return found;
            }
            return null;
        }

        // Deep copy: the tree and its components (each a memberwise copy given to its new owner).
        internal GameObject Clone(Transform parent)
        {
            var copy = CopyTree(parent);
            copy.name = name + "(Clone)";
            copy.SyncTree();
            return copy;
        }

        GameObject CopyTree(Transform parent)
        {
            var copy = new GameObject(name) { fromPrefab = fromPrefab, active = false };
            transform.CopyTo(copy.transform);
            copy.transform.SetParent(parent);
            foreach (var c in components)
            {
                if (c is Transform)
                    continue;
                var cc = c.Copy(copy);
                copy.components.Add(cc);
                if (cc is MonoBehaviour b)
                    PlayerLoop.behaviours.Add(b);
            }
            foreach (var t in transform.children)
                t.gameObject.CopyTree(copy.transform);
            copy.active = active;
            return copy;
        }

        internal void DestroyTree(bool detach)
        {
            if (destroyed)
                return;
            if (active)
            {
                active = false;
                SyncTree();
            }
            foreach (var t in transform.children.ToArray())
                t.gameObject.DestroyTree(false);
            foreach (var c in components.ToArray())
                c.Kill();
            destroyed = true;
            if (detach)
            {
                transform.SetParent(null);
                roots.Remove(this);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        // The copy Instantiate makes; components holding lists or events give the copy its own.
        internal virtual Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, started, isOn;

        internal override Component Copy(GameObject owner)
        {
            var b = (MonoBehaviour)base.Copy(owner);
            b.awoken = b.started = b.isOn = false;
            return b;
        }

        // Brings Awake/OnEnable/OnDisable in line with the object's state, as Unity calls them.
        internal void Sync()
        {
            if (destroyed)
                return;
            bool live = gameObject.activeInHierarchy;
            if (live && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (live && enabled && !isOn && !destroyed)
            {
                isOn = true;
                Call("OnEnable");
            }
            else if ((!live || !enabled) && isOn)
            {
                isOn = false;
                Call("OnDisable");
            }
            if (!live)
                StopAllCoroutines();
        }

        internal void Tick()
        {
            if (!isOn || destroyed)
                return;
            if (!started)
            {
                started = true;
                Call("Start");
            }
            if (isOn && !destroyed)
                Call("Update");
        }

        internal override void Kill()
        {
            if (destroyed)
                return;
            if (isOn)
            {
                isOn = false;
                Call("OnDisable");
            }
            if (awoken)
                Call("OnDestroy");
            StopAllCoroutines();
            PlayerLoop.behaviours.Remove(this);
            base.Kill();
        }

        void Call(string method)
        {
            var m = PlayerLoop.FindMessage(GetType(), method);
            if (m == null)
                return;
            try
            {
                m.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            PlayerLoop.coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co != null)
                co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in PlayerLoop.coroutines)
                if (co.owner == (object)this)
                    co.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal bool done;

        internal bool Ready(bool endOfFrame) => !done && (wait is WaitForEndOfFrame) == endOfFrame && wait switch
        {
            WaitForSeconds => Time.time >= resumeAt,
            Coroutine c => c.done,
            _ => true,
        };

        internal void Resume()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            wait = routine.Current is IEnumerator inner ? owner.StartCoroutine(inner) : routine.Current;
            if (wait is WaitForSeconds w)
                resumeAt = Time.time + w.seconds;
        }
    }
}
