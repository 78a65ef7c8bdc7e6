
/*
 * Countable enemy effect with no hooks of its own; it only holds CountNum stacks and shows them as
 * its secondary title.
 */
namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_缺乏耐心 : EnemyEffectCountable
    {
        public EnemyEffect_缺乏耐心(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"耐心的下降值会增加此数值";
        }

    }
}
