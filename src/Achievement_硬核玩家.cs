/*
 * Reports the achievement once GameData.DifficultLevel reaches 10 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_硬核玩家 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.DifficultLevel >= 10;
        }
    }
}
