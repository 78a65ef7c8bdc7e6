// Stands in for the Unity engine: Random, JsonUtility, ExpressionEvaluator, Shader, Material and AudioSource.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine
{
    public static class Random
    {
        // The generator's whole state (xorshift128); JsonUtility round-trips it.
        [Serializable]
        public struct State
        {
            public uint s0, s1, s2, s3;
        }

        static State st = Seed((uint)Environment.TickCount);

        static State Seed(uint seed)
        {
            var s = new State { s0 = seed, s1 = seed * 1812433253u + 1, s2 = seed * 1566083941u + 7, s3 = seed ^ 0x9E3779B9u };
            if ((s.s0 | s.s1 | s.s2 | s.s3) == 0)
                s.s3 = 1;
            return s;
        }

        public static State state { get => st; set => st = value; }

        static uint Next()
        {
            uint t = st.s0 ^ (st.s0 << 11);
            st.s0 = st.s1;
            st.s1 = st.s2;
            st.s2 = st.s3;
            st.s3 = st.s3 ^ (st.s3 >> 19) ^ t ^ (t >> 8);
            return st.s3;
        }

        /// <summary>
        /// Takes the top 24 bits over 2^24, so the result is at most 1 - 2^-24 and never 1, unlike
        /// Unity's value, which can be 1. Range(float) therefore stays below max, where Unity's
        /// includes it.
        /// </summary>
        public static float value => (Next() >> 8) / 16777216f;
        public static int Range(int min, int max) => max > min ? min + (int)(Next() % (uint)(max - min)) : min;
        public static float Range(float min, float max) => min + value * (max - min);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// IncludeFields makes it write public fields, but it also writes public properties, which
        /// Unity's JsonUtility skips.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class ExpressionEvaluator
    {
        // Returns false on a formula that cannot be read.
        public static bool Evaluate<T>(string expression, out T value)
        {
            try
            {
                var result = new DataTable().Compute(expression, null);
                value = (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                value = default;
                return false;
            }
        }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id))
                    ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public sealed class Material : Object
    {
        internal Dictionary<int, float> floats = new Dictionary<int, float>();
        public float GetFloat(int id) => floats.TryGetValue(id, out var f) ? f : 0;
        public void SetFloat(int id, float value) => floats[id] = value;
    }

    // No sound device: only whether it plays.
    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
