using System.Windows.Forms;
namespace CommonUtils.Managers.Pop_UpCloser
{
    /// <summary>
    /// 关闭窗体配置路径
    /// </summary>
   public struct CloseWinFrmConfigPath
    {
        /// <summary>
        /// 白名单配置
        /// </summary>
        public static string WhiteListFrmTxtPath = Application.StartupPath + "\\Managers\\Pop_UpCloser\\Pop_UpCloser-WhiteList.xml";

        /// <summary>
        /// 黑名单
        /// </summary>
        public static string BlackListFrmTxtPath = Application.StartupPath + "\\Managers\\Pop_UpCloser\\Pop_UpCloser-BlackList.xml";
        /// <summary>
        /// 黑名单扩展
        /// </summary>
        public static string BlackListFrm_expandTxtPath = Application.StartupPath + "\\Managers\\Pop_UpCloser\\Pop_UpCloser-BlackList-expand.xml";
    }
}
