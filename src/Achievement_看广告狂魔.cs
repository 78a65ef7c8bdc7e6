/*
 * Reports the achievement once the game record's WatchAdCount reaches 10 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_看广告狂魔 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.WatchAdCount >= 10;
        }
    }
}
