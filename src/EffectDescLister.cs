/*
 * Holds a single public dictionary of effect descriptions, keyed by string.
 */
using System.Collections.Generic;

namespace IL
{
    public class EffectDescLister
    {
        public Dictionary<string, string> EffectDesc = new Dictionary<string, string>();
    }
}
