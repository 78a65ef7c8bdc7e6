/*
 * A card function that adds 1 energy only when its card is thrown; playing the card does nothing.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddEnergyIfThrown : CardFunction {
		public override string GetDesc() {
			return "如果这张牌被丢弃，体力+1";
		}

		public override async Task OnThrow() {
			await this.CurBattle.CardManager.AddEnergy(1);
		}
	}
}
