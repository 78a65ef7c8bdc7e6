/*
 * Reports the achievement once the game record's HighestPlayCardCountInOneTurn reaches 30 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_无穷无尽 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestPlayCardCountInOneTurn >= 30;
        }
    }
}
