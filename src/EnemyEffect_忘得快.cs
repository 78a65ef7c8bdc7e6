/*
 * Enemy effect exposing a learning-rate percentage through GetAdditionPercent; it starts at 100,
 * drops after every positive progress change and is shown as the secondary title.
 */
using System;
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_忘得快 : EnemyEffect
    {
        private int curSpeed = 100;
        
        public EnemyEffect_忘得快(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        protected override string GetSecondaryTitle()
        {
            return curSpeed + "%";
        }

        public override string GetTipDesc()
        {
            return $"每学习一次，该知识点的学习效率降低5%，直到最低值（10%）为止。(当前学习效率为{curSpeed}%)";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                // Lowered by 5 but clamped at 10, so 100 reaches 10 after 18 gains and further
                // gains keep it there.
                curSpeed = Math.Max(curSpeed - 5, 10);
                await NotifyApplying();
            }
        }
        
        public float GetAdditionPercent()
        {
            return curSpeed / 100f;
        }

    }
}
