/*
 * Saves a pop-up described on the command line into the expanded black list and reloads the
 * configuration. It then prints all three lists, and for each black list it also prints the handle
 * and title of every window that VerificationWindow returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonUtils.Managers.Pop_UpCloser;
using Win32ApiUtils.User32Collect;

namespace PopUpCloserExample
{
    /// <summary>
    /// 示例：把弹窗加入扩展黑名单，再在打开的窗体中查找黑名单里的弹窗
    /// usage: PopUpCloserExample.exe title [className [featureTxt1 [featureTxt2 [featureTxt3]]]]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Appending five empty strings keeps fields[0] to fields[4] in range: missing
            // arguments become "", and arguments past the fifth are ignored.
            string[] fields = args.Concat(Enumerable.Repeat("", 5)).ToArray();
            Pop_UpCloserXmlConfigHelper.SavaBlackFrm_expandConfig(new CloseFrmInfo { WindowName = fields[0], ClassName = fields[1], WindowFeatureTxt1 = fields[2], WindowFeatureTxt2 = fields[3], WindowFeatureTxt3 = fields[4] });
            // Reloading after the save lets the printed expanded list include the new entry.
            Pop_UpCloserXmlConfigHelper.UpdateConfigInfo();
            Print("WhiteList", Pop_UpCloserXmlConfigHelper.WhiteFrmList, false);
            Print("BlackList", Pop_UpCloserXmlConfigHelper.BlackFrmList, true);
            Print("BlackList-expand", Pop_UpCloserXmlConfigHelper.BlackFrm_expandList, true);
        }

        static void Print(string name, List<CloseFrmInfo> list, bool find)
        {
            Console.WriteLine("{0}: {1} entries", name, list.Count);
            foreach (var info in list)
            {
                Console.WriteLine("  \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"", info.WindowName, info.ClassName, info.WindowFeatureTxt1, info.WindowFeatureTxt2, info.WindowFeatureTxt3);
            }
            // For the white list find is false, so no windows are searched.
            foreach (IntPtr handle in find ? Pop_UpCloserXmlConfigHelper.VerificationWindow(list) : new List<IntPtr>())
            {
                var title = new StringBuilder(1024);
                User32.GetWindowText(handle, title, title.Capacity);
                Console.WriteLine("  found window 0x{0:x} \"{1}\"", handle.ToInt64(), title);
            }
        }
    }
}
