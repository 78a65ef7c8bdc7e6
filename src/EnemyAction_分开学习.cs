/*
 * Replaces the current enemy with two enemies named EnemyName1 and EnemyName2, each given a
 * ProgressMax equal to the progress the original still lacked.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_分开学习 : EnemyAction
    {
        
        public string EnemyName1;
        public string EnemyName2;
        
        public override string ActionDesc()
        {
            return $"分开学习";
        }

        public override string ResultDesc()
        {
            return "分成两个知识点进行学习";
        }

        public override  async Task Apply()
        {
            // Read before the removal, so ProgressMax 100 with CurProgress 60 gives each new enemy
            // a ProgressMax of 40.
            int progressMax = CurEnemy.ProgressMax-CurEnemy.CurProgress;
            CurBattle.CurChallenge.ForceRemoveEnemy(CurEnemy);
            CurBattle.CurChallenge.AddEnemy(EnemyName1).ProgressMax = progressMax;
            CurBattle.CurChallenge.AddEnemy(EnemyName2).ProgressMax = progressMax;
        }

    }
}
