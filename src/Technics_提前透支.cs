/*
 * On creation, raises the energy limit in GameData by one.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_提前透支 : Technics
    {
        public override async Task OnCreate() => GameManager.Ins.GameData.EnergyLimit++;
    }
}
