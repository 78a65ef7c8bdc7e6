/*
 * A singleton that owns the view layer under the UI panel root and opens or fetches registered
 * views through it. Init builds the layer and helper view only on its first call; later calls only
 * replace Root and keep the first layer.
 */
using SelroVan;
using Zero;
using UnityEngine;
namespace IL
{
    public class UIManager : ASingleton<UIManager>
    {
        private PluralViewLayer layer;

        public HelperView HelperView;

        public Transform Root;
        public void Init(Transform root)
        {
            if (layer == null)
            {
                layer = new PluralViewLayer(root.gameObject);
                HelperView = new HelperView();
                HelperView.SetGameObject(root.gameObject);
            }
            Root = root;
        }

        public T Open<T>(object data = null) where T : AView
        {
            // data is passed to the view layer unchanged; Init must have run first.
            return layer.Show<T>(data);
        }

        public T GetView<T>() where T : AView
        {
            return layer.GetView<T>();
        }
    }
}
