/*
 * Reports the achievement when the game record flag BeatBossInFullPatience is set.
 */
using SelroVan;
namespace IL
{
    public class Achievement_毫发未伤 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.BeatBossInFullPatience;
        }
    }
}
