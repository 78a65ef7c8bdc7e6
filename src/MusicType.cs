/*
 * Two music tracks to choose from: Start and Main.
 */
namespace IL
{
    public enum MusicType
    {
        Start,
        Main
    }
}
