/*
 * Reports the achievement once the game record's HighestTempPatienceInOneBattle reaches 200 or
 * more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_无所畏惧2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestTempPatienceInOneBattle >= 200;
        }
    }
}
