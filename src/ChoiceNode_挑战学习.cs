/*
 * Shows the upcoming challenge when the node starts. On click it exits the level and starts a
 * battle with GameData's next challenge instead of entering the next level.
 */
namespace IL
{
	/// <summary>
	/// 挑战学习
	///     可以打败敌人，获得奖励金钱和卡牌
	/// </summary>
	public class ChoiceNode_挑战学习 : ChoiceNodeView
	{
		protected override string Content => "挑战学习某个知识点。挑战成功可以获得卡牌奖励和金钱奖励。";
		protected override string FirstButtonText => "挑战";
		public override void OnStart()
		{
			base.OnStart();
			GameData.ShowNextChallenge();
		}

		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			GameManager.Ins.BeginBattle( GameData.GetNextChallenge() );
		}
	}
}
