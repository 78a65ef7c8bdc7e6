/*
 * Countable enemy effect that discards random hand cards in proportion to each positive progress
 * change.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_得不偿失 : EnemyEffectCountable
    {
        public EnemyEffect_得不偿失(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"在一次学习过程中，学习进度每增加{CountNum}，你丢弃一张随机手牌。";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                // One discard per whole CountNum of gain, so CountNum 5 and a gain of 12 give 2
                // discards, while a gain under CountNum discards nothing and skips the
                // notification.
                int count = changedNum / CountNum;
                if (count > 0)
                {
                    await NotifyApplying();
                }
                for (int i = 0; i < count; i++)
                {
                    await battle.CardManager.ThrowOneRandomCard();
                }
            }
        }
    }
}
