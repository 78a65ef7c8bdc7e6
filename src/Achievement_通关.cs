/*
 * Always reports achieved, so the achievement is granted whenever its check runs.
 */
using SelroVan;
namespace IL
{
    public class Achievement_通关 : Achievement
    {
        protected override bool CheckIfAchieved()
        {
            return true;
        }
    }
}
