/*
 * Creates and lays out a panel for each enemy of a challenge, and works out which enemy a dragged
 * card is aimed at. The challenge's add and remove events keep PanelEnemies in step with its
 * enemies. EnemyRects caches each panel's world-space rectangle at the same index as PanelEnemies;
 * it is built on the first targeting call and rebuilt after each add or remove. TryFindTargetEnemy
 * outlines the enemy with the largest overlap and remembers it in oldTargetPanelEnemy until the
 * card leaves or EndFindTargetEnemy is called.
 */
using SelroVan;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IL
{
    public class Panel_EnemyList : AView
    {
        Challenge challenge;
        List<Panel_Enemy> PanelEnemies;
        /// <summary>
        /// EnemyRects[i] belongs to PanelEnemies[i]; TryFindTargetEnemy depends on this matching
        /// order.
        /// </summary>
        List<Rect> EnemyRects;
        Panel_Enemy oldTargetPanelEnemy;
        protected override void OnData(object data)
        {
            challenge = (Challenge)data;
            PanelEnemies = new List<Panel_Enemy>();
            var enemies = challenge.Enemies;
            // All three branches create one panel per enemy in list order; an empty enemy list
            // creates none.
            if (enemies.Count == 1)
            {
                CreatePanelEnemy(enemies[0]);
            }
            else if (enemies.Count == 2)
            {
                CreatePanelEnemy(enemies[0]);
                CreatePanelEnemy(enemies[1]);
            }
            else if (enemies.Count > 2)
            {
                foreach (var enemy in enemies)
                {
                    CreatePanelEnemy(enemy);
                }
            }
            AdjustViews();
            challenge.OnEnemyRemoved += enemy =>
            {
                var panelEnemy = PanelEnemies.FirstOrDefault(p => p.CurEnemy == enemy);
                // Removal does not call AdjustViews, so the remaining panels keep their places;
                // only the hit rectangles are rebuilt.
                PanelEnemies.Remove(panelEnemy);
                panelEnemy.Destroy();
                CreateEnemyRects();
            };
            challenge.OnEnemyAdd += enemy =>
            {
                CreatePanelEnemy(enemy);
                AdjustViews();
                CreateEnemyRects();
            };
        }
        Panel_Battle panelBattle;
        public void SetPanelBattle(Panel_Battle panelBattle)
        {
            // The battle panel is stored so that panels created later by CreatePanelEnemy get it
            // too.
            this.panelBattle = panelBattle;
            foreach (var panelEnemy in PanelEnemies)
            {
                panelEnemy.PanelBattle = panelBattle;
            }
        }
        Panel_Enemy CreatePanelEnemy(Enemy enemy)
        {
            // Parenting to this transform makes the anchoredPosition values set in AdjustViews
            // relative to this list.
            var panelEnemy = ViewFactory.Create<Panel_Enemy>(transform, enemy);
            panelEnemy.PanelBattle = panelBattle;
            PanelEnemies.Add(panelEnemy);
            return panelEnemy;
        }

        void CreateEnemyRects()
        {
            EnemyRects = new List<Rect>();
            foreach (var panel in PanelEnemies)
            {
                Vector3[] worldCorners = new Vector3[4]; // 用于存储角点坐标的数组
                // Unity fills the corners bottom-left, top-left, top-right, bottom-right, so [0]
                // is the minimum and [2] the maximum: corners (100, 200) and (300, 500) give a
                // rect at (100, 200) of size 200 by 300.
                panel.rectTransform.GetWorldCorners(worldCorners); // 获取世界坐标系下的角点坐标
                // 转换为矩形
                Rect convertedRect = new Rect(worldCorners[0], worldCorners[2] - worldCorners[0]);
                EnemyRects.Add(convertedRect);
            }
        }

        /// <summary>
        /// These sizes drive the layout: a width of 800 puts the two-panel layout at x = -200 and x
        /// = 200.
        /// </summary>
        float panelWidth => rectTransform.rect.width;
        float panelHeight => rectTransform.rect.height;
        /// <summary>
        /// Places one panel at 1.5x. Two panels go at ±quarter width, 1.1x. Three or more form a
        /// 2x2 grid at 1x, at ±quarter width and height. A fifth or later panel is never positioned.
        /// </summary>
        void AdjustViews()
        {
            if (PanelEnemies.Count == 1)
            {
                PanelEnemies[0].rectTransform.localScale = Vector3.one * 1.5f;
            }
            else if (PanelEnemies.Count == 2)
            {
                PanelEnemies[0].rectTransform.anchoredPosition = new Vector2(panelWidth * -0.25f, 0f);
                PanelEnemies[1].rectTransform.anchoredPosition = new Vector2(panelWidth * 0.25f, 0f);
                PanelEnemies[0].rectTransform.localScale = Vector3.one * 1.1f;
                PanelEnemies[1].rectTransform.localScale = Vector3.one * 1.1f;
            }
            else if (PanelEnemies.Count > 2)
            {
                foreach (var panel in PanelEnemies)
                {
                    panel.rectTransform.localScale = Vector3.one;
                }
                // With an 800 by 600 list the grid slots are (-200, 150), (200, 150), (-200, -150)
                // and (200, -150).
                PanelEnemies[0].rectTransform.anchoredPosition = new Vector2(panelWidth * -0.25f, panelHeight * 0.25f);
                PanelEnemies[1].rectTransform.anchoredPosition = new Vector2(panelWidth * 0.25f, panelHeight * 0.25f);
                PanelEnemies[2].rectTransform.anchoredPosition = new Vector2(panelWidth * -0.25f, panelHeight * -0.25f);
                if (PanelEnemies.Count > 3)
                {
                    PanelEnemies[3].rectTransform.anchoredPosition = new Vector2(panelWidth * 0.25f, panelHeight * -0.25f);
                }
            }
        }
        public void EndFindTargetEnemy()
        {
            // Clears only the remembered target; TryFindTargetEnemy is the method that clears
            // every outline.
            if (oldTargetPanelEnemy != null)
            {
                oldTargetPanelEnemy.ShowTargetOutline = false;
                oldTargetPanelEnemy = null;
            }
        }
        public bool TryFindTargetEnemy(Rect cardRect, out Enemy enemy)
        {
            enemy = null;
            // The rectangles hold the positions from when they were built, not positions the
            // panels move to later.
            if (EnemyRects == null) 
            {
                CreateEnemyRects();
            }    
            // Keeps only the card's upper half: a card at (0, 0) sized 200 by 300 becomes (0, 150)
            // sized 200 by 150.
            cardRect = new Rect(cardRect.x, cardRect.y + cardRect.height / 2, cardRect.width, cardRect.height/2);

            int maxAreaIndex = -1;
            float maxArea = 0;
            for (int i = 0; i < EnemyRects.Count; i++)
            {
                var enemyRect = EnemyRects[i];

                // 计算交叠部分的坐标和大小
                Vector2 overlapPos = new Vector2(Math.Max(cardRect.x, enemyRect.x), Math.Max(cardRect.y, enemyRect.y));
                // Overlap is the larger of the two minimums to the smaller of the two maximums:
                // card (0, 150, 200, 150) and enemy (100, 100, 300, 300) overlap from (100, 150)
                // with size 100 by 150.
                Vector2 overlapSize = new Vector2(Math.Min(cardRect.xMax, enemyRect.xMax), Math.Min(cardRect.yMax, enemyRect.yMax)) - overlapPos;

                // 如果交叠部分的宽度和高度均大于0，则认为拖拽卡片与坐标点重叠
                if (overlapSize.x > 0 && overlapSize.y > 0)
                {
                    float area = overlapSize.x * overlapSize.y;
                    // An overlap must be more than 7000 square units and strictly larger than the
                    // best so far, so on a tie the earlier enemy wins: 100 by 150 gives 15000,
                    // which qualifies, while 80 by 80 gives 6400, which is ignored.
                    if (area > 7000 && maxArea < area)
                    {
                        maxArea = area;
                        maxAreaIndex = i;
                    }
                }
            }

            foreach (var panelEnemy in PanelEnemies)
            {
                // Every outline is cleared first, so at most one enemy is outlined after this
                // call.
                panelEnemy.ShowTargetOutline = false;
            }
            if (maxAreaIndex >= 0)
            {
                // The index comes from EnemyRects and is valid here only because both lists share
                // the same order.
                var panelEnemy = PanelEnemies[maxAreaIndex];
                enemy = panelEnemy.CurEnemy;
                if (oldTargetPanelEnemy != panelEnemy)
                {
                    if (oldTargetPanelEnemy != null)
                    {
                        oldTargetPanelEnemy.ShowTargetOutline = false;
                    }
                    oldTargetPanelEnemy = panelEnemy;
                }
                panelEnemy.ShowTargetOutline = true;
                return true;
            }
            else if (oldTargetPanelEnemy != null)
            {
                // When nothing qualifies, the remembered target is forgotten, and the method
                // returns false with enemy left null.
                oldTargetPanelEnemy.ShowTargetOutline = false;
                oldTargetPanelEnemy = null;
            }
            return false;
        }
    }
}
