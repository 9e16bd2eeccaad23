/*
 * Hashes a file's bytes with MD5 and returns the digest as 32 uppercase hex characters, with the
 * dashes from BitConverter's output removed.
 */
using System;
using System.IO;
namespace CommonUtils.Tools
{
    public class MD5Tools
    {
        /// <summary>
        /// 文件内容的MD5（十六进制）
        /// </summary>
        public static string MD5(string path)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
            }
        }
    }
}
