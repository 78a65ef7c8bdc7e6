/*
 * Lists the kinds of choice node a level can offer; Main gets an array of them per level and
 * builds one view each.
 */
namespace IL
{
    public enum ChoiceNodeType
    {
        考试,
        挑战学习,
        卡牌商店,

        移除卡牌,
        神秘宝箱,
        升级服务,
        修身养性,

        休息片刻,
        试试运气,
        去兼职,
        不劳而获,

        锦囊妙计,
        复制粘贴,
        上交贡品,
        卧薪尝胆,

        急于求成,
        夯实基础,
        端盘子,
        工地搬砖,

        赌一把,
        搏一搏,
        拼一拼,
        背水一战,

        不屈不挠,
        孤注一掷,
        冒险一搏
    }
}
