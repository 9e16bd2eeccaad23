namespace CommonUtils.OsSystem
{
    /// <summary>
    /// 宿主交给安装模型的系统服务
    /// </summary>
    public class OsSystemWrapper
    {
    }
}
