/*
 * A Good countable that, at each player turn end, adds CountNum progress to the enemy with the
 * most progress and then decrements. A count of 3 gives 3, then 2, then 1 before removal.
 */
using System.Threading.Tasks;
using SelroVan;
using UnityEngine;
using DG.Tweening;

namespace IL
{
    public class Effect_兴趣 : EffectCountable
    {
        public Effect_兴趣(Battle battle) : base(battle)
        {
        }

        public override EffectType EffectType => EffectType.Good;

        public override string GetTipDesc()
        {
            return "回合结束时对学习进度最多的知识点进行学习(其进度增加该数值，同时该数值-1)";
        }

        public override async Task OnPlayerTurnEnd()
        {
            // FindEnemyOfMostProgress returns null when there are no enemies, and that null is
            // passed straight to AddProgress.
            await battle.NumberManager.AddProgress(battle.CurChallenge.FindEnemyOfMostProgress(), CountNum);
            CountNum--;
            await NotifyApplying();
            if (CountNum <= 0)
                await battle.EffectManager.RemoveEffect(this);
        }
    }
}
