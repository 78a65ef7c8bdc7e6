using System;
using System.Collections;
using UnityEngine;

namespace SelroVan
{
    /// <summary>
    /// A view wraps one GameObject. Views are plain classes, so a small behaviour on the GameObject
    /// tells the view when it is enabled, disabled or destroyed.
    /// </summary>
    public abstract class AView
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get; private set; }
        public RectTransform rectTransform => transform as RectTransform;

        public event Action<AView> onDestroyHandler;

        private ViewBehaviour behaviour;
        private bool isEnabled;
        private bool isDestroyed;

        public void SetGameObject(GameObject gameObject, object data = null)
        {
            this.gameObject = gameObject;
            transform = gameObject.transform;
            behaviour = gameObject.AddComponent<ViewBehaviour>();
            OnInit();
            if (data != null) OnData(data);
            // The view hears of later state changes only after it is ready.
            behaviour.view = this;
            SetEnabled(gameObject.activeInHierarchy);
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnData(object data)
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
            Destroyed();
        }

        private void SetEnabled(bool enabled)
        {
            if (isEnabled == enabled || isDestroyed) return;
            isEnabled = enabled;
            if (enabled) OnEnable();
            else OnDisable();
        }

        private void Destroyed()
        {
            if (isDestroyed) return;
            SetEnabled(false);
            isDestroyed = true;
            onDestroyHandler?.Invoke(this);
        }

        public T CreateViewChild<T>(string childPath, object data = null) where T : AView, new()
        {
            var view = new T();
            view.SetGameObject(GetChildGameObject(childPath), data);
            return view;
        }

        public Transform GetChild(string path) => transform.Find(path);

        public GameObject GetChildGameObject(string path) => GetChild(path).gameObject;

        public T GetChildComponent<T>(string path) where T : Component => GetChild(path).GetComponent<T>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Coroutine StartCoroutine(IEnumerator routine) => behaviour.StartCoroutine(routine);

        /// <summary>
        /// Forwards the GameObject's state to its view. A copy made by Instantiate keeps a
        /// reference to the original view, so only the behaviour on the view's own GameObject
        /// forwards.
        /// </summary>
        private class ViewBehaviour : MonoBehaviour
        {
            public AView view;

            private bool IsOwn => view != null && view.gameObject == gameObject;

            private void OnEnable()
            {
                if (IsOwn) view.SetEnabled(true);
            }

            private void OnDisable()
            {
                if (IsOwn) view.SetEnabled(false);
            }

            private void OnDestroy()
            {
                if (IsOwn) view.Destroyed();
            }
        }
    }
}
