/*
 * Reads a whole file as text and parses it into VersionData with DataContractJsonSerializer,
 * returning the parsed object and the raw text through the out parameter.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// 读取Json配置
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 读取文件，value为文件的全部文本，文本不是Json时返回null
        /// </summary>
        public static VersionData ReadJson(string path, out string value)
        {
            // This read happens before the try, so a missing or unreadable file throws to the
            // caller instead of returning null, and value is set even when parsing fails.
            value = File.ReadAllText(path);
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                {
                    // Members other than zipVer, such as "other" in the tests, are ignored.
                    return (VersionData)new DataContractJsonSerializer(typeof(VersionData)).ReadObject(ms);
                }
            }
            catch (SerializationException)
            {
                return null;
            }
        }
    }
}
