/*
 * Shows the player's hand during a battle and animates cards moving between the draw pile, the
 * hand, the fold pile and dissolve effects, driven by card events from the battle's card manager.
 * Three parallel lists hold the hand in order and must stay aligned by index, so every add or
 * remove touches all three. OnData must set battle before OnEnable subscribes OnCardEvent, which
 * sends each event to an animation method and then refreshes every remaining view. A picked card
 * is lifted out of the lists but its index is kept, so PutBackCard can restore it or folding and
 * dissolving can finish it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using SelroVan;
using UnityEngine;

namespace IL {
public class PanelBattle_ShowingCards : AView {
    #region Public Fields

    public Panel_Battle PanelBattle;
    #endregion Public Fields

    #region Private Properties
    /// <summary>
    /// Both piles are placed relative to the panel centre, 20 units in from the left or right edge;
    /// with width 800 the draw pile is at x -380 and the fold pile at x 380.
    /// </summary>
    private Vector2 DrawPilePos => new(rectTransform.rect.width * -0.5f + 20, -35);
    private Vector2 FoldPilePos => new(rectTransform.rect.width * 0.5f - 20, -30);
    #endregion Private Properties

    #region Private Fields
    /// <summary>
    /// Index i in Cards, PanelCards and PanelCardActions always refers to the same hand card;
    /// CreateCard appends to all three and RemoveAt removes from all three.
    /// </summary>
    private readonly List<Card> Cards = new();
    private readonly List<Panel_Card> PanelCards = new();
    private readonly List<Panel_CardAction> PanelCardActions = new();
    /// <summary>
    /// A card is being picked while PickingCardIndex is 0 or more; the index is the slot it was
    /// lifted from and is where PutBackCard reinserts it.
    /// </summary>
    private Card PickingCard;
    private Panel_Card PickingPanelCard;
    private Panel_CardAction PickingPanelCardAction;
    private int PickingCardIndex = -1;
    private const float AnimateDuration = 0.2f;
    /// <summary>
    /// Hidden view reused only by ShowShuffleOneCardEffect, so shuffle effects create no new
    /// objects.
    /// </summary>
    private Panel_Card tempPanelCard;
    private Battle battle;
    #endregion Private Fields

    #region Protected Methods
    protected override async void OnInit() {
        // Clones the first listed card so the view has data to display, and uses a bottom-centre
        // pivot like hand cards.
        tempPanelCard = ViewFactory.Create<Panel_Card>(gameObject.transform, GameManager.Ins.CardLister.AllCards[0].Clone());
        tempPanelCard.gameObject.SetActive(false);
        tempPanelCard.rectTransform.pivot = new Vector2(0.5f, 0);
    }
    protected override void OnData(object data) {
        battle = (Battle)data;
    }

    protected override void OnEnable() {
        battle.CardManager.AddCardEventCallback(OnCardEvent);
    }


    protected override void OnDisable() {
        battle.CardManager.RemoveCardEventCallback(OnCardEvent);
    }

    /// <summary>
    /// Each branch awaits its animation, so anyone awaiting this callback waits for the card's
    /// motion to end. UseCard dissolves silently, while DissolveCard also plays a sound. Views are
    /// refreshed even when no branch matches.
    /// </summary>
    private async Task OnCardEvent(CardEvent cardEvent, Card card) {
        if (cardEvent == CardEvent.DrawCard || cardEvent == CardEvent.DrawCardFromFoldPile) {
            Sound.Ins.PlaySound(SoundType.DrawCard);
            await PutCardFromPile(card, cardEvent == CardEvent.DrawCard);
        } else if (cardEvent == CardEvent.DissolveCard || cardEvent == CardEvent.UseCard) {
            if (cardEvent == CardEvent.DissolveCard) {
                Sound.Ins.PlaySound(SoundType.DissolveCard);
            }
            await DissolveCard(card);
        } else if (cardEvent == CardEvent.DissolveCardFromDrawPile) {
            await DissolveCardFromDrawPile(card);
        } else if (cardEvent == CardEvent.FoldCard) {
            Sound.Ins.PlaySound(SoundType.FoldCard);
            await PutCardToFoldCardPile(card);
        } else if (cardEvent == CardEvent.AddCardToHand) {
            await PutCardToHand(card);
        } else if (cardEvent == CardEvent.AddCardToDrawPile) {
            await PutCardToPile(card, true);
        } else if (cardEvent == CardEvent.AddCardToFoldPile) {
            await PutCardToPile(card, false);
        } else if (cardEvent == CardEvent.ThrowCard) {
            Sound.Ins.PlaySound(SoundType.FoldCard);
            await ThrowCardToFoldCardPile(card);
        } else if (cardEvent == CardEvent.PlayOtherCard) {
            await CreateAndPlayCard(card);
        }
        UpdateAllCardViews();
    }


    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// With temp true the view is only used for a fly-by: it is not added to the lists, gets no
    /// action handler and keeps its default pivot. Otherwise it is appended as the last card of the
    /// hand.
    /// </summary>
    private Panel_Card CreateCard(Card card, bool temp = false) {
        Panel_Card panelCard = ViewFactory.Create<Panel_Card>(gameObject.transform, card);
        if (temp) {
            panelCard.GlowMode = Panel_Card.OuterGlowMode.Small;
            return panelCard;
        }

        Panel_CardAction panelCardAction = new();
        panelCardAction.SetGameObject(panelCard.gameObject, null);
        panelCardAction.PanelCard = panelCard;
        panelCardAction.PanelBattle = PanelBattle;
        panelCardAction.ShowingCards = this;
        panelCard.rectTransform.pivot = new Vector2(0.5f, 0);
        panelCard.GlowMode = Panel_Card.OuterGlowMode.Small;

        Cards.Add(card);
        PanelCards.Add(panelCard);
        PanelCardActions.Add(panelCardAction);
        return panelCard;
    }


    /// <summary>
    /// Fails if a card is already picked or the card is not in hand. The card is removed from the
    /// lists so the others close the gap, then lifted by 40, scaled up and drawn on top.
    /// </summary>
    public bool TryPickCard(Card card) {
        if (PickingCardIndex >= 0) {
            return false;
        }
        PickingCardIndex = Cards.IndexOf(card);
        if (PickingCardIndex < 0) {
            return false;
        }

        PickingCard = Cards[PickingCardIndex];
        PickingPanelCard = PanelCards[PickingCardIndex];
        PickingPanelCardAction = PanelCardActions[PickingCardIndex];
        // PickingCardIndex stays set after the removal, and this is what marks the picking state.
        RemoveAt(PickingCardIndex);
        AdjustAllChildViews();
        PickingPanelCard.rectTransform.DOAnchorPosY(40, 0.1f).SetRelative();
        PickingPanelCard.rectTransform.DOScale(1.3f, 0.1f);
        PickingPanelCard.transform.SetAsLastSibling();

        return true;
    }
    public void PutBackCard() {
        if (PickingCardIndex < 0) {
            return;
        }
        // Reinserting at the saved index restores the original order. AdjustAllChildViews moves
        // the card back to y 20, which undoes the 40-unit lift.
        Cards.Insert(PickingCardIndex, PickingCard);
        PanelCards.Insert(PickingCardIndex, PickingPanelCard);
        PanelCardActions.Insert(PickingCardIndex, PickingPanelCardAction);
        AdjustAllChildViews();
        PickingPanelCard.rectTransform.DOScale(1f, 0.1f);
        PickingCardIndex = -1;
    }

    private async Task PutCardToHand(Card card) {
        Panel_Card panelCard = CreateCard(card);
        // The card starts above the panel at 1.1 times its height and 1.3 scale, then pauses 0.3 s
        // before settling.
        panelCard.rectTransform.anchoredPosition = new Vector2(0, rectTransform.rect.height * 1.1f);
        panelCard.transform.localScale = Vector3.one * 1.3f;
        await Task.Delay(TimeSpan.FromSeconds(0.3f));
        // The loop stops before the last index because the new card, already appended, moves
        // separately with a slower 0.5 s tween.
        for (int i = 0; i < Cards.Count - 1; i++) {
            PanelCards[i].rectTransform.DOAnchorPos(GetCardPos(i, Cards.Count), AnimateDuration);
        }
        panelCard.rectTransform.DOScale(1f, 0.5f);
        await panelCard.rectTransform.DOAnchorPos(GetCardPos(Cards.Count - 1, Cards.Count), 0.5f).WaitForCompletion(true);
    }


    /// <summary>
    /// A temporary view flies from above the panel to the chosen pile, tilting toward it and
    /// shrinking to zero, then is destroyed. The hand lists are not changed.
    /// </summary>
    private async Task PutCardToPile(Card card, bool isDrawPile) {
        Panel_Card panelCard = CreateCard(card, true);
        panelCard.rectTransform.anchoredPosition = new Vector2(0, rectTransform.rect.height * 1.1f);
        panelCard.transform.localScale = Vector3.one * 1.3f;
        await Task.Delay(TimeSpan.FromSeconds(0.5f));
        Vector2 pos = isDrawPile ? DrawPilePos : FoldPilePos;
        panelCard.rectTransform.DOLocalRotate(new Vector3(0, 0, isDrawPile ? 30f : -30f), 0.1f);

        panelCard.rectTransform.DOScale(0f, AnimateDuration);
        await panelCard.rectTransform.DOAnchorPos(pos, AnimateDuration).WaitForCompletion(true);
        panelCard.Destroy();
    }

    /// <summary>
    /// Moves the current cards to the slots of a hand one larger and leaves the last slot free, so
    /// this must run before CreateCard appends. With 3 cards they move to slots 0 to 2 of 4.
    /// </summary>
    private void MoveOtherCardForInsertCard() {
        for (int i = 0; i < PanelCards.Count; i++) {
            PanelCards[i].rectTransform.DOAnchorPos(GetCardPos(i, PanelCards.Count + 1), 0.1f);
        }
    }

    private async Task PutCardFromPile(Card card, bool isDrawPile) {
        MoveOtherCardForInsertCard();
        Vector2 pos = isDrawPile ? DrawPilePos : FoldPilePos;
        Panel_Card panelCard = CreateCard(card);
        panelCard.transform.localScale = Vector3.zero;
        panelCard.rectTransform.anchoredPosition = pos;
        // After CreateCard the new card is last, so its target is the final slot of the enlarged
        // hand.
        Vector2 targetPos = GetCardPos(Cards.Count - 1, Cards.Count);
        panelCard.rectTransform.DOScale(1f, AnimateDuration);
        panelCard.rectTransform.DOAnchorPos(targetPos, AnimateDuration);
        await Task.Delay(TimeSpan.FromSeconds(AnimateDuration));
    }

    /// <summary>
    /// A picked card is checked first because it is no longer in Cards and index would be -1.
    /// Otherwise the card is removed, the rest reflow, and it flies to the fold pile. If neither
    /// applies, an error is logged.
    /// </summary>
    public async Task PutCardToFoldCardPile(Card card) {
        int index = Cards.IndexOf(card);
        if (PickingCardIndex >= 0 && card == PickingCard) {
            PickingPanelCard.rectTransform.DOLocalRotate(new Vector3(0, 0, -30), 0.1f);
            PickingPanelCard.rectTransform.DOScale(0, AnimateDuration);
            await PickingPanelCard.rectTransform.DOAnchorPos(FoldPilePos, AnimateDuration).WaitForCompletion(true);
            PickingPanelCard.Destroy();
            PickingCardIndex = -1;
        } else if (index >= 0) {
            Panel_Card panelCard = PanelCards[index];
            RemoveAt(index);
            panelCard.rectTransform.DOLocalRotate(new Vector3(0, 0, -20f), 0.06f);
            panelCard.rectTransform.DOScale(0, AnimateDuration);
            panelCard.transform.SetAsLastSibling();
            for (int i = 0; i < Cards.Count; i++) {
                PanelCards[i].rectTransform.DOAnchorPos(GetCardPos(i, Cards.Count), AnimateDuration);
                // Sibling order is reset to hand order so cards further right draw over those to
                // their left.
                PanelCards[i].transform.SetSiblingIndex(i);
            }
            await panelCard.rectTransform.DOAnchorPos(FoldPilePos, AnimateDuration).WaitForCompletion(true);
            panelCard.Destroy();
        } else Debug.LogError("Cannot fold the card which isn't in hand");
    }

    /// <summary>
    /// Works like folding, but the card first rises 50 above its slot at 1.3 scale. Only cards
    /// still in Cards are handled; a picked card logs an error.
    /// </summary>
    private async Task ThrowCardToFoldCardPile(Card card) {
        int index = Cards.IndexOf(card);
        if (index < 0) {
            Debug.LogError("Cannot throw the card which isn't in hand");
            return;
        }
        // Same value as FoldPilePos.
        Vector2 endPos = new Vector2(rectTransform.rect.width * 0.5f - 20, -30);
        Panel_Card panelCard = PanelCards[index];
        RemoveAt(index);
        for (int i = 0; i < Cards.Count; i++) {
            PanelCards[i].rectTransform.DOAnchorPos(GetCardPos(i, Cards.Count), AnimateDuration);
            PanelCards[i].transform.SetSiblingIndex(i);
        }
        // Set after the loop's reordering, so the thrown card stays drawn on top.
        panelCard.transform.SetAsLastSibling();
        panelCard.rectTransform.DOScale(1.3f, AnimateDuration);
        await panelCard.rectTransform.DOAnchorPos(new Vector2(0, 50), AnimateDuration).SetRelative().WaitForCompletion(true);
        panelCard.rectTransform.DOLocalRotate(new Vector3(0, 0, -20f), 0.06f);
        panelCard.rectTransform.DOScale(0, AnimateDuration);
        await panelCard.rectTransform.DOAnchorPos(endPos, AnimateDuration).WaitForCompletion(true);
        panelCard.Destroy();
    }


    /// <summary>
    /// The hidden card jumps at 0.1 scale from the fold pile side to the draw pile side in 0.1 s,
    /// then is hidden again.
    /// </summary>
    public async Task ShowShuffleOneCardEffect() {
        tempPanelCard.gameObject.SetActive(true);
        tempPanelCard.rectTransform.SetAsLastSibling();
        tempPanelCard.transform.localScale = Vector3.one * 0.1f;

        Vector2 fromPos = new Vector2(rectTransform.rect.width * 0.5f - 20, -35);
        Vector2 toPos = new Vector2(rectTransform.rect.width * -0.5f + 20, -35);
        tempPanelCard.rectTransform.anchoredPosition = fromPos;
        await tempPanelCard.rectTransform.DOJumpAnchorPos(toPos, 20, 1, 0.1f)
                    .SetAutoKill().WaitForCompletion(true);
        tempPanelCard.gameObject.SetActive(false);
    }

    /// <summary>
    /// A picked card is handled first, as in folding. For a card in hand, its dissolve and the
    /// reflow of the others run together, and the view is destroyed after both finish.
    /// </summary>
    public async Task DissolveCard(Card card) {
        int index = Cards.IndexOf(card);
        if (PickingCardIndex >= 0 && card == PickingCard) {
            await PickingPanelCard.Dissolve();
            PickingPanelCard.Destroy();
            PickingCardIndex = -1;
        } else if (index >= 0) {
            Panel_Card panelCard = PanelCards[index];
            RemoveAt(index);
            await Task.WhenAll(panelCard.Dissolve(), AdjustAllChildViews());
            panelCard.Destroy();
        } else Debug.LogError("Cannot Dissolve the card which isn't in hand");
    }

    /// <summary>
    /// A temporary view grows from zero at the draw pile to 1.2 scale above the panel, then
    /// dissolves after 0.4 s. The hand lists are not changed.
    /// </summary>
    public async Task DissolveCardFromDrawPile(Card card) {
        Panel_Card panelCard = CreateCard(card, true);
        panelCard.transform.localScale = Vector3.zero;
        panelCard.rectTransform.anchoredPosition = DrawPilePos;
        Vector2 fromPos = new Vector2(0, rectTransform.rect.height * 1.1f);
        panelCard.rectTransform.DOScale(1.2f, AnimateDuration);
        panelCard.rectTransform.DOAnchorPos(fromPos, AnimateDuration);
        await Task.Delay(TimeSpan.FromSeconds(0.4f));
        Sound.Ins.PlaySound(SoundType.DissolveCard);
        await panelCard.Dissolve();
        panelCard.Destroy();
    }

    /// <summary>
    /// Uses a non-temporary view, so the card is added to the hand lists. It rises from 0.8 to 1.1
    /// of the panel height with a big glow and is not destroyed here.
    /// </summary>
    private async Task CreateAndPlayCard(Card card) {
        Panel_Card panelCard = CreateCard(card);
        panelCard.GlowMode = Panel_Card.OuterGlowMode.Big;
        panelCard.transform.localScale = Vector3.one * 1.3f;
        panelCard.rectTransform.anchoredPosition = new Vector2(0, rectTransform.rect.height * 0.8f);
        await panelCard.rectTransform.DOAnchorPos(new Vector2(0, rectTransform.rect.height * 1.1f), AnimateDuration).WaitForCompletion(true);

    }

    /// <summary>
    /// Removes the same index from all three lists so they stay aligned.
    /// </summary>
    private void RemoveAt(int index) {
        Cards.RemoveAt(index);
        PanelCards.RemoveAt(index);
        PanelCardActions.RemoveAt(index);
    }
    private void UpdateAllCardViews() {
        foreach (Panel_Card panelCard in PanelCards) {
            panelCard.UpdateView();
        }
    }

    /// <summary>
    /// The delay equals the tween duration, so awaiting callers resume once the reflow ends.
    /// </summary>
    private async Task AdjustAllChildViews() {
        for (int i = 0; i < Cards.Count; i++) {
            PanelCards[i].rectTransform.DOAnchorPos(GetCardPos(i, Cards.Count), AnimateDuration);
            PanelCards[i].rectTransform.SetSiblingIndex(i);
        }
        await Task.Delay(TimeSpan.FromSeconds(AnimateDuration));
    }


    /// <summary>
    /// Splits the width into cardCount + 1 equal gaps and places card i at the (i + 1)th boundary,
    /// centred on 0 with y fixed at 20. For width 600 and 2 cards, the step is 200, so card 0 is at
    /// -100 and card 1 at 100.
    /// </summary>
    private Vector2 GetCardPos(int index, int cardCount) {
        float width = rectTransform.rect.width;
        return new Vector2(width / (cardCount + 1) * (index + 1) - width * 0.5f, 20);
    }
    #endregion Private Methods
}
}
