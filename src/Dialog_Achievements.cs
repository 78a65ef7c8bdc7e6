/*
 * Achievements panel: on init it clones a template row once per achievement, achieved ones first,
 * and toggles the lock and unlock visuals. It also wires the close button and titles the panel
 * with the achieved count over the total.
 */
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
			// The first child serves as the template; each clone is activated explicitly, and the
			// template itself is left as it is.
			var template = content.GetChild( 0 );
			// OrderBy is stable, so within the achieved and unachieved groups achievements keep
			// their original relative order.
			var achievements = GameManager.Ins.UserData.AllAchievements.OrderBy( a => a.IsAchieved ? 0 : 1 ).ToList();
			foreach ( var achievement in achievements )
			{
				var row = Object.Instantiate( template, content );
				row.Find( "Name" ).GetComponent<Text>().text = achievement.Name;
				row.Find( "Desc" ).GetComponent<Text>().text = achievement.Desc;
				row.Find( "UnlockBack" ).gameObject.SetActive( achievement.IsAchieved );
				row.Find( "Unlock" ).gameObject.SetActive( achievement.IsAchieved );
				row.Find( "LockBack" ).gameObject.SetActive( !achievement.IsAchieved );
				row.Find( "Lock" ).gameObject.SetActive( !achievement.IsAchieved );
				row.gameObject.SetActive( true );
			}
			GetChildComponent<Button>( "Panel/Close" ).onClick.AddListener( () =>
			{
				Close();
			} );
			int achievedCount = achievements.Sum( a => a.IsAchieved ? 1 : 0 );
			GetChildComponent<Text>( "Panel/Title/Text" ).text = $"成就({achievedCount}/{achievements.Count})";
		}
	}
}
