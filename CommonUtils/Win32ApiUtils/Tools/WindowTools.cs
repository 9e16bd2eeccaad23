/*
 * Flattens all descendant windows of a handle into a depth-first list, with each window placed
 * just before its own subtree. FindList then filters such a list by nesting level, caption and
 * class name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Win32ApiUtils.User32Collect;
namespace Win32ApiUtils.Tools
{
    public class WindowTools
    {
        /// <summary>
        /// 获取句柄下的全部窗体（树的顺序），直接子窗体层级为0
        /// </summary>
        public static List<WindowItem> BuildTree(IntPtr handle)
        {
            List<WindowItem> items = new List<WindowItem>();
            AddChildren(items, handle, 0);
            return items;
        }

        private static void AddChildren(List<WindowItem> items, IntPtr parent, int depth)
        {
            // Starts at the first child and follows GW_HWNDNEXT through the siblings until a zero
            // handle ends the chain.
            for (IntPtr child = User32.GetWindow(parent, User32.GW_CHILD); child != IntPtr.Zero; child = User32.GetWindow(child, User32.GW_HWNDNEXT))
            {
                // Longer texts are cut to 1023 and 255 characters, because the calls keep room for
                // the terminator.
                StringBuilder caption = new StringBuilder(1024);
                StringBuilder className = new StringBuilder(256);
                User32.GetWindowText(child, caption, caption.Capacity);
                User32.GetClassName(child, className, className.Capacity);
                items.Add(new WindowItem { Handle = child, Caption = caption.ToString(), ClassName = className.ToString(), Depth = depth });
                AddChildren(items, child, depth + 1);
            }
        }

        /// <summary>
        /// 查找该层级中标题和类名匹配的窗体；空文本或类名匹配任意，exact 为 true 时整串比较，否则包含即可
        /// </summary>
        public static List<WindowItem> FindList(List<WindowItem> items, string text, string className, bool exact, int depth)
        {
            return items.Where(a => a.Depth == depth && Matches(a.Caption, text, exact) && Matches(a.ClassName, className, exact)).ToList();
        }

        private static bool Matches(string value, string wanted, bool exact)
        {
            // A null or empty pattern matches anything; otherwise == or ordinal Contains is used,
            // and both are case-sensitive.
            return string.IsNullOrEmpty(wanted) || (exact ? value == wanted : value.Contains(wanted));
        }
    }
}
