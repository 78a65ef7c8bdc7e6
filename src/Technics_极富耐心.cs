/*
 * On creation, raises the maximum patience in GameData by 30.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_极富耐心 : Technics
    {
        public override async Task OnCreate() => GameManager.Ins.GameData.AddPatienceMax(30);
    }
}
