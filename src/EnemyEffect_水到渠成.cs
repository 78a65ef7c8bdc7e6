/*
 * Turnable enemy effect that, once the base countdown reaches zero at a player turn end, notifies
 * and adds ProgressMax progress to its enemy.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_水到渠成 : EnemyEffectTurnable
    {
        public EnemyEffect_水到渠成(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"{CountNum}回合后，该知识点马上学习完成。";
        }

        public override async Task OnPlayerTurnEnd()
        {
            // The base call decrements CountNum and may remove this effect first, so the check
            // below sees the new value.
            await base.OnPlayerTurnEnd();
            if (CountNum <= 0)
            {
                await NotifyApplying();
                await enemy.AddProgress(enemy.ProgressMax);
            }
        }
    }
}
