/*
 * Maps each view type to its prefab's folder and name plus a constructor. Create loads that prefab
 * through ResMgr, instantiates it under the given parent, builds the view and hands it to
 * beforeInit. Only then does it bind the view with SetGameObject, which runs OnInit and, for
 * non-null data, OnData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zero;

namespace SelroVan
{
    /// <summary>
    /// Ties each view type to its prefab, and creates views from it.
    /// </summary>
    public static class ViewFactory
    {
        private static readonly Dictionary<Type, (string folder, string prefabName, Func<AView> create)> registry =
            new Dictionary<Type, (string, string, Func<AView>)>();

        public static void Register<T>(string folder, string prefabName) where T : AView, new()
        {
            // Registering a type again replaces its earlier entry.
            registry[typeof(T)] = (folder, prefabName, () => new T());
        }

        public static T Create<T>(Transform parent, object data = null, Action<AView> beforeInit = null) where T : AView
        {
            // An unregistered T throws KeyNotFoundException here, before anything is instantiated.
            var (folder, prefabName, create) = registry[typeof(T)];
            var gameObject = UnityEngine.Object.Instantiate(ResMgr.Ins.Load<GameObject>(folder, prefabName), parent);
            var view = (T)create();
            beforeInit?.Invoke(view);
            view.SetGameObject(gameObject, data);
            return view;
        }
    }
}
