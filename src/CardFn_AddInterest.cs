/*
 * A card function that changes interest by add through the number manager, which stores it as the
 * countable Effect_兴趣.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddInterest : CardFunction {
		int add;

		public override string GetDesc() {
			return $"兴趣{Utils.Signed(add)}";
		}

		public override async Task Apply() {
			await CurBattle.NumberManager.AddInterest(add);
		}
	}
}
