/*
 * Base for dialogs: each prefab is loaded once from Prefabs/Dialog into a static cache keyed by
 * name. It is then instantiated under the UI root and bound to a new view instance.
 */
using System.Collections.Generic;
using Zero;
using UnityEngine;

namespace IL
{
	public class Dialog : SelroVan.AView
	{
		/// <summary>
		/// Shared by all dialog types and never cleared here, so each prefab name is loaded at most
		/// once.
		/// </summary>
		private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		protected static GameObject CreateDialogGameObject( string prefabName )
		{
			if ( !prefabs.ContainsKey( prefabName ) )
				prefabs[prefabName] = ResMgr.Ins.Load<GameObject>( "Prefabs/Dialog", prefabName );
			return Object.Instantiate( prefabs[prefabName], UIManager.Ins.Root );
		}

		protected static T CreateDialog<T>( string prefabName ) where T : Dialog, new()
		{
			var dialog = new T();
			dialog.SetGameObject( CreateDialogGameObject( prefabName ) );
			return dialog;
		}

		protected void Close()
		{
			Sound.Ins.PlaySound( SoundType.Close );
			Destroy();
		}
	}
}
