/*
 * Keeps every view shown through Show in a list. ShowView, which ViewFactory calls before the
 * view's OnInit, adds the view and subscribes to its destroy event. So a view leaves the list once
 * it is destroyed, whether by Destroy, by Clear or by its GameObject being destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SelroVan
{
    /// <summary>
    /// Keeps every shown view until it is destroyed.
    /// </summary>
    public sealed class PluralViewLayer : AViewLayer
    {
        private readonly List<AView> views = new List<AView>();

        public PluralViewLayer(GameObject rootGameObject) : base(rootGameObject)
        {
        }

        protected override void ShowView(AView view)
        {
            views.Add(view);
            view.onDestroyHandler += OnViewDestroy;
        }

        private void OnViewDestroy(AView view)
        {
            views.Remove(view);
        }

        public T GetView<T>() where T : AView
        {
            // Gives the earliest shown view of type T that is still alive, or null when there is
            // none.
            return views.OfType<T>().FirstOrDefault();
        }

        public override void Clear()
        {
            // Walks a copy, since each Destroy removes that view from the list through
            // OnViewDestroy.
            foreach (var view in views.ToList())
                view.Destroy();
        }
    }
}
