/*
 * On creation, raises the draw count in GameData by two.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_有备无患 : Technics
    {
        public override async Task OnCreate() => GameManager.Ins.GameData.DrawCardCount += 2;
    }
}
