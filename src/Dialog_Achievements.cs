using System.Linq;
using SelroVan;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
	/// <summary>
	/// 成就面板
	/// </summary>
	public class Dialog_Achievements : Dialog
	{
		public static Dialog_Achievements Create()
		{
			return CreateDialog<Dialog_Achievements>( "Achievements" );
		}


		protected override void OnInit()
		{
			var content = GetChildComponent<Transform>( "Panel/ListView/Viewport/Content" );
			// The first child is the template; it is cloned for each entry and left in place.
			var item = content.GetChild( 0 );
			// Achieved entries come first, keeping the original order within each group.
			var list = GameManager.Ins.UserData.AllAchievements.OrderBy( a => a.IsAchieved ? 0 : 1 ).ToList();
			foreach ( var achievement in list )
			{
				var a = Object.Instantiate( item, content );
				a.Find( "Name" ).GetComponent<Text>().text = achievement.Name;
				a.Find( "Desc" ).GetComponent<Text>().text = achievement.Desc;
				a.Find( "UnlockBack" ).gameObject.SetActive( achievement.IsAchieved );
				a.Find( "Unlock" ).gameObject.SetActive( achievement.IsAchieved );
				a.Find( "LockBack" ).gameObject.SetActive( !achievement.IsAchieved );
				a.Find( "Lock" ).gameObject.SetActive( !achievement.IsAchieved );
				// Clones are activated explicitly since the template may be inactive.
				a.gameObject.SetActive( true );
			}
			GetChildComponent<Button>( "Panel/Close" ).onClick.AddListener( () =>
			{
				Close();
			} );
			// The count uses the same list as the rows, so the title matches what is shown.
			int cnt = list.Sum( a => a.IsAchieved ? 1 : 0 );
			GetChildComponent<Text>( "Panel/Title/Text" ).text = $"成就({cnt}/{list.Count})";
		}
	}
}
