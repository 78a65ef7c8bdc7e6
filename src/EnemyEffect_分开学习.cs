/*
 * Enemy effect that, once its enemy's progress reaches half of ProgressMax, schedules an
 * EnemyAction_分开学习 as that enemy's next action, choosing the two replacement enemy names from a
 * fixed table keyed by the enemy's Name.
 */
using System;
using System.Threading.Tasks;


namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_分开学习 : EnemyEffect
    {
        public EnemyEffect_分开学习(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return "当学习进度过半时，自动分成两个知识点学习";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            // Integer division means ProgressMax 25 gives a threshold of 12; any change, even a
            // negative one, re-checks and re-schedules while at or above it.
            if (enemy.CurProgress >= enemy.ProgressMax / 2)
            {
                await NotifyApplying();
            
                var action = new EnemyAction_分开学习();
                action.CurBattle = battle;
                action.CurEnemy = enemy;
                if (enemy.Name == "合数与质数")
                {
                    action.EnemyName1 = "合数";
                    action.EnemyName2 = "质数";
                    enemy.ForceSetNextAction(action);
                }else if (enemy.Name == "鸡兔同笼问题")
                {
                    action.EnemyName1 = "整数加法";
                    action.EnemyName2 = "整数除法";
                    enemy.ForceSetNextAction(action);
                }
                else
                {
                    // Any other enemy Name throws after NotifyApplying has already run.
                    throw new Exception("不能分开学习：未知的敌人(" + enemy.Name + ")");
                }
                
            }
        }
        
    }
}
