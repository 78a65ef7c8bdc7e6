/*
 * Reports the achievement once the game record's RemoveCardCount reaches 20 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_遗忘2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.RemoveCardCount >= 20;
        }
    }
}
