/*
 * Holds map node settings as a replaceable list of plain config records.
 */
using System.Collections.Generic;

namespace IL
{
    public class MapNodeConfigLister
    {
        public List<MapNodeConfig> Configs = new List<MapNodeConfig>();

        /// <summary>
        /// Clears before adding, so the list mirrors the last call; a null argument throws after
        /// the list has already been cleared.
        /// </summary>
        public void SetConfigs(List<MapNodeConfig> configs)
        {
            Configs.Clear();
            Configs.AddRange(configs);
        }

        public class MapNodeConfig

        {
            public ChoiceNodeType NodeType;

            public bool CanAppearRepeatedly;

            public float ExpectedAppearCount;

            public float AppearProba;
        }
    }
}
