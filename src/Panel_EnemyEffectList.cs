/*
 * Keeps one Panel_Effect child for each effect of an enemy, in step with the enemy's
 * OnEffectChanged callback. The callback is installed while the view is enabled and cleared when
 * it is disabled. An added effect gets a new panel that pops in. A changed, applied or defense
 * event finds the matching panel by index and pops it. A removed effect's panel shrinks and is
 * destroyed. After any of these events is handled, every panel is redrawn.
 */
using SelroVan;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using DG.Tweening;

namespace IL
{
    public class Panel_EnemyEffectList : AView
    {
        /// <summary>
        /// Parallel lists: effects[i] is always shown by panelEffects[i], because every add and
        /// remove changes both lists at the same index.
        /// </summary>
        List<EnemyEffect> effects = new List<EnemyEffect>();
        List<Panel_Effect> panelEffects = new List<Panel_Effect>();

        Enemy enemy ;
        protected override void OnData(object data)
        {
            enemy = (Enemy)data;
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            // Plain assignment replaces any handler the enemy already held, and OnDisable clears
            // it again, so a hidden list gets no events.
            enemy.OnEffectChanged = OnEffectChanged;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            enemy.OnEffectChanged = null;
        }
        async Task OnEffectChanged(ListItemEventType eventType, EnemyEffect effect)
        {
            if (eventType == ListItemEventType.Add)
            {
                Sound.Ins.PlaySound(SoundType.EnemyEffect);
                var panelEffect = ViewFactory.Create<Panel_Effect>(rectTransform, effect);
                panelEffects.Add(panelEffect);
                effects.Add(effect);
                // A top-centre pivot keeps the panel's top edge fixed while it is scaled.
                panelEffect.rectTransform.pivot = new Vector2(0.5f, 1f);
                await PlayAnimation(panelEffect.rectTransform);
            }
            else if (eventType == ListItemEventType.Changed || eventType == ListItemEventType.Apply)
            {
                Sound.Ins.PlaySound(SoundType.EnemyEffect);
                // An effect with no panel returns early, before the final UpdateAllViews.
                int index = effects.IndexOf(effect);
                if (index >= 0)
                {
                    var panelEffect = panelEffects[index];
                    panelEffect.UpdateView();
                    await PlayAnimation(panelEffect.rectTransform);
                }
                else
                {
                    return;
                }
            }
            else if (eventType == ListItemEventType.Remove)
            {
                int index = effects.IndexOf(effect);
                if (index >= 0)
                {
                    // Both list entries are removed before the shrink is awaited, so events that
                    // arrive during the animation no longer find this panel.
                    effects.RemoveAt(index);
                    var panelEffect = panelEffects[index];
                    panelEffects.RemoveAt(index);
                    await panelEffect.rectTransform.DOScale(0.1f, 0.3f).SetEase(Ease.InCubic).WaitForCompletion();
                    panelEffect.Destroy();
                    panelEffect = null;
                }
                else
                {
                    return;
                }
            }
            else if (eventType == ListItemEventType.Defense)
            {
                Sound.Ins.PlaySound(SoundType.Defense);
                int index = effects.IndexOf(effect);
                if (index >= 0)
                {
                    var panelEffect = panelEffects[index];
                    panelEffect.UpdateView();
                    Vector2 centerPosition = panelEffect.rectTransform.localToWorldMatrix.MultiplyPoint(Vector3.zero);
                    // The same world-to-canvas conversion as the enemy panel, with the number tip
                    // raised 50 units above the effect's centre.
                    Vector2 localPoint = centerPosition / GameManager.Ins.CanvasScaleFactor;
                    Vector2 targetPosition = localPoint + new Vector2(0f, 50f);
                    Tip_Number.Create(targetPosition, BattleNumberManager.DefenseByTempDifficulty.ToString());
                    await PlayAnimation(panelEffect.rectTransform);
                }
                else
                {
                    return;
                }
            }

            // Event types that match none of the branches also fall through to this refresh.
            UpdateAllViews();
        }

        public void UpdateAllViews()
        {
            foreach (var panelEffect in panelEffects)
            {
                panelEffect.UpdateView();
            }
        }
        /// <summary>
        /// Pops the panel to 1.3x in 0.3 s, then settles it back to 1x in 0.2 s, half a second in
        /// all.
        /// </summary>
        async Task PlayAnimation(RectTransform panel)
        {
            await panel.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic).WaitForCompletion();
            await panel.DOScale(1f, 0.2f).SetEase(Ease.InCubic).WaitForCompletion();
        }
    }
}
