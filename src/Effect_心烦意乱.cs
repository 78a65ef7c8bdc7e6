/*
 * A Bad turn-limited effect defined by its type and tip text; it counts down at each player turn
 * end.
 */
namespace IL
{
    public class Effect_心烦意乱 : EffectTurnable
    {
        public Effect_心烦意乱(Battle battle) : base(battle)
        {
        }
        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return $"耐心下降值增加50%。持续{CountNum}回合。";
        }
    }
}
