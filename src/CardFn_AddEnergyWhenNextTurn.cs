/*
 * A card function that adds add to the countable Effect_下回合体力增减, merging with any pending amount;
 * a sum of zero removes that effect.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddEnergyWhenNextTurn : CardFunction {
		int add;

		public override string GetDesc() {
			return "下一个回合，体力" + Utils.Signed(add);
		}

		public override async Task Apply() {
			await this.CurBattle.EffectManager.AddCountableEffect<Effect_下回合体力增减>(this.add);
		}
	}
}
