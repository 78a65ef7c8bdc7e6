/*
 * At the first turn start, announces itself and grants one carefulness.
 */
using System.Threading.Tasks;
using System;

namespace IL
{
    public class Technics_细致耐心 : Technics
    {
        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            await CurBattle.NumberManager.AddCarefulness(1);
        }
    }
}
