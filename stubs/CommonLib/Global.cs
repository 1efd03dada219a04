// 替代厂商公共库 (Ploverinfo.CommonLib) 的全局设置部分：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves: plain static values the program sets.
using System.Configuration;

namespace Ploverinfo.CommonLib.App
{
    public static class Global
    {
        public static string LicenseCode;
        public static string ProductCode;
        public static string MachineCode;
        public static string OfficalDomain;
        public static bool IsTrial = true;
        public static bool IsDebugMode;

        /// <summary>
        /// 程序配置文件的 appSettings
        /// </summary>
        public static AppConfig config = new AppConfig();
    }

    public class AppConfig
    {
        /// <summary>
        /// 键不存在时返回 null
        /// </summary>
        public string getValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
