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
            // Registered before its OnInit runs, so the view can already be found (and closed) from there.
            return ViewFactory.Create<T>(rootGameObject.transform, data, ShowView);
        }

        protected virtual void BeforeShow()
        {
        }

        protected abstract void ShowView(AView view);

        public abstract void Clear();
    }
}
