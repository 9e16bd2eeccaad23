namespace CommonUtils.Managers.Pop_UpCloser
{
    /// <summary>
    /// 操作类型（ 关闭方式）
    /// </summary>
   public enum Pop_UpCloser_Operation
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,
        /// <summary>
        /// 发送关闭消息
        /// </summary>
        SendCloseMessage = 1,
        /// <summary>
        /// 右上菜单点叉关闭
        /// </summary>
        Upper_right_fork = 2,
        /// <summary>
        /// 窗口置顶alt+F4 关闭
        /// </summary>
        Alt_F4 = 3,
        /// <summary>
        /// 确定按钮
        /// </summary>
        OK_enter = 4,
        /// <summary>
        /// 取消按钮
        /// </summary>
        cancel_enter = 5



    }
}
