/*
 * One window found while walking a handle's descendants, holding its text, its class and its
 * nesting level below the starting handle.
 */
using System;
namespace Win32ApiUtils.Tools
{
    /// <summary>
    /// 窗体项
    /// </summary>
    public class WindowItem
    {
        public IntPtr Handle { get; set; }
        public string Caption { get; set; }
        public string ClassName { get; set; }
        /// <summary>
        /// 层级，直接子窗体为0
        /// </summary>
        public int Depth { get; set; }
    }
}
