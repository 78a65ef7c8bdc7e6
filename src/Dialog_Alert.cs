/*
 * Alert dialog whose setters return the instance for chaining; clicking anywhere on its root
 * object destroys it and then runs the optional confirm action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zero;

namespace IL
{
	/// <summary>
	/// Alert框。用于直接的警告作用，类似原生alert
	/// </summary>
	public class Dialog_Alert : Dialog
	{
		Text TitleText;
		Text ContentText;
		Action confirmAction;
		public static Dialog_Alert Create()
		{
			return CreateDialog<Dialog_Alert>( "Alert" );
		}

		protected override void OnInit()
		{
			TitleText = GetChildComponent<Text>( "Panel/Title" );
			ContentText = GetChildComponent<Text>( "Panel/Content" );
			// Calls Destroy directly, so unlike Close no sound plays; the action runs after the
			// dialog is gone and is skipped when null.
			PointerClickEventListener.Get( gameObject ).onEvent += _ =>
			{
				Destroy();
				confirmAction?.Invoke();
			};
		}
		public Dialog_Alert SetTitle( string title )
		{
			TitleText.text = title;
			return this;
		}
		public Dialog_Alert SetContent( string content )
		{
			ContentText.text = content;
			return this;
		}
		public Dialog_Alert SetConfirmAction( Action action )
		{
			confirmAction = action;
			return this;
		}
	}
}
