/*
 * Enemy effect exposing a learning-rate percentage through GetAdditionPercent; it starts at 50,
 * rises by 10 after every positive progress change and is shown as the secondary title.
 */
using System;
using System.Threading.Tasks;


namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_半生不熟 : EnemyEffect
    {
        private int curSpeed = 50;
        
        public EnemyEffect_半生不熟(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }
        
        protected override string GetSecondaryTitle()
        {
            return curSpeed + "%";
        }

        public override string GetTipDesc()
        {
            return $"该知识点的学习效率只有{curSpeed}%，每当学习进度有所增加时，效率上涨10%。";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                // There is no upper cap, so after six gains curSpeed is 110 and GetAdditionPercent
                // returns 1.1.
                curSpeed += 10;
                await NotifyApplying();
            }
        }
        
        public float GetAdditionPercent()
        {
            return curSpeed / 100f;
        }


    }
}
