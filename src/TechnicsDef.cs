/*
 * Plain data record holding a technique's name, description and frequency; Technics looks it up by
 * name.
 */
namespace IL
{
    public class TechnicsDef
    {
        public string Name;

        public string Desc;

        public int Frequency;
    }
}
