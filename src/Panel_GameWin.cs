/*
 * On opening, takes the rewards of a win from user data: the cards returned by UnlockCards(3),
 * newly met achievements and a difficulty level if one unlocks. It then reveals them one by one,
 * with half-second pauses and sounds. Cards and achievements are added as separate items. When
 * there are none, a placeholder says whether everything is already unlocked or how many
 * achievements remain. The button back to the start menu is wired at once but shown only after the
 * whole sequence.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using SelroVan;
using System.Linq;
using Zero;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace IL
{
	public class Panel_GameWin : AView
    {
		private List<Card> UnlockCards;
		private List<Achievement> Achievements;
		private int UnlockGameLevel;
		
        protected override async void OnInit()
        {
			Sound.Ins.StopMusic();
			Sound.Ins.PlaySound(SoundType.GameWin);
			UnlockCards = GameManager.Ins.UserData.UnlockCards(3);
			Achievements = GameManager.Ins.UserData.CheckAchievements();
			// -1 means no level was unlocked; only a positive value fills the level text and later
			// reveals it.
			UnlockGameLevel = -1;
			if (GameManager.Ins.UserData.TryUnlockGameLevel())
				UnlockGameLevel = GameManager.Ins.UserData.UnlockGameLevel;
			var homeButton = GetChildComponent<Button>("BackToHome");
			homeButton.onClick.AddListener(() => {
				Destroy();
				GameManager.Ins.StartMenu();
			});
			if (UnlockGameLevel > 0)
				GetChildComponent<Text>("UnlockGameLevel").text = $"已解锁难度等级{UnlockGameLevel}";
			await Task.Delay(TimeSpan.FromSeconds(.5f));

			if (UnlockCards.Count > 0)
			{
				var unlockCardsView = GetChildComponent<Transform>("UnlockCards");
				unlockCardsView.gameObject.SetActive(true);
				GetChildGameObject("AlreadyUnlockAllCards").SetActive(false);
				unlockCardsView.Find("Label").GetComponent<Text>().text = $"解锁新卡牌({UnlockCards.Count})";
				foreach (var card in UnlockCards)
				{
					// Each card waits half a second before it appears with its sound, so N cards
					// take N × 0.5 s.
					await Task.Delay(TimeSpan.FromSeconds(.5f));
					Sound.Ins.PlaySound(SoundType.UnlockCard);
					ViewFactory.Create<Panel_Card>(unlockCardsView.Find("Cards"), card);
				}
			}
			else
			{
				GetChildGameObject("AlreadyUnlockAllCards").SetActive(true);
				GetChildComponent<Transform>("UnlockCards").gameObject.SetActive(false);
			}
			
			await Task.Delay(TimeSpan.FromSeconds(.5f));
			
			if (Achievements.Count > 0)
			{
				var achievementsView = GetChildComponent<RectTransform>("Achievements");
				achievementsView.gameObject.SetActive(true);
				GetChildGameObject("NoAchievement").SetActive(false);
				GetChildGameObject("AlreadyUnlockAllAchievements").SetActive(false);
				achievementsView.Find("Label").GetComponent<Text>().text = $"解锁新成就({Achievements.Count})";
				var scrollView = GetChildComponent<ScrollRect>("Achievements/Achievements");
				var itemRoot = GetChildComponent<Transform>("Achievements/Achievements/Viewport/Content");
				// The content's first child is the template. Each achievement clones it, enables
				// the clone, fills in name and description, and scrolls the view to its right end
				// so the newest item shows.
				var itemTemplate = itemRoot.GetChild(0);
				foreach (var achievement in Achievements)
				{
					await Task.Delay(TimeSpan.FromSeconds(.5f));
					Sound.Ins.PlaySound(SoundType.UnlockAchievement);
					var item = GameObject.Instantiate(itemTemplate, itemRoot);
					item.gameObject.SetActive(true);
					item.Find("Name").GetComponent<Text>().text = achievement.Name;
					item.Find("Desc").GetComponent<Text>().text = achievement.Desc;
					DOTween.To(() => scrollView.horizontalNormalizedPosition, p => scrollView.horizontalNormalizedPosition = p, 1, .5f);
				}
			}
			else
			{
				// Counts achievements not yet met; zero means all are done, otherwise the number
				// is shown.
				var notAchievedCount = GameManager.Ins.UserData.AllAchievements.Sum(a=>a.IsAchieved?0:1);
				if (notAchievedCount == 0)
				{
					GetChildGameObject("Achievements").SetActive(false);
					GetChildGameObject("AlreadyUnlockAllAchievements").SetActive(true);
					GetChildGameObject("NoAchievement").SetActive(false);
				}
				else
				{
					GetChildGameObject("Achievements").SetActive(false);
					GetChildGameObject("AlreadyUnlockAllAchievements").SetActive(false);
					GetChildGameObject("NoAchievement").SetActive(true);
					GetChildComponent<Text>("NoAchievement/Text").text = $"你还有{notAchievedCount}个成就未完成";
				}
			}
			
			if (UnlockGameLevel > 0)
			{
				await Task.Delay(TimeSpan.FromSeconds(.5f));
				GetChildComponent<Transform>("UnlockGameLevel").gameObject.SetActive(true);
			}
			
			await Task.Delay(TimeSpan.FromSeconds(.5f));
            homeButton.gameObject.SetActive(true);
		}
	}
}
