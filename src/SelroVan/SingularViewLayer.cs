/*
 * Keeps at most one view in a layer. Showing a new view destroys the previous one. The layer
 * follows the current view's destroy event, so Current becomes null when that view is destroyed
 * elsewhere.
 */
using UnityEngine;

namespace SelroVan
{
    public sealed class SingularViewLayer : AViewLayer
    {
        public AView Current { get; private set; }

        public SingularViewLayer(GameObject rootGameObject) : base(rootGameObject)
        {
        }

        protected override void BeforeShow()
        {
            Clear();
        }

        protected override void ShowView(AView view)
        {
            // Unsubscribing before Destroy stops OnViewDestroy from firing for the view being
            // replaced.
            if (Current != null)
            {
                Current.onDestroyHandler -= OnViewDestroy;
                Current.Destroy();
                Current = null;
            }

            Current = view;
            view.onDestroyHandler += OnViewDestroy;
        }

        private void OnViewDestroy(AView view)
        {
            // Destroy events from views that are no longer current are ignored.
            if (Current == view)
            {
                Current.onDestroyHandler -= OnViewDestroy;
                Current = null;
            }
        }

        public override void Clear()
        {
            if (Current != null)
            {
                Current.onDestroyHandler -= OnViewDestroy;
                Current.Destroy();
                Current = null;
            }
        }
    }
}
