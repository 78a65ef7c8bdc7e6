/*
 * Enemy action that lowers patience by NumberChecker.CheckMinusPatience(CurEnemy, num) and adds
 * turnCount stacks of Effect_异常烦躁, running both at once.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class EnemyAction_减少耐心和异常烦躁 : EnemyAction
    {
        
        public int num;
        public int inc;
        public int turnCount;

        public override string ActionDesc()
        {
            return "边做作业边背书";
        }

        public override string ResultDesc()
        {
            return $"耐心-{CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num)}"
                   +$",异常烦躁({turnCount}层)";
        }


        public override async Task Apply()
        {
            Task patienceTask = CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num), CurEnemy);
            // num rises only after this use has read it, so num 3 and inc 2 cost 3 now, while
            // later uses and ResultDesc show 5.
            num += inc;
            Task effectTask = CurBattle.EffectManager.AddCountableEffect<Effect_异常烦躁>(turnCount);
            await Task.WhenAll(patienceTask, effectTask);
        }

    }
}
