/*
 * Reports the achievement when the game record flag BeatLastBossInFirstTurn is set.
 */
using SelroVan;
namespace IL
{
    public class Achievement_高考状元 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.GameRecordManager.BeatLastBossInFirstTurn;
        }
    }
}
