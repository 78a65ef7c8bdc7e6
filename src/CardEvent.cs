/*
 * Lists card-related events such as drawing, folding, dissolving, adding to piles, playing and
 * shuffling; three PlayCard values mark start, play and end of playing a card.
 */
namespace IL
{
    public enum CardEvent
    {
        DissolveCard,  // 消除卡牌
        DissolveCardFromDrawPile,
        UseCard,       // 使用卡牌
        DrawCard,      // 抽卡
        ThrowCard,     // 弃牌
        FoldCard,      // 折叠卡牌
        DrawCardFromFoldPile,
        AddCardToHand,
        AddCardToDrawPile,
        AddCardToFoldPile,

        PlayCardStart, // 打出卡牌开始
        PlayCard,      // 打出卡牌
        PlayCardEnd,   // 打出卡牌结束
        PlayOtherCard,

        FoldAllCardsStart, // 折牌开始
        ShuffleCards,      // 洗牌
        AddEnergy,
    }
}
