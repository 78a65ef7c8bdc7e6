/*
 * Reports the achievement once the game record's RemoveCardCount reaches 10 or more.
 */
using SelroVan;

namespace IL
{
    public class Achievement_遗忘 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.RemoveCardCount >= 10;
        }
    }
}
