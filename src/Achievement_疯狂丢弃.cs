/*
 * Reports the achievement once the game record's HighestThrowCardCountInOneTurn reaches 20 or
 * more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_疯狂丢弃 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.HighestThrowCardCountInOneTurn >= 20;
        }
    }
}
