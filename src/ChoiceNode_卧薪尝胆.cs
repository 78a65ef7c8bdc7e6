/*
 * Trades current patience for a permanent rise in maximum patience; the click handler exits the
 * level, applies both changes, shows a tip and enters the next level.
 */
namespace IL
{
	/// <summary>
	/// 卧薪尝胆: 减少少量耐心，但是可以永久增加少量耐心上限。
	/// </summary>
	public class ChoiceNode_卧薪尝胆 : ChoiceNodeView
	{
		/// <summary>
		/// Integer division: difficulty 5 gives 10 + 5/2 = 12, and addPatienceMax gives 5 + 5/4 =
		/// 6.
		/// </summary>
		int reducePatience => 10 + GameData.DifficultLevel / 2;
		int addPatienceMax => 5 + GameData.DifficultLevel / 4;

		protected override string Content => $"耐心-{reducePatience}，耐心上限+{addPatienceMax}";
		protected override string FirstButtonText => "选择";
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameData.AddPatienceMax( addPatienceMax );
			GameData.AddPatience( -reducePatience - addPatienceMax );
			Main.ShowAddPatienceTip( -reducePatience );
			await EnterNextLevel();
		}
	}
}
