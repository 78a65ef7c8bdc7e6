/*
 * Stores technics definitions and a list of initial technics names. Lookup by exact name returns
 * the first match or null, so duplicate names hide later entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace IL
{
    public class TechnicsDefLister
    {
        public List<TechnicsDef> TechnicsDefs = new List<TechnicsDef>();
        public List<string> InitTechnicses = new List<string>();

        public void AddTechnicsDef(TechnicsDef def)
        {
            TechnicsDefs.Add(def);
        }

        public TechnicsDef GetTechnicsDef(string technicsName)
        {
            return TechnicsDefs.FirstOrDefault(t=>t.Name == technicsName);
        }
    }
}
