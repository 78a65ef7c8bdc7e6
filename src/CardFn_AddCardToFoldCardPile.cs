/*
 * A card function that puts count fresh copies of the card named card into the discard pile, one
 * after another; a count of zero or less adds nothing.
 */
using System.Threading.Tasks;

namespace IL {
	public class CardFn_AddCardToFoldCardPile : CardFunction {
		string card;
		int count;

		public override string GetDesc() {
			// Fills the text with the count and the card name.
			return string.Format("加入{0}张<{1}>到弃牌堆中", count, card);
		}

		public override async Task Apply() {
			for (int i = 0; i < count; i++) {
				await this.CurBattle.CardManager.AddCardToFoldCardPile(GameManager.Ins.CardLister.GetCopiedCard(card));
			}
		}
	}
}
