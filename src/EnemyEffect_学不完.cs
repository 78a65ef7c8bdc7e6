/*
 * Enemy effect that counts enemy turn ends while its enemy is in the succeeded state; once that
 * count passes three, it resets the enemy's progress to zero and calls OnEnable on it.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_学不完 : EnemyEffect
    {
        private int turn = 0;

        public EnemyEffect_学不完(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }
        

        protected override string GetSecondaryTitle()
        {
            if (turn <= 0)
            {
                return "";
            }

            return turn + "";
        }


        public override string GetTipDesc()
        {
            return $"在该知识点学完的3回合后，如果还有其他知识点没有学完，则该知识点需要重新学习。";
        }

        public override async Task OnEnemyTurnEnd()
        {
            if (enemy.Succeed())
            {
                turn++;
                // turn must exceed 3, so the reset happens on the fourth consecutive succeeded
                // turn end; any turn end while not succeeded restarts the count at 0.
                if (turn > 3)
                {
                    await Task.WhenAll(
                        NotifyApplying(),
                        enemy.AddProgress(-enemy.CurProgress)
                    );
                    enemy.OnEnable();
                    turn = 0;
                }
            }
            else
            {
                turn = 0;
            }
        }
    }
}
