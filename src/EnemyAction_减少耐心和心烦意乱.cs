/*
 * Enemy action that lowers patience by the checked amount for num and adds turnCount stacks of
 * Effect_心烦意乱, with both tasks running at once.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class EnemyAction_减少耐心和心烦意乱 : EnemyAction
    {
        
        public int num;
        public int inc;
        public int turnCount;

        public override string ActionDesc()
        {
            return "家长逼你写做作业";
        }

        public override string ResultDesc()
        {
            return $"耐心-{CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num)}"
                   +$",心烦意乱({turnCount}层)";
        }


        public override async Task Apply()
        {
            Task patienceTask = CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num), CurEnemy);
            // The patience task above already took the old num, so num 4 and inc 1 cost 4 now and
            // 5 on the next use.
            num += inc;
            Task effectTask = CurBattle.EffectManager.AddCountableEffect<Effect_心烦意乱>(turnCount);
            await Task.WhenAll(patienceTask, effectTask);
        }

    }
}
