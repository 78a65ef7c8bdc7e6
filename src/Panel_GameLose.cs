/*
 * On opening, stops the music, plays the lose sound and types out a message chosen by the current
 * SectionIndex over two seconds. Then it reveals a button that closes the panel and returns to the
 * start menu.
 */
using System;
using System.Threading.Tasks;
using SelroVan;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace IL
{
	public class Panel_GameLose : AView
    {
        protected override async void OnInit()
        {
			Sound.Ins.StopMusic();
			Sound.Ins.PlaySound(SoundType.GameLose);
			string loseText = "";
			// Only sections 1, 2 and 3 have a message; any other index types an empty string.
			if (GameManager.Ins.GameData.SectionIndex == 1)
			{
				loseText = "你的耐心消耗完了，很可惜，你连小学都没上完，就再也学不下去了。";
			}
			else if (GameManager.Ins.GameData.SectionIndex == 2)
			{
				loseText = "你的耐心消耗完了，很可惜，你连初中都没上完，就再也学不下去了。";
			}
			else if (GameManager.Ins.GameData.SectionIndex == 3)
			{
				loseText = "你的耐心消耗完了，很可惜，你连高中都没上完，就再也学不下去了。";
			}
			GetChildComponent<Text>("Text").DOText(loseText, 2);
			// The button is wired and shown only after the two-second typing has finished.
			await Task.Delay(TimeSpan.FromSeconds(2));
			var homeButton = GetChildComponent<Button>("BackToHome");
			homeButton.onClick.AddListener(() => {
				Destroy();
				GameManager.Ins.StartMenu();
			});
			homeButton.gameObject.SetActive(true);
		}
	}
}
