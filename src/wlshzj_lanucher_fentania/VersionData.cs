namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// 版本配置fentania_ver.txt的内容
    /// </summary>
    public class VersionData
    {
        /// <summary>
        /// 解压版本
        /// </summary>
        public int zipVer;
    }
}
