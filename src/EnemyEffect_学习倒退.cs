/*
 * Enemy effect that, at every enemy turn end, notifies its enemy and subtracts half its current
 * progress, rounded toward zero, so CurProgress 7 loses 3 and leaves 4.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_学习倒退 : EnemyEffect
    {
        public EnemyEffect_学习倒退(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"每个回合结束时，学习进度减少到已学习进度的一半";
        }

        public override async Task OnEnemyTurnEnd()
        {
            await NotifyApplying();
            
            enemy.AddProgress(-enemy.CurProgress / 2);
        }
    }
}
