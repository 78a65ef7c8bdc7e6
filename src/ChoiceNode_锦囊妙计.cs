/*
 * Sells a technics picked once in OnStart, priced by its Frequency and the difficulty. Paying
 * grants it, and a 50% roll with an ad available may offer a second technics for watching an ad.
 * Short of money, an ad grants the same technics free. The second button only shows its name and
 * description.
 */
using System;
using UnityEngine;
using SelroVan;
using Random = UnityEngine.Random;
namespace IL
{
	/// <summary>
	/// 锦囊妙计
	///     随机获得一种妙技
	/// </summary>
	public class ChoiceNode_锦囊妙计 : ChoiceNodeView
	{
		/// <summary>
		/// Chosen once per node in OnStart so the shown name, the price and the granted technics
		/// all agree; Content and SecondButtonText dereference it.
		/// </summary>
		TechnicsDef technicsDef;
		int price;
		protected override string Content => $"花费金钱{price}元，获得一个妙技:{technicsDef.Name}";
		protected override string FirstButtonText => "选择";
		protected override bool ShowSecondButton => true;
		protected override string SecondButtonText => "查看妙技:" + technicsDef.Name;
		public override void OnStart()
		{
			technicsDef = GameData.GetNextTechnics();
			// Frequency 2 at difficulty 6 costs 2 × (40 + 6/2) = 86.
			price = technicsDef.Frequency * ( 40 + GameData.DifficultLevel / 2 );
			base.OnStart();
		}

		protected override async void OnFirstButtonClick()
		{
			if ( GameData.TryCostMoney( price ) )
			{
				await ExitCurrentLevel();
				await GameData.TechnicsManager.AddTechnics( technicsDef.Name );
				if ( Random.value < 0.5f && Ad.Ins.CanShowAd() )
				{
					if ( await Dialog_Confirm2.Create().SetTitle( "再拿个妙技?" ).SetContent( "看一次广告，可免费获得一个妙技" )
						.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
					{
						await Ad.Ins.ShowAd();
						TechnicsDef bonusDef = GameData.GetNextTechnics();
						if ( await Dialog_Confirm2.Create().SetTitle( "获得一个妙技" ).SetContent( bonusDef.Name + ":" + bonusDef.Desc )
							.SetConfirmText( "确认" ).SetCancelText( "不要" ).WaitForDone() )
						{
							await GameData.TechnicsManager.AddTechnics( bonusDef.Name );
						}
					}
				}
				await EnterNextLevel();
			}
			else
			{
				if ( await Dialog_Confirm2.Create().SetTitle( "金钱不足" ).SetContent( "金钱不足，无法获得\n看一次广告，免费获得此妙技" )
					.SetConfirmText( "看广告" ).SetCancelText( "不看" ).WaitForDone() )
				{
					await Ad.Ins.ShowAd();
					await ExitCurrentLevel();
					await GameData.TechnicsManager.AddTechnics( technicsDef.Name );
					await EnterNextLevel();
				}
			}
		}

		protected override void OnSecondButtonClick()
		{
			Dialog_Confirm.Create().SetTitle( technicsDef.Name ).SetContent( technicsDef.Desc );
		}
	}

}
