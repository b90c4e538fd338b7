using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using Xunit;

namespace Web.Tests
{
    /// <summary>The rules the jobs rest on: password hashing, the encrypted settings, manager login counting.</summary>
    [Collection("Site")]
    public class RulesTests
    {
        private static string Md5Hex(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            }
        }

        /// <summary>
        /// Password.Psd / PasswordM = MD5(upper(client MD5) + data key bytes 1 and 3 + the user's last two
        /// characters [+ the manager salt]), upper-case hex; the client MD5's case does not matter.
        /// </summary>
        [Fact]
        public void PasswordHashesFollowTheScheme()
        {
            byte[] key = new LSConfigStringDAO().Decryppassting();
            string k = key[1].ToString(CultureInfo.InvariantCulture) + key[3].ToString(CultureInfo.InvariantCulture);
            string md5 = Site.Md5("Abc#1234");
            Password psd = new Password();
            Assert.Equal(Md5Hex(md5 + k + "45"), psd.Psd("T12345", md5));
            Assert.Equal(Md5Hex(md5 + k + "in" + "SALT_PLACEHOLDER"), psd.PasswordM("admin", md5.ToLowerInvariant()));
            Assert.NotEqual(psd.Psd("T12345", md5), psd.Psd("T12346", md5));
        }

        /// <summary>
        /// What the install wizard writes into web.config decrypts back (lsstring, crystring), and the
        /// configured connection string opens the database.
        /// </summary>
        [Fact]
        public void EncryptedSettingsRoundTrip()
        {
            LSConfigStringDAO dao = new LSConfigStringDAO();
            LSPublic pub = new LSPublic();
            const string cs = "Data Source =127.0.0.1,1433 ;Initial Catalog =lsoa ; user ID = sa ; Password = lsoa";
            string encrypted = pub.EncryptLsString(cs);
            Assert.NotEqual(cs, encrypted);
            Assert.Equal(cs, dao.DecryptLsString(encrypted));
            Assert.Equal(ConfigurationManager.ConnectionStrings["crystring"].ConnectionString, pub.EncryptPassString(dao.DecryptPassString()));
            Assert.Equal(1, new LSInstall().TestConn().SuccessRows);
        }

        /// <summary>A manager's wrong passwords count down; the fifth in a row locks the account, which then refuses the right one.</summary>
        [Fact]
        public void ManagerWrongPasswordsLockTheAccount()
        {
            string login = Base.NewManager();
            LSManager managers = new LSManager();
            Password psd = new Password();
            string wrong = psd.PasswordM(login, Site.Md5("Wrong#123")), right = psd.PasswordM(login, Site.Md5(Base.Strong));
            for (int left = 4; left >= 1; left--)
            {
                string[] r = managers.Login(login, wrong, "127.0.0.1");
                Assert.Equal("2", r[0]);
                Assert.Equal(left.ToString(CultureInfo.InvariantCulture), r[4]);
            }
            Assert.Equal("3", managers.Login(login, wrong, "127.0.0.1")[0]);
            Assert.Equal("3", managers.Login(login, right, "127.0.0.1")[0]);
            Assert.Equal("锁定", managers.SelectManagerLoginName(login).Ds.Tables[0].Rows[0]["zhuangtai"].ToString());
        }
    }
}
