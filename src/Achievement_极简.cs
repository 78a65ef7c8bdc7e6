/*
 * Reports the achievement while GameData.AllCards holds 10 cards or fewer.
 */
using SelroVan;
namespace IL
{
    public class Achievement_极简 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.AllCards.Count <= 10;
        }
    }
}
