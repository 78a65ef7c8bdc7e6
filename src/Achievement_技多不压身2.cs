/*
 * Reports the achievement once TechnicsManager.AllTechnics holds at least 20 entries.
 */
using SelroVan;
namespace IL
{
    public class Achievement_技多不压身2 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return GameManager.Ins.GameData.TechnicsManager.AllTechnics.Count >= 20;
        }
    }
}
