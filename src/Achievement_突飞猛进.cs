/*
 * Reports the achievement once the game record's HighestStudyProgressInOneTurn reaches 100 or
 * more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_突飞猛进 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestStudyProgressInOneTurn >= 100;
        }
    }
}
