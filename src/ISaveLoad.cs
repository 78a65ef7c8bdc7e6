/*
 * Implemented by objects that write their state into, and read it back from, LitJson JsonData.
 */
using LitJson;
using UnityEngine;

namespace IL
{
    public interface ISaveLoad
    {
        void Save(JsonData data);
        void Load(JsonData data);
    }
}
