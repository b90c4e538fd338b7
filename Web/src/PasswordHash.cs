using System;
using System.Security.Cryptography;
using System.Text;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace Web
{
    /// <summary>
    /// 密码的不可逆加密：MD5(大写的客户端 MD5 + 数据密钥第 1、3 字节 + 用户名后两位 [+ 管理员盐])，结果为大写十六进制。
    /// 数据密钥由 web.config 的 crystring 得出，换了 crystring 原有密码即失效。
    /// </summary>
    public class Password
    {
        private const string ManagerSalt = "SALT_PLACEHOLDER";
        private readonly Mg mg = new Mg();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 人员密码
        /// </summary>
        /// <param name="strUser">人员编号</param>
        /// <param name="strPsd">客户端算出的密码 MD5</param>
        public string Psd(string strUser, string strPsd)
        {
            return Md5(Code(strUser, strPsd));
        }

        /// <summary>
        /// 管理员密码
        /// </summary>
        /// <param name="strUser">登录名</param>
        /// <param name="strPsd">客户端算出的密码 MD5</param>
        public string PasswordM(string strUser, string strPsd)
        {
            return Md5(Code(strUser, strPsd) + ManagerSalt);
        }

        private string Code(string strUser, string strPsd)
        {
            byte[] key = configstringDAO.Decryppassting();
            string user = strUser ?? string.Empty;
            string tail = user.Length > 2 ? user.Substring(user.Length - 2, 2) : user;
            return (strPsd ?? string.Empty).ToUpper(mg.Cu()) + key[1].ToString(mg.Cu()) + key[3].ToString(mg.Cu()) + tail;
        }

        /// <summary>
        /// 与 FormsAuthentication.HashPasswordForStoringInConfigFile(s, "MD5") 相同：UTF-8 字节的 MD5，大写十六进制
        /// </summary>
        private static string Md5(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2", System.Globalization.CultureInfo.InvariantCulture));
                }
                return sb.ToString();
            }
        }
    }
}
