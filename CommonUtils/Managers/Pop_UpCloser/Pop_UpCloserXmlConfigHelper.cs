/*
 * Keeps three window lists (a white list, a black list and an expanded black list) in static
 * fields, each loaded from its XML file through GetFrmInfoXml, together with the MD5Tools.MD5
 * value of each path. UpdateConfigInfo compares fresh values with the stored ones and reloads only
 * the lists whose value changed. SavaBlackFrm_expandConfig refreshes the lists first, then appends
 * an entry to the expanded black list file. VerificationWindow takes any such list and returns the
 * handles of open windows that match its entries.
 */
using CommonUtils.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Win32ApiUtils.Tools;
namespace CommonUtils.Managers.Pop_UpCloser
{
    public class Pop_UpCloserXmlConfigHelper
    {
      /// <summary>
      /// Static fields initialize in declaration order, so these values are set before the lists
      /// below. If a file fails to load, the exception surfaces as a TypeInitializationException
      /// the first time the class is used.
      /// </summary>
      public   static string WhiteListFrmMD5 = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.WhiteListFrmTxtPath);
        public static string BlackListFrmMD5 = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.BlackListFrmTxtPath);
        public static string BlackListFrm_expandMD5 = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);
        /// <summary>
        /// 白名单窗体
        /// </summary>
        public static List<CloseFrmInfo> WhiteFrmList = GetFrmInfoXml(CloseWinFrmConfigPath.WhiteListFrmTxtPath);
        /// <summary>
        /// 黑名单窗体
        /// </summary>
        public static List<CloseFrmInfo> BlackFrmList = GetFrmInfoXml(CloseWinFrmConfigPath.BlackListFrmTxtPath);

        /// <summary>
        /// 黑名单窗体 扩展
        /// </summary>
        public static List<CloseFrmInfo> BlackFrm_expandList = GetFrmInfoXml(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);
        /// <summary>
        /// 新增 Pop_UpCloser-BlackList-expand.xml 配置信息
        /// </summary>
        public static void SavaBlackFrm_expandConfig(CloseFrmInfo frminfo)
        {

            try
            {
                // Refreshing first means the duplicate check below runs against the reloaded list
                // whenever the file's value has changed.
                UpdateConfigInfo();
                // When the list is null, nothing is written.
                if (BlackFrm_expandList != null)
                {
                    // Entries count as duplicates by ClassName and WindowName alone. An entry with
                    // class "A", title "B" and feature text "X" is skipped if "A"/"B" with feature
                    // text "Y" already exists.
                    List<CloseFrmInfo> BlackInfoexpandlist = BlackFrm_expandList.Where(a => a.ClassName == frminfo.ClassName && a.WindowName == frminfo.WindowName).ToList();
                    if (BlackInfoexpandlist.Count() == 0)
                    {
                        XmlDocument document = new XmlDocument();
                        // With a null resolver, external resources such as DTDs referenced by the
                        // file are not fetched during Load.
                        document.XmlResolver = null;
                        // The file is read again from disk, so the existing entries are kept and
                        // the new element is added after them.
                        document.Load(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);
                        // The file must have a FrmInfoXml root element. Otherwise root is null and
                        // AppendChild throws.
                        XmlNode root = document.SelectSingleNode("FrmInfoXml");
                        XmlElement FrmInfo = document.CreateElement("CloseFrmInfo");

                        XmlElement ClassName = document.CreateElement("ClassName");
                        ClassName.InnerText = frminfo.ClassName;
                        FrmInfo.AppendChild(ClassName);

                        XmlElement WindowName = document.CreateElement("WindowName");
                        WindowName.InnerText = frminfo.WindowName;
                        FrmInfo.AppendChild(WindowName);

                        XmlElement WindowFeatureTxt1 = document.CreateElement("WindowFeatureTxt1");
                        WindowFeatureTxt1.InnerText = frminfo.WindowFeatureTxt1;
                        FrmInfo.AppendChild(WindowFeatureTxt1);

                        XmlElement WindowFeatureTxt2 = document.CreateElement("WindowFeatureTxt2");
                        WindowFeatureTxt2.InnerText = frminfo.WindowFeatureTxt2;
                        FrmInfo.AppendChild(WindowFeatureTxt2);

                        XmlElement WindowFeatureTxt3 = document.CreateElement("WindowFeatureTxt3");
                        WindowFeatureTxt3.InnerText = frminfo.WindowFeatureTxt3;
                        FrmInfo.AppendChild(WindowFeatureTxt3);
                        root.AppendChild(FrmInfo);
                        // Neither BlackFrm_expandList nor its stored value is updated here. The
                        // new entry appears in the list only after a later UpdateConfigInfo finds
                        // a changed value.
                        document.Save(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);
                    }


                }




            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Each stored value is overwritten before its list is reloaded. If GetFrmInfoXml then
        /// throws, the next call sees equal values and keeps the old list until the value changes
        /// again.
        /// </summary>
        public static void UpdateConfigInfo()
        {
            try
            {
               string WhiteListFrmMD5Current = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.WhiteListFrmTxtPath);
                if (WhiteListFrmMD5Current != WhiteListFrmMD5)
                {
                    WhiteListFrmMD5 = WhiteListFrmMD5Current;
                    WhiteFrmList = GetFrmInfoXml(CloseWinFrmConfigPath.WhiteListFrmTxtPath);
                }

               string BlackListFrmMD5Current = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.BlackListFrmTxtPath);
                
                if (BlackListFrmMD5Current != BlackListFrmMD5)
                {
                    BlackListFrmMD5 = BlackListFrmMD5Current;
                    BlackFrmList = GetFrmInfoXml(CloseWinFrmConfigPath.BlackListFrmTxtPath);
                }

              string  BlackListFrm_expandMD5Current = CommonUtils.Tools.MD5Tools.MD5(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);

                if (BlackListFrm_expandMD5Current != BlackListFrm_expandMD5)
                {
                    BlackListFrm_expandMD5 = BlackListFrm_expandMD5Current;
                    BlackFrm_expandList = GetFrmInfoXml(CloseWinFrmConfigPath.BlackListFrm_expandTxtPath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取匹配xml窗口
        /// </summary>
        /// <returns></returns>
        public static List<CloseFrmInfo> GetFrmInfoXml(string path)
        {
            List<CloseFrmInfo> FrmInfoList = new List<CloseFrmInfo>();
            try
            {
                 // Entries whose ClassName and WindowName are both empty are dropped. An entry
                 // with class "Notepad" and an empty title is kept, but one holding only feature
                 // texts is discarded.
                 FrmInfoList = CommonUtils.Tools.XmlTools.XmlDeserialize<Pop_UpCloserXml>(CommonUtils.Tools.TxtTools.ReadTxTContent(path)).FrmInfo.Where(a => !string.IsNullOrEmpty(a.ClassName) || !string.IsNullOrEmpty(a.WindowName)).ToList();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return FrmInfoList;
        }


        /// <summary>
        /// For each entry, the direct children of the desktop are matched by title and class. Each
        /// candidate's window tree is then checked: every non-empty feature text must equal the
        /// Caption of some item in that tree, and an empty text always passes. For example, with
        /// WindowFeatureTxt1 "OK" and the other two texts empty, a candidate qualifies if any
        /// window in its tree is captioned "OK". A handle matched by two entries is added twice.
        /// This method only collects handles and closes nothing.
        /// </summary>
        public static List<IntPtr> VerificationWindow(List<CloseFrmInfo> winList)
        {

            List<IntPtr> listWinHandel = new List<IntPtr>();
            try
            {
                IntPtr DesktopHandle = Win32ApiUtils.User32Collect.User32.GetDesktopWindow();
                foreach (var win in winList)
                {
                    List<WindowItem> winItemList = GetWindowItemByIntPtr(DesktopHandle, win.WindowName, win.ClassName);
                    foreach (var winItem in winItemList)
                    {
                        // Null items and zero handles are skipped before the tree is built.
                        if (winItem != null && winItem.Handle != IntPtr.Zero)
                        {
                            List<WindowItem> CloseHandelwindowItemList = WindowTools.BuildTree(winItem.Handle);
                            bool Textone = string.IsNullOrEmpty(win.WindowFeatureTxt1) || CloseHandelwindowItemList.Where(a => a.Caption == win.WindowFeatureTxt1).ToList().Count > 0;
                            bool Texttwo = string.IsNullOrEmpty(win.WindowFeatureTxt2) || CloseHandelwindowItemList.Where(a => a.Caption == win.WindowFeatureTxt2).ToList().Count > 0;
                            bool Textthree = string.IsNullOrEmpty(win.WindowFeatureTxt3) || CloseHandelwindowItemList.Where(a => a.Caption == win.WindowFeatureTxt3).ToList().Count > 0;
                            if (Textone && Texttwo && Textthree)
                            {
                                listWinHandel.Add(winItem.Handle);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return listWinHandel;
        }
        /// <summary>
        /// 获取窗体列表
        /// </summary>
        /// <param name="Handle"></param>
        /// <returns></returns>
        public static List<WindowItem> GetWindowItemByIntPtr(IntPtr Handle, string txt, string classname)
        {
            try
            {
                // The tree is rebuilt from the given handle on every call, so VerificationWindow
                // enumerates the desktop's windows once for each list entry.
                List<WindowItem> windowItemList = WindowTools.BuildTree(Handle);
                // Exact title and class (an empty one matches any), among the handle's direct children.
                return WindowTools.FindList(windowItemList, txt, classname, true, 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }




    }
}
