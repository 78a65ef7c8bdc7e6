/*
 * Enemy effect that, when its enemy succeeds, notifies it and then gives every other enemy in the
 * challenge half of its own ProgressMax as progress.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_内在规律 : EnemyEffect
    {
        public EnemyEffect_内在规律(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return "该知识点学习完成后，其他知识点的学习进度直接完成50%";
        }

        public override async Task OnEnemySucceed()
        {
            await NotifyApplying();
            
            
            foreach (Enemy other in battle.CurChallenge.Enemies.ToList())
            {
                // Rounded down per enemy, so ProgressMax 15 gives 7; the succeeding enemy itself
                // is skipped.
                if(other!=enemy)
                    other.AddProgress(Mathf.FloorToInt(other.ProgressMax * 0.5f));
            }
            
        }
    }
}
