/*
 * Shows one enemy in battle: its name, progress and next action, plus a child list of its effects.
 * OnData binds the enemy, gives it a back-reference to this panel and creates the effect list;
 * OnUpdate then redraws the texts and progress bar on every update from the enemy's current state.
 * StartApplyAction and EndApplyAction are awaited as a pair around the enemy's action: the first
 * shows the chosen background, brings the panel to the front and enlarges the next-action box, and
 * the second restores all of that. The list that owns these panels sets ShowTargetOutline while a
 * card is being dragged.
 */
using DG.Tweening;
using SelroVan;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace IL
{
    public class Panel_Enemy : AViewWithUpdate
    {
        UnityEngine.UI.Text NameText;
        UnityEngine.UI.Text ProgressText;

        UnityEngine.UI.Text NextActionDescText;
        UnityEngine.UI.Text NextActionResultText;

        RectTransform NextAction;

        public Enemy CurEnemy;
        public Panel_Battle PanelBattle;

        Transform TargetOutline;

        /// <summary>
        /// Only the setter and the declaration touch this field; the action and success methods
        /// switch the backgrounds directly.
        /// </summary>
        bool showTargetOutline;
        public bool ShowTargetOutline
        {
            get => showTargetOutline;
            set
            {
                // Compares against the stored field rather than the active backgrounds, so
                // assigning the value it already holds changes nothing on screen.
                if (value != showTargetOutline)
                {
                    showTargetOutline = value;
                    BackgroundNormal.SetActive(!showTargetOutline);
                    BackgroundHighLighting.SetActive(showTargetOutline);
                }
            }
        }

        /// <summary>
        /// Reads effectList, which exists only after OnData has run.
        /// </summary>
        public float TotalHeight => rectTransform.rect.height + NextAction.rect.height + effectList.rectTransform.rect.height;

        GameObject BackgroundNormal;
        GameObject BackgroundHighLighting;
        GameObject BackgroundHighChosen;

        Image progressBar;
        Panel_EnemyEffectList effectList;
        /// <summary>
        /// Written by StartApplyAction and read back by EndApplyAction, so the two must run in that
        /// order.
        /// </summary>
        int siblingIndex;
        protected override void OnInit()
        {
            // Each path is looked up under this panel's own transform, so the prefab must contain
            // every one of these child names.
            NameText = this.GetChildComponent<UnityEngine.UI.Text>("Name");
            ProgressText = this.GetChildComponent<UnityEngine.UI.Text>("Progress/Number");
            progressBar = this.GetChildComponent<UnityEngine.UI.Image>("Progress/ProgressBar/Number");
            NextAction = this.GetChildComponent<RectTransform>("NextAction");
            NextActionDescText = this.GetChildComponent<UnityEngine.UI.Text>("NextAction/ActionDesc");
            NextActionResultText = this.GetChildComponent<UnityEngine.UI.Text>("NextAction/ResultDesc");

            BackgroundNormal = GetChildGameObject("BackgroundNormal");
            BackgroundHighLighting = GetChildGameObject("BackgroundHighLighting");
            BackgroundHighChosen = GetChildGameObject("BackgroundChosen");
        }

        public void UpdateEffectViews()
        {
            effectList.UpdateAllViews();
        }

        protected override void OnData(object data)
        {
            CurEnemy = (Enemy)data;
            // The back-reference lets code that holds only the enemy reach its panel.
            CurEnemy.PanelEnemy = this;
            // The effect list receives the same enemy and subscribes to its effect events itself.
            effectList = CreateViewChild<Panel_EnemyEffectList>("Effects", CurEnemy);


            NameText.text = CurEnemy.Name;
            ProgressText.text = string.Format("{0}/{1}", CurEnemy.CurProgress, CurEnemy.ProgressMax);
        }

        public void ShowNextAction(bool show = true)
        {
            NextAction.gameObject.SetActive(show);
        }

        public async Task StartApplyAction()
        {
            BackgroundNormal.gameObject.SetActive(false);
            BackgroundHighLighting.gameObject.SetActive(false);
            BackgroundHighChosen.gameObject.SetActive(true);
            // The index is saved before the move so EndApplyAction can put the panel back; being
            // the last sibling draws it above the other enemy panels.
            siblingIndex = rectTransform.GetSiblingIndex();
            rectTransform.SetAsLastSibling();
            Sound.Ins.PlaySound(SoundType.EnemyAction);
            // Waits for the 0.3 s grow to 1.3x and then pauses a further 0.2 s before returning to
            // the caller.
            await NextAction.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic).WaitForCompletion();

            await Task.Delay(TimeSpan.FromSeconds(0.2f));
        }

        //结束行动
        public async Task EndApplyAction()
        {
            await Task.Delay(TimeSpan.FromSeconds(0.2f));

            // Puts back the normal background and hides the next-action box that StartApplyAction
            // highlighted.
            BackgroundNormal.gameObject.SetActive(true);
            BackgroundHighLighting.gameObject.SetActive(false);
            BackgroundHighChosen.gameObject.SetActive(false);
            NextAction.gameObject.SetActive(false);
            // Undoes the 1.3x scale from StartApplyAction so the next turn starts from normal
            // size.
            NextAction.localScale = Vector3.one;
            rectTransform.SetSiblingIndex(siblingIndex);
        }

        public async Task ShowSucceed()
        {
            BackgroundNormal.gameObject.SetActive(true);
            BackgroundHighLighting.gameObject.SetActive(false);
            BackgroundHighChosen.gameObject.SetActive(false);

            NextAction.gameObject.SetActive(false);
            GetChildGameObject("Succeed").gameObject.SetActive(true);
            // Fades the CanvasGroup on this object to alpha 0.2 over one second; the object must
            // have that component.
            await GetComponent<CanvasGroup>().DOFade(0.2f, 1f).SetEase(Ease.InCubic).WaitForCompletion();
        }

        public async void ShowAddProgressTip(int changedProgress)
        {
            // The panel's centre is taken in world space and divided by the canvas scale factor:
            // world (540, 960) with factor 2 gives (270, 480), and the tip is placed at (270,
            // 490).
            Vector2 centerPosition = rectTransform.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            Vector2 localPoint = centerPosition / GameManager.Ins.CanvasScaleFactor;
            Vector2 targetPosition = localPoint + new Vector2(0f, 10f);
            Tip_AddProgress.Create(targetPosition, changedProgress);
        }

        protected override void OnUpdate()
        {
            NameText.text = CurEnemy.Name;
            ProgressText.text = string.Format("{0}/{1}", CurEnemy.CurProgress, CurEnemy.ProgressMax);
            // The cast makes the division fractional: 3 of 10 gives 0.3, where integer division
            // would give 0.
            progressBar.fillAmount = (float)CurEnemy.CurProgress / CurEnemy.ProgressMax;
            NextActionDescText.text = CurEnemy.NextAction.ActionDesc();
            NextActionResultText.text = CurEnemy.NextAction.ResultDesc();
        }
    }
}
