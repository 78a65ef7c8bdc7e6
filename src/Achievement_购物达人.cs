/*
 * Reports the achievement once the game record's BuyCardCount reaches 12 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_购物达人 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.BuyCardCount >= 12;
        }
    }
}
