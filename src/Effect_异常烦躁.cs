/*
 * A Bad turn-limited effect defined by its type and tip text; it counts down at each player turn
 * end.
 */
namespace IL
{
    public class Effect_异常烦躁 : EffectTurnable
    {
        public Effect_异常烦躁(Battle battle) : base(battle)
        {
        }
        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return $"临时耐心增加值减少25%。持续{CountNum}回合。";
        }
    }
}
