/*
 * Shows the active technics and effects of a battle as a grid of icon panels and keeps the grid in
 * step with the two managers passed in as data. OnData stores the managers. OnEnable subscribes to
 * their change events, clears the grid and rebuilds the technics panels, and OnDisable
 * unsubscribes. Effect panels are kept ordered by a fixed name-priority list. Handlers that add or
 * remove panels call AdjustViews, which puts technics first and shrinks the cells until every
 * child fits.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using SelroVan;
using UnityEngine;

namespace IL
{
    public class Panel_EffectList : AView
    {
        /// <summary>
        /// effects and panelEffects are parallel lists: index i of one belongs to index i of the
        /// other, so every insert or remove must hit the same index in both.
        /// </summary>
        private List<Effect> effects = new List<Effect>();
        private List<Panel_Effect> panelEffects = new List<Panel_Effect>();
        /// <summary>
        /// Built in AllTechnics order, and the Apply handler depends on that order still matching
        /// the manager's list.
        /// </summary>
        private List<Panel_Technics> panelTechnicses = new List<Panel_Technics>();
        
        /// <summary>
        /// MaxCellSize is the starting cell edge; AdjustViews scales both gaps with the cell, so at
        /// a cell size of 35 the gaps are 5 and 2.5.
        /// </summary>
        private const float MaxCellSize = 70f;
        private const float CellSpaceX = 10f;
        private const float CellSpaceY = 5f;
        
        private TechnicsManager TechnicsManager;
        private BattleEffectManager EffectManager;

        // 方便排序所增加的效果优先级
        private List<string> sortedEffectNames = new List<string>
        {
            "气血紊乱",
            "无法学习",
            "卡牌无效",
            "军令状",
            "次数限定",
            "临时耐心",
            "临时耐心不消失",
            "兴趣",
            "悟性",
            "悟性减少",
            "细心",
            "快速学习",
            "不厌其烦",
            "百折不摧",
            "下回合体力增减",
            "下回合多抽少抽手牌",
            "能力多打",
            "举一反三",
            "劳逸结合",
            "坚韧不拔",
            "多多益善",
            "天天休息",
            "天天看书",
            "继续学习",
            "苦尽甘来",
            "静心修养",
            "下次不学",
            "丢三落四",
            "厌恶学习",
            "异常烦躁",
            "心烦意乱"
        };

        /// <summary>
        /// data must be a (BattleEffectManager, TechnicsManager) tuple or the cast throws; either
        /// element may be null, and the enable/disable hooks skip a null one.
        /// </summary>
        protected override void OnData(object data)
        {
            (this.EffectManager, this.TechnicsManager) = ((BattleEffectManager, TechnicsManager)) data;
        }

        protected override void OnEnable()
        {
            if (this.EffectManager != null)
            {
                this.EffectManager.AddEffectEventCallback(OnEffectChanged);
            }

            if (this.TechnicsManager != null)
            {
                // Plain assignment replaces any handler already stored on OnTechnicsChanged rather
                // than adding to it.
                this.TechnicsManager.OnTechnicsChanged = (eventType, technics) => OnTechnicsChanged(eventType, technics);
            }
            
            // Iterates backwards because detaching shifts child indexes. Unity's Destroy is
            // deferred, so SetParent(null) makes childCount drop at once and keeps dying panels
            // out of the layout count.
            for (int i = rectTransform.childCount - 1; i >= 0; i--)
            {
                Transform child = rectTransform.GetChild(i);
                child.SetParent(null);
                Object.Destroy(child.gameObject);
            }
            // Effect panels are not rebuilt here; they come back only through later Add events.
            effects.Clear();
            panelEffects.Clear();
            panelTechnicses.Clear();
            if (this.TechnicsManager != null)
            {
                foreach (var technics in this.TechnicsManager.AllTechnics)
                {
                    var panelTechnics = ViewFactory.Create<Panel_Technics>(rectTransform, technics);
                    panelTechnics.rectTransform.pivot = new Vector2(0.5f, 0);
                    panelTechnicses.Add(panelTechnics);
                }
            }
            AdjustViews();
        }

        protected override void OnDisable()
        {
            if (this.EffectManager != null)
            {
                this.EffectManager.RemoveEffectEventCallback(OnEffectChanged);
            }

            if (this.TechnicsManager != null)
            {
                this.TechnicsManager.OnTechnicsChanged = null;
            }
        }
        
        // 按优先级找到effect应插入的位置
        private int GetInsertIndex(Effect effect)
        {
            // Returns the index just before the first existing effect with the same or a later
            // priority. For example, with priorities [0, 8, 9] and a new effect of priority 8, the
            // loop stops at i = 1 and returns 1. The list is assumed to be sorted already.
            int insertIndex = 0;
            int index = sortedEffectNames.IndexOf(effect.Name);
            if (index < 0)
            {
                Debug.LogError("Cannot find the weight of the effectName: " + effect.Name);
                // An unlisted name is logged and goes to the front.
                return 0;
            }
            for (int i = 0; i < effects.Count; i++)
            {
                if (sortedEffectNames.IndexOf(effects[i].Name) >= index)
                {
                    break;
                }
                insertIndex = i + 1;
            }
            return insertIndex;
        }

        private void UpdateAllTechnicsViews()
        {
            foreach (var panelTechnics in panelTechnicses)
            {
                panelTechnics.UpdateView();
            }
        }
    
        private async Task OnTechnicsChanged(ListItemEventType eventType, Technics technics)
        {
            // Every technics panel is refreshed before the event-specific work, whatever the event
            // type.
            UpdateAllTechnicsViews();
            
            switch (eventType)
            {
                case ListItemEventType.Apply:
                {
                    var i = this.TechnicsManager.AllTechnics.IndexOf(technics);
                    var panelTechnics = panelTechnicses[i];
                    Sound.Ins.PlaySound(SoundType.Effect);
                    await PlayAnimation(panelTechnics.rectTransform);
                    break;
                }
                case ListItemEventType.Remove:
                {
                    // The panel is matched by its technics reference and taken out of the list
                    // before the 0.3 s shrink. AdjustViews runs only after the detach, so the grid
                    // closes the gap once the animation ends.
                    var panelTechnics = panelTechnicses.Find(panel => panel.technics == technics);
                    if (panelTechnics != null)
                    {
                        panelTechnicses.Remove(panelTechnics);
                        await panelTechnics.rectTransform.DOScale(0.1f, 0.3f).SetEase(Ease.InCubic).WaitForCompletion(true);
                        panelTechnics.transform.SetParent(null);
                        panelTechnics.Destroy();
                        AdjustViews();
                    }
                    panelTechnics = null;
                    break;
                }
                case ListItemEventType.Add:
                {
                    // A new technics panel is appended after the existing ones; AdjustViews then
                    // moves the effect panels behind it.
                    var panelTechnics = ViewFactory.Create<Panel_Technics>(rectTransform, technics);
                    panelTechnics.rectTransform.pivot = new Vector2(0.5f, 0);
                    panelTechnicses.Add(panelTechnics);
                    AdjustViews();
                    Sound.Ins.PlaySound(SoundType.Effect);
                    break;
                }
            }
        }

        private async Task OnEffectChanged(ListItemEventType eventType, Effect effect)
        {
            switch (eventType)
            {
                case ListItemEventType.Add:
                {
                    Sound.Ins.PlaySound(SoundType.Effect);
                    // Inserting at the same index in both lists keeps them aligned.
                    var insertIndex = GetInsertIndex(effect);
                    effects.Insert(insertIndex, effect);
                    var panel = ViewFactory.Create<Panel_Effect>(rectTransform, effect);
                    panelEffects.Insert(insertIndex, panel);
                    AdjustViews();
                    await PlayAnimation(panel.rectTransform);
                    break;
                }
                case ListItemEventType.Changed:
                case ListItemEventType.Apply:
                {
                    Sound.Ins.PlaySound(SoundType.Effect);
                    // Changed and Apply share this path: refresh the panel, relayout, then pop it.
                    var i = effects.IndexOf(effect);
                    if (i < 0)
                    {
                        Debug.LogWarning($"Effect {effect.Name} cannot be changed,for it has been removed !");
                        break;
                    }
                    var panel = this.panelEffects[i];
                    panel.UpdateView();
                    AdjustViews();
                    await PlayAnimation(panel.rectTransform);
                    break;
                }
                case ListItemEventType.Remove:
                {
                    // An unknown effect is ignored silently. Both lists drop the entry before the
                    // animation, so later events see consistent indexes.
                    var i = effects.IndexOf(effect);
                    if (i < 0)
                        break;
                    effects.RemoveAt(i);
                    var panel = this.panelEffects[i];
                    panelEffects.RemoveAt(i);
                    await panel.rectTransform.DOScale(0.1f, 0.3f).SetEase(Ease.InCubic).WaitForCompletion(true);
                    panel.transform.SetParent(null);
                    panel.Destroy();
                    AdjustViews();
                    panel = null;
                    break;
                }
                case ListItemEventType.Defense:
                {
                    Sound.Ins.PlaySound(SoundType.Defense);
                    var i = effects.IndexOf(effect);
                    if (i < 0)
                    {
                        Debug.LogWarning($"Effect {effect.Name} cannot be changed,for it has been removed !");
                        break;
                    }
                    var panel = this.panelEffects[i];
                    panel.UpdateView();
                    AdjustViews();
                    // Turns the panel's local origin into world space and divides by the canvas
                    // scale factor to get canvas units. It then raises the point by 50 so the
                    // defense number appears above the panel.
                    Tip_Number.Create(panel.rectTransform.localToWorldMatrix.MultiplyPoint(Vector3.zero) / GameManager.Ins.CanvasScaleFactor + new Vector3(0, 50), BattleNumberManager.DefenseByTempPatience.ToString());
                    await PlayAnimation(panel.rectTransform);
                    break;
                }
            }
        }

        /// <summary>
        /// A 0.5 s pop: scale up to 1.3 over 0.3 s, then back to 1 over 0.2 s.
        /// </summary>
        private async Task PlayAnimation(RectTransform panel)
        {
            await panel.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic).WaitForCompletion(true);
            await panel.DOScale(1f, 0.2f).SetEase(Ease.InCubic).WaitForCompletion(true);
        }

        //根据Panel的数量调整布局
        private void AdjustViews()
        {
            int technicsCount = panelTechnicses.Count;
            for (int i = 0; i < panelEffects.Count; i++)
            {
                // Effect siblings are placed after technicsCount, so the grid order is technics
                // first, then effects in priority order.
                panelEffects[i].transform.SetSiblingIndex(technicsCount + i);
            }
            
            Rect rect = rectTransform.rect;
            float width = rect.width, height = rect.height;
            int columns = 0, rows = 0;
            float cellSpaceX = 0, cellSpaceY = 0;
            float cellSize = MaxCellSize;
            // Shrinks the cell by 1 until columns × rows holds every child. For a 400 × 75 rect
            // with 6 children: at 70 the grid is 5 × 1; at 60 it is still 5 columns; at 59 the x
            // gap is about 8.43 and (400 + 8.43) / 67.43 gives 6 columns, so the loop stops. With
            // no children it stops at once at 70.
            while (true)
            {
                cellSpaceX = CellSpaceX / MaxCellSize * cellSize;
                cellSpaceY = CellSpaceY / MaxCellSize * cellSize;
                columns = (int)((width + cellSpaceX) / (cellSize + cellSpaceX));
                rows = (int)((height + cellSpaceY) / (cellSize + cellSpaceY));
                if (columns * rows >= rectTransform.childCount)
                {
                    break;
                }

                cellSize -= 1;
            }
            // Children fill the grid row by row from the bottom-left anchor. Because the pivot is
            // bottom-centre, x is the cell's centre: at cell 59, column 2 sits at 59 × 2.5 + 8.43
            // × 2 ≈ 164.4.
            for (int i = 0; i < rectTransform.childCount; i++)
            {
                RectTransform child = (RectTransform)rectTransform.GetChild(i);
                child.pivot = new Vector2(0.5f, 0f);
                child.anchorMax = Vector2.zero;
                child.anchorMin = Vector3.zero;
                child.sizeDelta = Vector2.one * cellSize;
                int col = (i) % columns;
                int row = (i) / columns;
                child.anchoredPosition = new Vector2(cellSize * (col + 0.5f) + cellSpaceX * col, cellSize * (row) + cellSpaceY * row);
            }
        }
    }
}
