/*
 * Reports the achievement once GameData.PatienceMax reaches 130 or more.
 */
using SelroVan;
namespace IL
{
    public class Achievement_极富耐心 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.PatienceMax >= 130;
        }
    }
}
