/*
 * Enemy effect that turns each progress gain into the same number of EnemyEffect_临时困难 stacks on
 * its enemy, so a gain of 8 adds 8 stacks; zero or negative changes do nothing.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_举步维艰 : EnemyEffect
    {
        
        public EnemyEffect_举步维艰(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return "每当学习进度有所增加时，临时困难增加相应的学习值";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                await NotifyApplying();
                

                await enemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(changedNum);
            }
        }

    }
}
