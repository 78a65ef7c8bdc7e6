/*
 * Countable enemy effect holding CountNum stacks added by other effects and actions; it removes
 * itself from its enemy as soon as OnAllEnemiesTurnStart fires, clearing all stacks at once.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_临时困难 : EnemyEffectCountable
    {
        public override string GetTipDesc()
        {
            return "阻挡学习进度的增加。一回合后消失";
        }

        public override async Task OnAllEnemiesTurnStart()
        {
            await enemy.RemoveEnemyEffect(this);
        }
        
        public EnemyEffect_临时困难(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

    }
}
