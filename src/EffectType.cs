/*
 * Splits effects into two kinds, Good and Bad.
 */
namespace IL
{
    public enum EffectType
    {
        Good,
        Bad
    }
}
