/*
 * A card function that adds count fresh copies of the card named card to the hand, awaiting each
 * add before the next one starts.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddCardToHand : CardFunction {
		string card;
		int count;

		public override string GetDesc() {
			// Fills the text with the count and the card name.
			return string.Format("加入{0}张<{1}>到手牌中", count, card);
		}

		public override async Task Apply() {
			for (int i = 0; i < count; i++) {
				await this.CurBattle.CardManager.AddCardToHand(GameManager.Ins.CardLister.GetCopiedCard(card));
			}
		}
	}
}
