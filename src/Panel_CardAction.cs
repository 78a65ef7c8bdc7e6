/*
 * Turns dragging a card in the battle hand into playing it. A PanelDraggable on the same object
 * reports pick-up, drag, put-down and end of drag. While dragging, a 学习 card looks for an enemy
 * under its rectangle and other cards check whether they are lifted high enough; the glow goes Big
 * when the card could be played. Ending the drag tries CurBattle.TryPlayCard. On failure the card
 * gets its small glow back, loses its target and can be put back into ShowingCards.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class Panel_CardAction : SelroVan.AView
    {
        int siblingIndex;
        public Panel_Card PanelCard;
        public Panel_Battle PanelBattle;
        public PanelBattle_ShowingCards ShowingCards;

        private Enemy oldTargetEnemy;
        private PanelDraggable panelDraggable;

        protected override void OnInit()
        {
            // Created once at init; its callbacks are assigned on each enable, replacing earlier
            // ones rather than adding to them.
            panelDraggable = new PanelDraggable();
            panelDraggable.SetGameObject(gameObject);
        }

        protected override void OnEnable()
        {
            panelDraggable.OnPickUpAction = () => { OnPickUp(); };
            panelDraggable.OnPutDownAction = () => { OnPutDown(); };
            panelDraggable.OnDragAction = () =>
            {
                OnDrag();
            };
            panelDraggable.OnEndDragAction = OnEndDrag;
        }
        private void OnPickUp()
        {
            Sound.Ins.PlaySound(SoundType.PickCard);
            ShowingCards.TryPickCard(PanelCard.Card);
            CanPutDown = true;
        }
        private void OnPutDown()
        {
            if (CanPutDown)
            {
                ShowingCards.PutBackCard();
            }
        }
        /// <summary>
        /// True from pick-up until the drag ends, and true again after a failed play, so a put-down
        /// returns the card only when it is not being played.
        /// </summary>
        private bool CanPutDown;
        /// <summary>
        /// Makes the can-use sound play once per entry into the Big glow; it resets when the glow
        /// drops or the target changes.
        /// </summary>
        private bool HasPlayedCanUseSound;
        private void OnDrag()
        {
            if (PanelCard.Card.Category == CardCategory.学习)
            {
                PanelCard.GlowMode = TryFindTargetEnemy() ? Panel_Card.OuterGlowMode.Big : Panel_Card.OuterGlowMode.Small;

                // A change of target redraws the card, so the runtime description is rebuilt for
                // the new target, and allows the sound to play again.
                if(PanelCard.Card.TargetEnemy != oldTargetEnemy)
                {
                    PanelCard.UpdateView();
                    oldTargetEnemy = PanelCard.Card.TargetEnemy;
                    HasPlayedCanUseSound = false;
                }
            }
            else
            {
                PanelCard.GlowMode = HasReachedCanPlayPosition() ? Panel_Card.OuterGlowMode.Big : Panel_Card.OuterGlowMode.Small;
            }



            if (PanelCard.GlowMode == Panel_Card.OuterGlowMode.Big && !HasPlayedCanUseSound)
            {
                HasPlayedCanUseSound = true;
                Sound.Ins.PlaySound(PanelCard.Card.Category == CardCategory.学习 ? SoundType.FindCardTarget : SoundType.WillUseCard);
            }
            else if (PanelCard.GlowMode != Panel_Card.OuterGlowMode.Big)
            {
                HasPlayedCanUseSound = false;
            }
        }
        private async Task OnEndDrag()
        {
            CanPutDown = false;
            if (PanelCard.Card.Category == CardCategory.学习)
            {
                // Target search ends before the play attempt; a successful play returns early and
                // skips the reset below.
                PanelBattle.PanelEnemyList.EndFindTargetEnemy();
                if(PanelCard.Card.TargetEnemy != null)
                {
                    if(await PanelCard.Card.CurBattle.TryPlayCard(PanelCard.Card, true))
                    {
                        return;
                    }
                }
            }
            else
            {
                if (HasReachedCanPlayPosition())
                {
                    if (await PanelCard.Card.CurBattle.TryPlayCard(PanelCard.Card, true))
                    {
                        return;
                    }
                }
            }
            // Reached when no play happened or the play failed; restores the hand state.
            CanPutDown = true;
            PanelCard.GlowMode = Panel_Card.OuterGlowMode.Small;
            PanelCard.Card.TargetEnemy = null;
            PanelCard.UpdateView();
        }


        private bool HasReachedCanPlayPosition()
        {
            // Playable once the card's anchored y passes 250, e.g. a card dragged to y 260 counts
            // and one at 240 does not.
            return rectTransform.anchoredPosition.y > 250;
        }

        /// <summary>
        /// Reused buffer for the four world corners, so no new array is made on each drag frame.
        /// </summary>
        Vector3[] corners = new Vector3[4];
        private bool TryFindTargetEnemy()
        {
            rectTransform.GetWorldCorners(corners);
            // Corner 0 is bottom-left and corner 2 is top-right, so this is the card's world-space
            // rectangle. The found enemy is written straight into Card.TargetEnemy, which the out
            // parameter sets on every call.
            Rect rect = new Rect(corners[0], corners[2] - corners[0]);
            return PanelBattle.PanelEnemyList.TryFindTargetEnemy(rect, out PanelCard.Card.TargetEnemy);
        }
    }
}
