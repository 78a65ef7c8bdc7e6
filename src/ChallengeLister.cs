/*
 * Stores challenge definitions and selects them by id, by difficulty, or as a boss for a given
 * level. Difficulty selection uses a non-boss list sorted by Level, built and cached on the first
 * call, so definitions added after that call are never considered there.
 */
using System.Collections.Generic;
using System.Linq;

namespace IL
{
    public class ChallengeLister
    {
        public List<ChallengeDef> Lister = new List<ChallengeDef>();
        private List<ChallengeDef> sortedDefs;

        public void AddChallengeDef(ChallengeDef challengeDef)
        {
            Lister.Add(challengeDef);
        }

        public ChallengeDef GetChallengeDefById(string challengeId)
        {
            // Because ids are concatenated names, two definitions can share an id; only the first
            // is returned.
            return Lister.FirstOrDefault(def => def.ChallengeId == challengeId);
        }

        public ChallengeDef GetChallengeDefByDifficulty(float difficulty, List<ChallengeDef> appearedChallengeDefs)
        {
            if (sortedDefs == null)
            {
                sortedDefs = new List<ChallengeDef>();
                sortedDefs.AddRange(Lister.Where(c => c.IsBoss == false));
                // List.Sort is unstable, so order within a level is not fixed; only the Level
                // found at an index matters.
                sortedDefs.Sort((c1, c2) => c1.Level - c2.Level);
            }

            // Truncates difficulty to an index, so 2.7 reads the third definition's Level, say 3.
            // An unseen Level-3 definition is then chosen at random, and an index at or past the
            // end yields null.
            int index = (int)difficulty;
            if (index >= sortedDefs.Count)
                return null;
            int level = sortedDefs[index].Level;
            List<ChallengeDef> possibleDefs = sortedDefs.Where(def =>
                def.Level == level && appearedChallengeDefs.All(appeared => appeared.ChallengeId != def.ChallengeId)).ToList();
            // If every definition at that level has appeared, this tries exactly one level higher
            // before returning null.
            if (possibleDefs.Count == 0)
            {
                possibleDefs = sortedDefs.Where(def =>
                    def.Level == level + 1 && appearedChallengeDefs.All(appeared => appeared.ChallengeId != def.ChallengeId)).ToList();
                if (possibleDefs.Count == 0)
                {
                    return null;
                }
            }

            return possibleDefs[UnityEngine.Random.Range(0, possibleDefs.Count)];
        }

        public ChallengeDef GetBossChallengeDef(int bossLevel)
        {
            // If no boss definition has that level, indexing the empty list throws.
            var bossDefs = Lister.Where(c => c.IsBoss && c.Level == bossLevel).ToList();
            return bossDefs[UnityEngine.Random.Range(0, bossDefs.Count)];
        }

    }
}
