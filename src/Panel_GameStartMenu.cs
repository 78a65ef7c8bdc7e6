/*
 * Lays out the menu's active option cards in a row, slides them in from both sides and makes each
 * one draggable. Picking a card takes it out of Options so the others close the gap, and dropping
 * it reinserts it at its old index. A card dragged above y 200 is highlighted. Releasing it there
 * runs the option named by its GameObject: new game, continue, achievements or cards. UpdateView
 * refreshes the difficulty and unlock counts, and runs again when the level dialog is done.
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
	public class Panel_GameStartMenu : AView
    {
		private List<RectTransform> Options = new List<RectTransform>();
		private RectTransform PickingOption;
		private int PickingIndex;
		
        protected override void OnInit()
        {
			var optionsView = GetChildComponent<RectTransform>("Options");
			// ContinueGame is hidden first, so it joins Options only when a save can be loaded.
			optionsView.Find("ContinueGame").gameObject.SetActive(GameManager.Ins.CanLoadGame());
			optionsView.Find("NewGame/GameLevel").GetComponent<Button>().onClick.AddListener(
				() => 
				{
					Sound.Ins.PlaySound(SoundType.Button1);
					Dialog_SelectGameLevel.Create().SetDoneAction(UpdateView);
				});
			for (int i=0; i < optionsView.childCount; i++)
			{
				var child = optionsView.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					Options.Add(child.GetComponent<RectTransform>());
				}
			}
			
			for (int i = 0; i < Options.Count; i++)
			{
				var panelRect = Options[i];
				var pos = GetOptionHomePos(i);
				var isLeftSide = i < (Options.Count / 2);
				// Cards start outside the container. With 4 cards, container width W and card
				// width w, they start at x -W/2-2.5w, -W/2-1.5w, W/2+0.5w and W/2+1.5w.
				panelRect.anchoredPosition = new Vector2(rectTransform.rect.width * (isLeftSide ? -0.5f : 0.5f) + panelRect.rect.width * ((isLeftSide ? -.5f : .5f) + i - Options.Count/2), 0);
				panelRect.DOAnchorPos(pos, .3f)
					.SetEase(Ease.InQuad)
					.SetDelay(isLeftSide ? ((Options.Count / 2 - 1 - i)*.2f) : (i - Options.Count / 2)*.2f);
			}
            foreach (var optionView in Options)
            {
				var draggable = new PanelDraggable();
				draggable.SetGameObject(optionView.gameObject);
				draggable.OnPickUpAction = () =>
					{
						OnPickUp(optionView);
					};
				draggable.OnPutDownAction = () =>
					{
						OnPutDown(optionView);
					};
				draggable.OnDragAction = () =>
					{
						OnDrag(optionView);
					};
				draggable.OnEndDragAction = async () =>
					{
						await OnEndDrag(optionView);
					};
			}
			UpdateView();
		}

        private Vector2 GetOptionHomePos(int optionIndex)
        {
			var optionsRect = GetChildComponent<RectTransform>("Options");
			var width = optionsRect.rect.width;
			// Spaces cards evenly, centred on zero. For example, width 600 with 3 cards gives x
			// -150, 0 and 150.
			return new Vector2(width / (Options.Count + 1) * (optionIndex + 1) - width * .5f, 0);
		}
		
		private void OnPickUp(RectTransform option)
		{
			PickingOption = option;
			// PickingIndex remembers the slot so OnPutDown can reinsert the card where it was,
			// while the remaining cards reflow into fewer slots.
			PickingIndex = Options.IndexOf(option);
			Options.RemoveAt(PickingIndex);
			
			option.DOScale(1.3f, .1f);
			option.DOAnchorPos(new Vector2(0, 40), .1f).SetRelative();
			// Moved to the last sibling so the lifted card draws above the others.
			option.SetAsLastSibling();
			AdjustAllOptionViews();
			Sound.Ins.PlaySound(SoundType.PickMenuCard);
		}
		
		private void OnPutDown(RectTransform option)
		{
			if (PickingOption != option)
				Debug.LogError("cannot put down the option which is not the picking option");
			Options.Insert(PickingIndex, PickingOption);
			AdjustAllOptionViews();
			PickingOption.DOScale(1, .1f);
			PickingIndex = -1;
			PickingOption = null;
		}
		
		private bool CanMakeChoice(RectTransform optionView)
		{
			// The 200-unit height threshold decides both the highlight in OnDrag and the choice in
			// OnEndDrag.
			return optionView.anchoredPosition.y > 200;
		}
		
		private void OnDrag(RectTransform option)
		{
			option.Find("SelectedBackground").gameObject.SetActive(CanMakeChoice(option));
		}
		
		private async Task OnEndDrag(RectTransform option)
		{
			if (CanMakeChoice(option))
			{
				if (option.name == "NewGame")
				{
					if (GameManager.Ins.CanLoadGame())
					{
						// Confirmation is asked only when a save exists. Cancelling clears the
						// highlight and leaves the menu open.
						var willNewGame = await Dialog_Confirm2.Create()
							.SetTitle("确认操作？")
							.SetContent("开始新游戏，将覆盖旧存档，是否继续？")
							.SetConfirmText("继续")
							.SetCancelText("取消")
							.WaitForDone();
						if (!willNewGame)
						{
							option.Find("SelectedBackground").gameObject.SetActive(false);
							return;
						}
					}
					Destroy();
					GameManager.Ins.NewGame();
				}
				else if (option.name == "ContinueGame")
				{
					Destroy();
					GameManager.Ins.ContinueGame();
				}
				else if (option.name == "Achievements")
				{
					Dialog_Achievements.Create();
				}
				else if (option.name == "Cards")
				{
					Dialog_AllCards.Create();
				}
			}
			option.Find("SelectedBackground").gameObject.SetActive(false);
		}
		
		private async Task AdjustAllOptionViews()
		{
			for (int i=0; i < Options.Count; i++)
			{
				Options[i].DOAnchorPos(GetOptionHomePos(i), .2f);
				Options[i].SetSiblingIndex(i);
			}
			await Task.Delay(TimeSpan.FromSeconds(.2f));
		}
		
		private void UpdateView()
		{
			GetChildComponent<Text>("Options/NewGame/GameLevel/Text").text = $"难度等级:{GameManager.Ins.UserData.SelectedGameLevel}";
			var achievements = GameManager.Ins.UserData.AllAchievements;
			// Counts achieved entries, and unlocked cards (dictionary values that are true),
			// against their totals.
			var achievementCount = achievements.Sum(a=>a.IsAchieved?1:0);
			GetChildComponent<Text>("Options/Achievements/Text").text = $"查看已解锁的成就\n({achievementCount}/{achievements.Count})";
			var allCards = GameManager.Ins.UserData.AllUnlockAndLockCards;
			var unlockCardCount = allCards.Sum(kv=>kv.Value?1:0);
			GetChildComponent<Text>("Options/Cards/Text").text = $"查看已解锁的卡牌\n({unlockCardCount}/{allCards.Count})";
		}
	}
}
