/*
 * Lists the four card categories, named in Chinese as they stand.
 */
namespace IL
{
    public enum CardCategory
    {
        学习,
        技能,
        能力,
        负面
    }
}
