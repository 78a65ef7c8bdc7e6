/*
 * Kinds of change a list item can report: add, remove, change, apply, defense.
 */
namespace IL
{
    /// <summary>
    /// 列表元素的修改类型
    /// </summary>
    public enum ListItemEventType
    {
        Add,
        Remove,
        Changed,
        Apply,
        Defense,
    }
}
