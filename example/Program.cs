using System;
using System.Collections.Generic;
using System.Linq;
using CommonUtils.Managers.Pop_UpCloser;
using Win32ApiUtils.User32Collect;

namespace PopUpCloserExample
{
    /// <summary>
    /// 示例：把一个弹窗加入扩展黑名单，再在打开的窗体中查找黑名单里的弹窗
    /// usage: PopUpCloserExample.exe title [className [featureTxt1 [featureTxt2 [featureTxt3]]]]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Pop_UpCloserXmlConfigHelper.SavaBlackFrm_expandConfig(new CloseFrmInfo
            {
                WindowName = args[0],
                ClassName = args.ElementAtOrDefault(1) ?? "",
                WindowFeatureTxt1 = args.ElementAtOrDefault(2) ?? "",
                WindowFeatureTxt2 = args.ElementAtOrDefault(3) ?? "",
                WindowFeatureTxt3 = args.ElementAtOrDefault(4) ?? ""
            });
            Pop_UpCloserXmlConfigHelper.UpdateConfigInfo();
            Print("WhiteList", Pop_UpCloserXmlConfigHelper.WhiteFrmList);
            Print("BlackList", Pop_UpCloserXmlConfigHelper.BlackFrmList);
            Print("BlackList-expand", Pop_UpCloserXmlConfigHelper.BlackFrm_expandList);
            Find("BlackList", Pop_UpCloserXmlConfigHelper.BlackFrmList);
            Find("BlackList-expand", Pop_UpCloserXmlConfigHelper.BlackFrm_expandList);
        }

        static void Print(string name, List<CloseFrmInfo> list)
        {
            Console.WriteLine("{0}: {1} entries", name, list.Count);
            foreach (var info in list)
            {
                Console.WriteLine("  ClassName=\"{0}\" WindowName=\"{1}\" Features=\"{2}\" \"{3}\" \"{4}\"", info.ClassName, info.WindowName, info.WindowFeatureTxt1, info.WindowFeatureTxt2, info.WindowFeatureTxt3);
            }
        }

        static void Find(string name, List<CloseFrmInfo> list)
        {
            foreach (IntPtr handle in Pop_UpCloserXmlConfigHelper.VerificationWindow(list))
            {
                var title = new System.Text.StringBuilder(1024);
                User32.GetWindowText(handle, title, title.Capacity);
                Console.WriteLine("{0} window found: 0x{1:x} \"{2}\"", name, handle.ToInt64(), title);
            }
        }
    }
}
