/*
 * A Bad countable that supplies only text. It removes itself entirely at player turn end, whatever
 * count remains, so the count never carries into the next turn.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Effect_卡牌无效 : EffectCountable
    {
        public Effect_卡牌无效(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return $"该回合内，你打出的下{CountNum}张牌无效";
        }

        public override async Task OnPlayerTurnEnd()
        {
            await battle.EffectManager.RemoveEffect(this);
        }
    }
}
