using UnityEngine;

namespace SelroVan
{
    /// <summary>
    /// Shows views under one root GameObject; subclasses decide how many are kept.
    /// </summary>
    public abstract class AViewLayer
    {
        protected GameObject rootGameObject;

        public AViewLayer(GameObject rootGameObject)
        {
            this.rootGameObject = rootGameObject;
        }

        public T Show<T>(object data = null) where T : AView
        {
            BeforeShow();
            var view = ViewFactory.Create<T>(rootGameObject.transform, data);
            ShowView(view);
            return view;
        }

        protected virtual void BeforeShow()
        {
        }

        protected abstract void ShowView(AView view);

        public abstract void Clear();
    }
}
