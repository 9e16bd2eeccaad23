namespace CommonUtils.Managers.Pop_UpCloser
{
    /// <summary>
    /// 关闭窗体信息
    /// </summary>
    public class CloseFrmInfo
    {
        /// <summary>
        /// 窗体类名
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// 窗体标题
        /// </summary>
        public string WindowName { get; set; }
        /// <summary>
        /// 窗体特征文本
        /// </summary>
        public string WindowFeatureTxt1 { get; set; }
        public string WindowFeatureTxt2 { get; set; }
        public string WindowFeatureTxt3 { get; set; }
    }
}
