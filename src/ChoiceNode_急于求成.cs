/*
 * Permanently lowers maximum patience, then tries to refill patience to the new maximum; the
 * description changes when the 无法恢复 technics is held.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace IL
{
	/// <summary>
	/// 急于求成
	///     耐心上限永久-8。当前耐心恢复满状态。
	/// </summary>
	public class ChoiceNode_急于求成 : ChoiceNodeView
	{
		int reducePatienceMax => 8 + GameData.DifficultLevel / 3;

		protected override string Content
		{
			get
			{
				if ( !GameData.TechnicsManager.HasTechnics<Technics_无法恢复>() )
				{
					return $"耐心上限-{reducePatienceMax}。耐心恢复到满。";
				}
				else
				{
					return $"耐心上限-{reducePatienceMax}。耐心恢复到满(因无法恢复，无效)。";
				}
			}
		}

		protected override string FirstButtonText => "选择";
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			// The max is lowered first so the refill is measured against the new cap: max 100,
			// patience 40, difficulty 3 gives max 91 and a requested +51, which OnAddPatience may
			// alter.
			GameData.AddPatienceMax( -reducePatienceMax );
			int addPatience = GameData.PatienceMax - GameData.Patience;
			addPatience = GameUtils.OnAddPatience( addPatience );
			GameData.AddPatience( addPatience );
			Main.ShowAddPatienceTip( addPatience );
			await EnterNextLevel();
		}
	}

}
