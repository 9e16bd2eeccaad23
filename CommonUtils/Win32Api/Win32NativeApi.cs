/*
 * Declares kernel32 functions that load a native library at run time, look up an export by name
 * and free the library; SetLastError lets callers read the Win32 error after a failed call.
 */
using System;
using System.Runtime.InteropServices;
namespace CommonUtils.Win32Api
{
    /// <summary>
    /// kernel32 动态库加载（声明为 "kernel32"，不带 ".dll"）
    /// </summary>
    public class Win32NativeApi
    {
        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
