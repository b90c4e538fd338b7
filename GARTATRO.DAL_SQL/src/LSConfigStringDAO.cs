using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 配置文件中的加密串：lsstring（数据库连接串）与 crystring（数据加密密码）
    /// </summary>
    public class LSConfigStringDAO
    {
        // lsstring 与 crystring 本身用程序内的固定密钥加密；crystring 解出的密码再用于人员密码与工资数据。
        private static readonly byte[] LsKey = Encoding.ASCII.GetBytes("Ls0a#Cn1");
        private static readonly byte[] PassKey = Encoding.ASCII.GetBytes("Ls0a#Ps2");
        private static readonly byte[] Iv = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        private static string Transform(string text, byte[] key, bool encrypt)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                ICryptoTransform transform = encrypt ? des.CreateEncryptor(key, Iv) : des.CreateDecryptor(key, Iv);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                    {
                        cs.Write(input, 0, input.Length);
                        cs.FlushFinalBlock();
                    }
                    byte[] output = ms.ToArray();
                    return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
                }
            }
        }

        private static byte[] DataKey(string pass)
        {
            byte[] key = new byte[8];
            byte[] bytes = Encoding.UTF8.GetBytes(pass ?? string.Empty);
            for (int i = 0; i < bytes.Length; i++)
            {
                key[i % 8] ^= bytes[i];
            }
            for (int i = bytes.Length; i < 8; i++)
            {
                key[i] = (byte)(i * 31 + 7);
            }
            return key;
        }

        private static string Setting(string name)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[name];
            return setting == null ? string.Empty : setting.ConnectionString;
        }

        /// <summary>
        /// 加密连接串（写入 lsstring）
        /// </summary>
        public string EncryptLsString(string connectionString)
        {
            return Transform(connectionString, LsKey, true);
        }

        /// <summary>
        /// 解密连接串
        /// </summary>
        public string DecryptLsString(string encrypted)
        {
            return Transform(encrypted, LsKey, false);
        }

        /// <summary>
        /// 解密 web.config 中的 lsstring
        /// </summary>
        public string DecryptLsString()
        {
            return DecryptLsString(Setting("lsstring"));
        }

        /// <summary>
        /// 加密数据密码（写入 crystring）
        /// </summary>
        public string EncryptPassString(string pass)
        {
            return Transform(pass, PassKey, true);
        }

        /// <summary>
        /// 解密 web.config 中的 crystring
        /// </summary>
        public string DecryptPassString()
        {
            return Transform(Setting("crystring"), PassKey, false);
        }

        /// <summary>
        /// 数据密钥（8 字节），由 crystring 的密码得出
        /// </summary>
        public byte[] Decryppassting()
        {
            return DataKey(DecryptPassString());
        }

        /// <summary>
        /// 用数据密钥加密
        /// </summary>
        public string EncryDatasting(string text, byte[] key)
        {
            return Transform(text, key, true);
        }

        /// <summary>
        /// 用数据密钥解密
        /// </summary>
        public string DecryDatasting(string text, byte[] key)
        {
            return Transform(text, key, false);
        }

        /// <summary>
        /// 旧版：解密给定的连接串
        /// </summary>
        public string Decryplssting(string encrypted)
        {
            return DecryptLsString(encrypted);
        }
    }

    /// <summary>
    /// 旧版名称
    /// </summary>
    public class ls_configstring : LSConfigStringDAO
    {
    }
}
