/*
 * Instant action that lowers the player's patience, through temporary patience, by an amount the
 * battle's number checker adjusts for this enemy. The description uses the same checker for its
 * text.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace IL
{
    public class EnemyAction_减少耐心 : EnemyActionInstant
    {
        int num;
        int inc;
        public override string ActionDesc()
        {
            return "做作业";
        }

        public override string ResultDesc()
        {
            return "耐心-" + CurBattle.NumberChecker.CheckMinusPatienceAndConvertToString(CurEnemy, num);
        }

        public override async Task Apply()
        {
            await CurBattle.NumberManager.AddPatienceThroughTempPatience(-CurBattle.NumberChecker.CheckMinusPatience(CurEnemy, num), CurEnemy);
            // num grows by inc after each use. For example, num 5 with inc 2 gives raw amounts of
            // 5, 7 and 9.
            num += inc;
        }
    }
}
