/*
 * Enemy effect that, when its enemy succeeds, sets the challenge's WillSucceed flag and then
 * notifies the enemy; the flag is set first, before the await.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_主要难点 : EnemyEffect
    {
        public EnemyEffect_主要难点(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return "该知识点学习完成后，即可完成挑战";
        }

        public override async Task OnEnemySucceed()
        {
            battle.CurChallenge.WillSucceed = true;
            
            await NotifyApplying();
        }

    }
}
