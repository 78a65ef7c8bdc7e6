namespace IL
{
    /// <summary>
    /// 影响Effect进度的接口
    /// </summary>
    public interface IAffectProgress
    {
        /// <summary>
        /// 获取影响程度
        /// </summary>
        /// <returns></returns>
        int GetAffectedProgress();
    }
}
