/*
 * Reports the achievement once the game record's HighestStudyProgressInOneTurn reaches 500 or
 * more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_突飞猛进3 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestStudyProgressInOneTurn >= 500;
        }
    }
}
