/*
 * A Bad countable that, on its first aging at player turn end, adds Effect_无法学习 with the same
 * count and then removes itself.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Effect_下次不学 : EffectCountable
    {
        public Effect_下次不学(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Bad;

        public override string GetTipDesc()
        {
            return $"下{CountNum}个回合，无法学习(不能打出学习牌)";
        }

        protected override async Task OnOneTurnEnd()
        {
            // The replacement is added, concurrently with the notification, before this effect is
            // removed.
            await Task.WhenAll(
                battle.EffectManager.AddCountableEffect<Effect_无法学习>(CountNum),
                NotifyApplying()
            );

            await battle.EffectManager.RemoveEffect(this);
        }
    }
}
