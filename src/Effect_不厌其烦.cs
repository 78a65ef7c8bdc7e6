/*
 * A Good turn-limited effect defined only by its type and tip text; its count ages before each
 * player turn.
 */
namespace IL
{
    public class Effect_不厌其烦 : EffectTurnable
    {
        public Effect_不厌其烦(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Good;

        public override string GetTipDesc()
        {
            return $"耐心减少值会减少25%。持续{CountNum}回合。";
        }
    }
}
