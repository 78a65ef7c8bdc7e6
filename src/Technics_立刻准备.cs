/*
 * At the first turn start, announces itself and adds one count of Effect_快速学习.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_立刻准备 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await CurBattle.EffectManager.AddCountableEffect<Effect_快速学习>(1);
        }
    }
}
