/*
 * A Bad effect with no countdown or self-removal. For every card played, it discards one random
 * hand card concurrently with its notification.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Effect_丢三落四 : Effect
    {
        public Effect_丢三落四(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return "每打出一张牌，丢弃一张随机手牌。";
        }

        public override async Task OnPlayCard(Card card)
        {
            await Task.WhenAll(
                battle.CardManager.ThrowOneRandomCard(),
                NotifyApplying()
            );
        }
    }
}
