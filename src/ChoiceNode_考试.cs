/*
 * Exam node: OnStart reveals the next challenge. The click handler exits the level and starts a
 * battle with that challenge through GameManager rather than entering the next level.
 */
using System;
using UnityEngine;
using SelroVan;
namespace IL
{
	/// <summary>
	/// 考试，可以挑战考试
	/// 会获得奖励金钱和卡牌。
	/// </summary>
	public class ChoiceNode_考试 : ChoiceNodeView
	{
		protected override string Content => "时间过得真快呀，马上就要考试了，你是否准备好了？\n考试通过后，可以获得金钱奖励、卡牌奖励和稀有妙技奖励。";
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
