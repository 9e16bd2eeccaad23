/*
 * Declares user32 calls that walk the window tree and copy a window's text or class into a
 * caller-sized StringBuilder, returning the length copied. GW_CHILD gives the first child and
 * GW_HWNDNEXT the next sibling.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace Win32ApiUtils.User32Collect
{
    public class User32
    {
        public const uint GW_HWNDNEXT = 2;
        public const uint GW_CHILD = 5;

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
    }
}
