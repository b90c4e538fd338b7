/*
 * Resets the admin account in ls_managers: one click removes any existing admin row, inserts a
 * fixed admin row, deletes this page's file from the site root and shows the login details.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;

using System.IO;

namespace Web
{
    public partial class managerset : System.Web.UI.Page
    {
       
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void install2_Click(object sender, EventArgs e)
        {
            //  建表
            //建立连接
            string strcon = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection con = new SqlConnection(strcon);

            string sqlcount = "SELECT id FROM ls_managers WHERE managersloginname='admin'";
            string sqldeleteinsert = "delete from ls_managers where managersloginname='admin'";
            string sqlinsert = "INSERT INTO ls_managers  VALUES ('admin','B6F36F18516456518F36105F0A3682DF','管理员','1234567890','超级管理员','正常')";
            con.Open();//打开数据连接
            SqlDataAdapter sda = new SqlDataAdapter(sqlcount, con);
            DataSet ds=new DataSet();
            // Fill returns the number of rows read, so any existing admin row leads to a delete
            // first.
            int ralcount=  sda.Fill(ds);
            if (ralcount > 0)
            {
                SqlCommand delcom = new SqlCommand(sqldeleteinsert, con);
                delcom.ExecuteNonQuery();
            }
            // Deleting before inserting leaves a single admin row, however many times this runs.
            SqlCommand com = new SqlCommand(sqlinsert, con);
            com.ExecuteNonQuery();
            con.Close();//关闭数据库连接
            //清空存在file
            string path = Server.MapPath("//") +"managerset.aspx";
            // File.Delete does not throw if the file is already gone.
            File.Delete(path);
            Label1.Text = "管理员账号为admin 密码为admin888";
            // Button1 stays hidden until the reset has finished.
            Button1.Visible = true;
        }
    }
}
