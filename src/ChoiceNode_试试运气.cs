/*
 * Flips a coin. On a win, one of six rewards is picked and applied after a confirm dialog. On a
 * loss, one of six penalties is picked, and if an ad can be shown the player may watch it to skip
 * the penalty. Each branch builds a message, a button text and a deferred Func<Task> action, shows
 * the dialog, then runs the action and enters the next level.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using SelroVan;
using Random = UnityEngine.Random;
namespace IL
{
	/// <summary>
	/// 试试运气
	/// 50%概率获得奖励
	/// </summary>
	public class ChoiceNode_试试运气 : ChoiceNodeView
	{
		protected override string Content => "试试你的运气";
		protected override string FirstButtonText => "选择";
		protected override async void OnFirstButtonClick()
		{
			await ExitCurrentLevel();
			if ( Random.value < 0.5f ) // 50%概率正向
			{
				// Random.Range with ints excludes the upper bound, so type is 0–5; 5 falls to the
				// final else, which raises the patience max by 5.
				int type = Random.Range( 0, 6 );
				string message = "";
				string btnText = "";
				Func<Task> action;
				if ( type == 0 )
				{
					message = "获得一次移除卡牌的机会";
					action = CommonAction_RemoveOneCard;
					btnText = "移除";
				}
				else if ( type == 1 )
				{
					message = "获得一次升级卡牌的机会";
					action = CommonAction_UpgradeOneCard;
					btnText = "升级";
				}
				else if ( type == 2 )
				{
					message = "获得一次变化卡牌的机会";
					action = CommonAction_ChangeOneCard;
					btnText = "变化";
				}
				else if ( type == 3 )
				{
					// The amount is fixed before the dialog, so the message matches what the
					// action later adds; Range(20, 50) yields 20–49.
					int addMoney = GameUtils.OnObtainMoney( Random.Range( 20, 50 ) );
					message = "金钱+" + addMoney;
					// These lambdas contain no await and so run synchronously; they are async only
					// to fit Func<Task>.
					action = async () =>
					{
						GameData.AddMoney( addMoney );
					};
					btnText = "确定";
				}
				else if ( type == 4 )
				{
					int addPatience = GameUtils.OnAddPatience( Random.Range( 10, 20 ) );
					message = "耐心+" + addPatience;
					action = async () =>
					{
						GameData.AddPatience( addPatience );
					};
					btnText = "确定";
				}
				else
				{
					int addPatienceMax = 5;
					message = "耐心上限+" + addPatienceMax;
					action = async () =>
					{
						GameData.AddPatienceMax( addPatienceMax );
					};
					btnText = "确定";
				}
				await Dialog_Confirm.Create().SetTitle( "运气真好！" ).SetContent( message ).SetConfirmText( btnText ).WaitForDone();
				await action();
				await EnterNextLevel();
			}
			else
			{
				int type = Random.Range( 0, 6 );
				string message = "";
				string btnText = "";
				Func<Task> action;
				if ( type == 0 )
				{
					// Capped at current money so the message never shows more than the player
					// holds.
					int reduceMoney = Math.Min( Random.Range( 20, 50 ), GameData.Money );
					message = "金钱-" + reduceMoney;
					action = async () =>
					{
						GameData.TryCostMoney( reduceMoney );
					};
					btnText = "确定";
				}
				else if ( type == 1 )
				{
					// Capped at current patience; Range(10, 20) gives 10–19.
					int reducePatience = Math.Min( Random.Range( 10, 20 ), GameData.Patience );
					message = "耐心-" + reducePatience;
					action = async () =>
					{
						GameData.AddPatience( -reducePatience );
					};
					btnText = "确定";
				}
				else if ( type == 2 )
				{
					int reducePatienceMax = 5;
					message = "耐心上限-" + reducePatienceMax;
					action = async () =>
					{
						GameData.AddPatienceMax( -reducePatienceMax );
					};
					btnText = "确定";
				}
				else
				{
					// Type 3 → 无精打采, 4 → 精疲力竭, 5 → 急火攻心; types 0–2 never reach this else.
					Card card = GameManager.Ins.CardLister.GetCopiedCard( type switch
					{
						4 => "精疲力竭",
						3 => "无精打采",
						_ => "急火攻心"
					} );
					message = "获得一张<" + card.Name + ">卡牌";
					action = async () =>
					{
						await Dialog_CardInfo.Create().SetTitle( "查看卡牌" ).SetCard( card ).WaitForDone();
						await CardAnimateLayer.Create().AddNewCard( card );
						GameData.AllCards.Add( card );
					};
					btnText = "查看";
				}
				if ( Ad.Ins.CanShowAd() )
				{
					// The cancel button here is the ad option, so a false result plays the ad and
					// skips the penalty action, while confirming applies the penalty.
					if ( !( await Dialog_Confirm2.Create().SetTitle( "运气真差！" ).SetContent( message ).SetConfirmText( btnText ).SetCancelText( "看广告免除惩罚" ).WaitForDone() ) )
					{
						await Ad.Ins.ShowAd();
					}
					else
					{
						await action();
					}
					await EnterNextLevel();
				}
				else
				{
					await Dialog_Confirm.Create().SetTitle( "运气真差！" ).SetContent( message ).SetConfirmText( btnText ).WaitForDone();
					await action();
					await EnterNextLevel();
				}
			}
		}
	}

}
