/*
 * Countable enemy effect whose count is a percentage chance, rolled once at each enemy turn end,
 * to remove one card from the draw pile.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class EnemyEffect_贻误时机 : EnemyEffectCountable
    {
        public EnemyEffect_贻误时机(Battle battle, Enemy enemy) : base(battle, enemy) { }

        public override string GetTipDesc()
        {
            return $"每回合结束时，会有{CountNum}%的概率移除你的抽牌堆中的随机一张牌";
        }

        protected override string GetSecondaryTitle()
        {
            return $"{CountNum}%";
        }

        public override async Task OnEnemyTurnEnd()
        {
            // CountNum 25 gives a 0.25 threshold, about one chance in four. A count of 0 never
            // fires.
            if (Random.value < CountNum / 100f)
            {
                await NotifyApplying();
                await battle.CardManager.RemoveDrawCards(1);
            }
        }
    }
}
