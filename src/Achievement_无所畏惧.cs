/*
 * Reports the achievement once the game record's HighestTempPatienceInOneBattle reaches 100 or
 * more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_无所畏惧 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestTempPatienceInOneBattle >= 100;
        }
    }
}
