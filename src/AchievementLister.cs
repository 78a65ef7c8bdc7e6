/*
 * Holds two public string-to-string dictionaries, created empty; nothing in this class fills or
 * reads them.
 */
using System.Collections.Generic;

namespace IL
{

    public class AchievementLister
    {
        public Dictionary<string, string> Achievements = new Dictionary<string, string>();

        public Dictionary<string, string> TypeName2Name = new Dictionary<string, string>();
    }
}
