/*
 * Reads a whole text file into one string, letting file errors propagate.
 */
using System.IO;
namespace CommonUtils.Tools
{
    public class TxtTools
    {
        /// <summary>
        /// 读取文本文件内容
        /// </summary>
        public static string ReadTxTContent(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
