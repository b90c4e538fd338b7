/*
 * Resets the admin password to a value derived from the current date and then deletes its own
 * folder. Page_Load shows "L@" plus today's yyyyMMdd in Label2. Install2Click hashes that text
 * with MD5, passes it through psd.PasswordM with "admin" and stores it through
 * installBLL.ManagerSet, but only when the crystring connection string is not blank.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web.Security;
using System.Web.UI;

namespace Web.managerset
{
    public partial class Default : Page
    {
        private readonly GARTATRO.BLL.LSInstall installBLL = new GARTATRO.BLL.LSInstall();
        private readonly Password psd = new Password();

        #region Logic

        protected void Page_Load(object sender, EventArgs e)
        {
            // The label is rewritten on every request, postbacks included, so the click hashes the
            // date of the click itself.
            Label2.Text = "L@" + DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// 登陆认证
        /// </summary>
        [Obsolete]
        protected void Install2Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(ConfigurationManager.ConnectionStrings["crystring"].ConnectionString))
            {
                string password = FormsAuthentication.HashPasswordForStoringInConfigFile(Label2.Text, "MD5");
                password = psd.PasswordM("admin", password);        //取得密码的不可逆4次加密字符串
                installBLL.ManagerSet(password);                    //执行恢复密码操作
                Label1.Text = "操作成功，请马上点击“访问后台管理”按钮。";
                Button1.Visible = true;
            }
            else
            {
                Label1.Text = "系统中缺少加密字符串，无法恢复密码，您需要执行安装程序设置加密字符。";
            }
            //文件操作方法，在部署完成后，马上执行删除安装文件操作
            if (Directory.Exists(Server.MapPath("//managerset")))
            {
                Directory.Delete(Server.MapPath("//managerset"), true);
            }
        }
        #endregion
    }
}
