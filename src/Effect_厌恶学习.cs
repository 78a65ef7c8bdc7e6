/*
 * A Bad turn-limited effect defined by its type and tip text; it counts down at each player turn
 * end.
 */
namespace IL
{
    public class Effect_厌恶学习 : EffectTurnable
    {
        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return $"学习速度下降25%。持续{CountNum}回合";
        }

        public Effect_厌恶学习(Battle battle) : base(battle)
        {
        }
    }
}
