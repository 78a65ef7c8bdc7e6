/*
 * A Bad turn-limited effect defined by its type and tip text; it counts down at each player turn
 * end.
 */
namespace IL
{
    public class Effect_无法学习 : EffectTurnable
    {
        public override EffectType EffectType => EffectType.Bad;
        public override string GetTipDesc()
        {
            return $"该回合不能打出学习牌。持续{CountNum}回合。";
        }

        public Effect_无法学习(Battle battle) : base(battle)
        {
        }
    }
}
