/*
 * On creation, raises the energy limit in GameData by one and lowers the draw count by two.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_全神贯注 : Technics
    {
        public override async Task OnCreate()
        {
            GameManager.Ins.GameData.EnergyLimit++;
            GameManager.Ins.GameData.DrawCardCount -= 2;
        }
    }
}
