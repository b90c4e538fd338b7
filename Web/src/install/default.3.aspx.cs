/*
 * Runs a web installer. Each load tests the database connection and shows either a form for
 * connection details or a start button. Saving the details writes them to configuration and
 * reloads the page, so the test runs again. Starting creates the shared tables and then the wage
 * tables, and only when both succeed does it offer a button that deletes the installer page before
 * going to the admin area.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using System.Data.SqlClient;
using Web.css;
using LS.Common;
using System.IO;
using LSModel;
namespace Web.install
{
    public partial class _default1 : System.Web.UI.Page
    {
        /// <summary>
        /// These are created anew for each request along with the page; trinfo holds the nException
        /// result of the latest call.
        /// </summary>
        LS_Install installBLL = new LS_Install();
        GZ_Install gzinstallBLL = new GZ_Install();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so every button click first re-tests the connection.
            trinfo = installBLL.testConn();
            if (trinfo.nException > 0)//连接出错
            {
                pnConnSQL.Visible = true;
                btconnSQL.Visible = true;
            }
            else
            {
                lbMessage1.Text = "数据库连接成功，开始安装。";
                pnStar.Visible = true;
                btStar.Visible = true;
            }
        }

        protected void btconnSQL_Click(object sender, EventArgs e)//连接
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = tbdizhi.Text.Trim();
            builder.InitialCatalog = tbshujuming.Text.Trim();
            // PersistSecurityInfo=True is written into the built string together with the user ID
            // and password.
            builder.PersistSecurityInfo = true;
            builder.UserID = tbuserid.Text.Trim();
            builder.Password = tbpd.Text.Trim();
            string strstring = builder.ConnectionString;

            string str = "lsstring";
            ConfigurationOperator cfo = new ConfigurationOperator();
            // Saves the new string under the connection name lsstring, then writes the
            // configuration out.
            cfo.SetConnectionString(str, strstring);
            cfo.Save();

             // Transfer runs default.aspx again on the server, so Page_Load tests the newly saved
             // connection.
             Server.Transfer("default.aspx");//刷新
        }

        protected void btStar_Click(object sender, EventArgs e)
        {
            pnStar.Visible = false;
            pnSetTable.Visible = true;
            //创建数据表

             trinfo = installBLL.createTabel_LS();
             if (trinfo.nException > 0)//建表出错
             {
                 lbCreatePublicTable.Text = "失败";
             }
             else
             {
                 lbCreatePublicTable.Text = "成功";
                 trinfo = null;

                 // Wage tables are attempted only after the shared tables succeed; if the first
                 // step fails, the wage label is left unchanged.
                 trinfo = gzinstallBLL.createTable_GZ();
                 if (trinfo.nException > 0)//建表出错
                 {
                     lbCreateWageTable.Text = "失败";
                 }
                 else
                 {
                     lbCreateWageTable.Text = "成功";
                     trinfo = null;

                     if ((lbCreatePublicTable.Text == "成功") && (lbCreateWageTable.Text == "成功"))
                     {
                         lbMessage2.Text = "安装成功。为了系统安全，请点击下面的按钮，删除安装文件，并访问系统管理后台。后台管理用户名：admin 密码：admin888 请进入管理后台后立即修改密码。";
                         btLogin.Visible = true;
                     }
                 }
             }
        }

        protected void btLogin_Click(object sender, EventArgs e)
        {
            //文件删除
            string LotusFile = Server.MapPath("..//install//") + "default.aspx";
            // Only IOException and UnauthorizedAccessException are swallowed; the existence check
            // below decides the outcome either way.
            try { File.Delete(LotusFile); } catch (IOException) { } catch (UnauthorizedAccessException) { }//删除文件 
            if (!File.Exists(LotusFile))
            {
                Response.Redirect("../admin/default.aspx");
            }
            else
            {
                lbMessage3.Text = "安装文件删除失败。为了系统安全，请打开系统根目录下的install文件夹，手动删除里面的文件。";
                btLogin2.Visible = true;
                btLogin.Visible = false;
            }
        }
        protected void btLogin2_Click(object sender, EventArgs e)
        {
            Response.Redirect("../admin/default.aspx");
        }
    }
}
