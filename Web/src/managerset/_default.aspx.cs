/*
 * Runs a one-time setup: the install button's handler connects with the "lsstring" connection
 * string, puts a fresh row for the admin login into ls_managers, deletes the managerset folder and
 * then shows the new login details and reveals Button1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
namespace Web.managerset
{
    public partial class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        //安装sql
        protected void install2_Click(object sender, EventArgs e)
        {
            string constr = System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection sqlcon = new SqlConnection(constr);
            String com1string = "SELECT id FROM ls_managers WHERE managersloginname='admin'";
            String com2string = "delete from ls_managers where managersloginname='admin'";
            String com3string = "INSERT INTO ls_managers  VALUES ('admin','B6F36F18516456518F36105F0A3682DF','管理员','1234567890','超级管理员','正常')";
            sqlcon.Open();

            SqlDataAdapter adapter1 = new SqlDataAdapter(com1string, sqlcon);
            DataSet ds1 = new DataSet();
            // Fill returns the number of rows loaded, so any value above zero means an admin row
            // already exists.
            int rowcount = adapter1.Fill(ds1);
            if (rowcount > 0)
            {
                // Removing every existing admin row first means the insert below leaves exactly
                // one.
                SqlCommand com1 = new SqlCommand(com2string, sqlcon);
                com1.ExecuteNonQuery();
            }

            // The insert has no column list, so its six values must match the table's columns in
            // count and order.
            SqlCommand com2 = new SqlCommand(com3string, sqlcon);
            com2.ExecuteNonQuery();

            sqlcon.Close();

            // Recursive delete of the whole managerset folder; it is reached only if every SQL
            // step succeeded, because an exception ends the handler.
            System.IO.Directory.Delete(Server.MapPath("//managerset"),true);
            Label1.Text = "管理员账号为admin 密码为admin888";
            Button1.Visible = true;
        }
    }
}
