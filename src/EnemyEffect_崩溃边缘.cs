/*
 * Enemy effect that counts turnCount down at each enemy turn end and, when it reaches zero, lowers
 * patience by NumberChecker.CheckMinusPatience(enemy, num) and removes itself.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_崩溃边缘 : EnemyEffect
    {
        int num = 0, turnCount = 0;
        
        public EnemyEffect_崩溃边缘(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        protected override string GetSecondaryTitle()
        {
            return turnCount.ToString();
        }

        public override string GetTipDesc()
        {
            return $"{turnCount}"+"回合结束后，"+$"耐心-{ActualNum()}";
        }

        private int ActualNum()
        {
            return battle.NumberChecker.CheckMinusPatience(enemy, num);
        }

        public override async Task OnEnemyTurnEnd()
        {
           turnCount--;
           // With turnCount 3, the first two turn ends only refresh the display and the third
           // triggers; a starting value of 0 or 1 triggers on the first.
           if (turnCount >0)
           {
               await enemy.NotifyEffectChanged(this);
           }
           else
           {
               await NotifyApplying();
               await battle.NumberManager.AddPatienceThroughTempPatience(-ActualNum(), enemy);
               await enemy.RemoveEnemyEffect(this);
           }
        }
        
        

    }
}
