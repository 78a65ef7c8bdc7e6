/*
 * Reports the achievement when the game record flag BeatBossInFirstTurn is set.
 */
using SelroVan;
namespace IL
{
    public class Achievement_提前交卷 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.BeatBossInFirstTurn;
        }
    }
}
