/*
 * A card function that, when applied, adds 1 energy and draws 1 card, but only while Effect_不厌其烦
 * is active; otherwise it does nothing.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddEnergyAndDrawCardIfHasEffect : CardFunction {
		public override string GetDesc() {
			return "如果有<不厌其烦>，体力+1并且抽1张牌";
		}

		public override async Task Apply() {
			if (CurBattle.EffectManager.GetEffect<Effect_不厌其烦>() != null) {
				// The energy gain and the draw run at the same time and are both awaited.
				await Task.WhenAll(
					CurBattle.CardManager.AddEnergy(1),
					CurBattle.CardManager.DrawOneCard()
				);
			}
		}
	}
}
