/*
 * At the player's first turn start, announces itself and grants one count of Effect_不厌其烦.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_乐此不疲 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await CurBattle.EffectManager.AddCountableEffect<Effect_不厌其烦>(1);
        }
    }
}
