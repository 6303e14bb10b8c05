/*
 * Writes the given version numbers to fentania_unzip_ver.txt in the application's base directory,
 * one per line.
 */
using System;
using System.IO;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// 本地解压版本
    /// </summary>
    public static class VersionCheck
    {
        private const string unzipVerFileName = "fentania_unzip_ver.txt";

        /// <summary>
        /// 更新本地的解压版本，每行一个版本号，覆盖上一次的
        /// </summary>
        public static void InitVersion(int[] vers)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + unzipVerFileName;
            // WriteAllLines replaces any earlier content, and an empty array leaves an empty file.
            File.WriteAllLines(path, Array.ConvertAll(vers, v => v.ToString()));
        }
    }
}
