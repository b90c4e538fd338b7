using System;
using GARTATRO.DAL_SQL;

namespace LsJSDec
{
    /// <summary>
    /// 解密移动端/微信端传来的加密串（人员编号、文件名等）：DES，密钥为本站的数据密钥（web.config 的 crystring 得出）。
    /// </summary>
    public static class DesEncrypt
    {
        /// <summary>
        /// 解密；不是本站密钥加密的串返回空串。
        /// </summary>
        /// <param name="strText">加密串（Base64）</param>
        public static string Decrypt(string strText)
        {
            if (string.IsNullOrWhiteSpace(strText))
            {
                return string.Empty;
            }
            LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
            try
            {
                return configstringDAO.DecryDatasting(strText.Trim(), configstringDAO.Decryppassting());
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
