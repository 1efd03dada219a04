// 替代厂商公共库 (Ploverinfo.CommonLib) 的加密部分：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves.
// RSA is the licence check. This stand-in always refuses: no key, setting or date passes it.
using System;
using System.Collections.Generic;
using System.Text;

namespace Ploverinfo.CommonLib.App.Cryptography
{
    public static class MD5
    {
        /// <summary>
        /// 16位MD5：文本(UTF-8)的MD5摘要的中间8个字节，16个十六进制字符
        /// </summary>
        public static string Encrypt16(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash, 4, 8).Replace("-", "");
            }
        }
    }

    /// <summary>
    /// 授权数据中的一项
    /// </summary>
    public class RSAData
    {
        public DateTime ExpireDate { get; set; }
    }

    /// <summary>
    /// 授权校验的替代：总是拒绝
    /// </summary>
    public static class RSA
    {
        public static bool IsRegisterV2_1(string productCode, string machineCode, string licenseCode)
        {
            return false;
        }

        public static List<RSAData> DecryptV2(string licenseCode)
        {
            return new List<RSAData>();
        }
    }
}
