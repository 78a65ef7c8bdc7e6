/*
 * Has no overrides; its behaviour comes only from the base technique and its definition.
 */
namespace IL
{
    public class Technics_能力升级 : Technics
    {
    }
}
