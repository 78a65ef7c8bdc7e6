/*
 * Enemy action that adds up to three enemies by name to the current challenge: enemy always, and
 * enemy2 and enemy3 only when they are non-empty.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyAction_学习新知识点 : EnemyAction
    {
        public string enemy;
        public string enemy2;
        public string enemy3;
        
        public override string ActionDesc()
        {
            return $"学习新知识点";
        }

        public override string ResultDesc()
        {
            // With enemy A, enemy2 empty and enemy3 C, this gives 加入知识点:A,C, and empty names add
            // no comma.
            return "加入知识点:" + enemy + (!string.IsNullOrEmpty(enemy2) ? ","+enemy2 : "") +(!string.IsNullOrEmpty(enemy3) ? ","+enemy3 : "");
        }

        public override async Task Apply()
        {
            CurBattle.CurChallenge.AddEnemy(enemy);
            if (!string.IsNullOrEmpty(enemy2))
            {
                CurBattle.CurChallenge.AddEnemy(enemy2);
            }
            if (!string.IsNullOrEmpty(enemy3))
            {
                CurBattle.CurChallenge.AddEnemy(enemy3);
            }
        }

    }
}
