/*
 * Raises the energy limit on creation. At the first turn start it adds two fresh copies of the
 * card fetched by name from CardLister to the draw pile, one after the other.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_精力过剩 : Technics
    {
        public override async Task OnCreate() => GameManager.Ins.GameData.EnergyLimit++;

        public override async Task OnFirstTurnStart()
        {
            await NotifyApplying();
            for (int i = 0; i < 2; i++)
            {
                await CurBattle.CardManager.AddCardToDrawCardPile(GameManager.Ins.CardLister.GetCopiedCard("精疲力竭"));
            }
        }
    }
}
