/*
 * Stores enemy definitions in insertion order and finds them by exact name, returning the first
 * match or null. Duplicate names are kept, but only the first is ever found.
 */
using System.Collections.Generic;
using System.Linq;

namespace IL
{

    public class EnemyDefLister
    {
        public List<EnemyDef> EnemyDefs => enemyDefs;
        private List<EnemyDef> enemyDefs = new List<EnemyDef>();

        public void AddEnemyDef(EnemyDef def)
        {
            enemyDefs.Add(def);
        }

        public EnemyDef GetEnemyDef(string enemyName)
        {
            return enemyDefs.FirstOrDefault(d => d.Name == enemyName);
        }
    }
}
