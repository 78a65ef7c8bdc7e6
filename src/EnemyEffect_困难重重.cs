/*
 * Countable enemy effect that, at every enemy turn end, notifies and then adds CountNum stacks of
 * EnemyEffect_临时困难 to its enemy, so CountNum 3 adds 3 each turn.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_困难重重 : EnemyEffectCountable
    {
        public EnemyEffect_困难重重(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"每回合结束后，临时困难+{CountNum}";
        }

        public override async Task OnEnemyTurnEnd()
        {
            await NotifyApplying();
            
            await enemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(CountNum);
        }
        
        
        

    }
}
