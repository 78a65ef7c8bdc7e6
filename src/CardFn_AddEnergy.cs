/*
 * A card function that changes energy by add, which may be negative, when the card is applied.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddEnergy : CardFunction {
		int add;

		public override string GetDesc() {
			// Utils.Signed shows the amount with its sign.
			return "体力" + Utils.Signed(add);
		}

		public override async Task Apply() {
			await CurBattle.CardManager.AddEnergy(add);
		}
	}
}
