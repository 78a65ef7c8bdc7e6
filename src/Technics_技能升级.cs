/*
 * Has no behaviour here beyond the base name and definition lookup.
 */
namespace IL
{
    public class Technics_技能升级 : Technics
    {
    }
}
