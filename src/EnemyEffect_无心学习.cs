
/*
 * Turnable enemy effect with no hooks of its own; its base counts CountNum down at each player
 * turn end and removes it at zero.
 */
namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_无心学习 : EnemyEffectTurnable
    {
        public EnemyEffect_无心学习(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"该知识点的学习效率为0。持续{CountNum}回合";
        }

    }
}
