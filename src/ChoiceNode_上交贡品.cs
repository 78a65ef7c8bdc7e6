/*
 * Choice node where the player gives up one removable card and is rewarded according to its
 * category: nothing for 负面, a patience gain scaled by Frequency and difficulty for 学习 and 技能, and
 * a refill to maximum patience for 能力. The level is left first and the reward is shown in a
 * confirm dialog. Only after that dialog closes is the reward applied and the next level entered.
 */
using SelroVan;
using System.Linq;
using UnityEngine;

namespace IL
{
    public class ChoiceNode_上交贡品 : ChoiceNodeView
    {
        protected override string Content => "选择一张卡牌上交，得到相应的奖励";
        protected override string FirstButtonText => "上交";

        protected override async void OnFirstButtonClick()
        {
            await ExitCurrentLevel();
            var card = (await Dialog_ChooseCard.Create().SetTitle("上交贡品")
                .SetCardList(GameData.AllCards.Where(c => !c.Functions.Any(f => f is CardFn_CannotRemove)).ToList())
                .SetNeedCardCount(1).WaitForDone())[0];
            GameData.AllCards.Remove(card);

            string rewardDesc = "";
            // Stays null for categories with no reward, so the Invoke below is skipped for them.
            System.Action rewardAction = null;
            if(card.Category == CardCategory.负面)
            {
                rewardDesc = "什么也没有";
            }
            else if(card.Category == CardCategory.学习 || card.Category == CardCategory.技能)
            {
                // Frequency 0 counts as 5, and the multiplier falls with difficulty but never
                // below 1. For example, Frequency 2 at DifficultLevel 4 gives 2 * (5 - 2) = 6
                // before OnAddPatience adjusts it.
                int addPatience = (card.Frequency == 0 ? 5 : card.Frequency) * System.Math.Max(1, 5 - GameData.DifficultLevel / 2);
                addPatience = GameUtils.OnAddPatience(addPatience);
                rewardDesc = $"耐心+{addPatience}";
                rewardAction = () =>
                {
                    GameData.AddPatience(addPatience);
                    Main.ShowAddPatienceTip(addPatience);
                };
            }
            else if (card.Category == CardCategory.能力)
            {
                // The gain is the current gap to the maximum, e.g. Patience 30 of PatienceMax 50
                // gives 20.
                int addPatience = GameData.PatienceMax - GameData.Patience;
                addPatience = GameUtils.OnAddPatience(addPatience);
                rewardDesc = "耐心恢复到满";
                if (GameData.TechnicsManager.HasTechnics<Technics_无法恢复>())
                {
                    rewardDesc += "(因无法恢复，无效)";
                }
                rewardAction = () =>
                {
                    GameData.AddPatience(addPatience);
                    Main.ShowAddPatienceTip(addPatience);
                };
            }
            await Dialog_Confirm.Create().SetTitle("得到的奖励").SetContent(rewardDesc).WaitForDone();
            rewardAction?.Invoke();
            await EnterNextLevel();

        }
    }
}
