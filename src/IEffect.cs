/*
 * Lets an effect supply description text, tip text and a background color.
 */
namespace IL
{
    public interface IEffect
    {
        // 获取效果的可视化描述，用于卡牌描述展示
        string GetVisualDesc();

        // 获取效果提示
        string GetTip();

        UnityEngine.Color GetBackgroundColor();
    }
}
