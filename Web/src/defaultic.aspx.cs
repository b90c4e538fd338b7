/*
 * Shows a login page that accepts a card id, sets the title from configuration and a database
 * record, and sends the browser on once a staff member matches. Page_Load picks the system name
 * from the component list, then checks the record from OA01yrfjkyrddeyg59. On a failed check it
 * clears the session and moves the top window to quit.aspx; otherwise it stores the company and
 * builds the title from both session values. The timer pulls focus back to TextBox1.
 * Button1_Click1 looks up the card id, logs the login, fills the session keys and moves the top
 * window to the wage page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web
{
    public partial class defaultic : System.Web.UI.Page
    {
        private LS_Staff staffBLL = new LS_Staff();
        private LS_System systemBLL = new LS_System();
        private LS_Login_Notice noticeBLL = new LS_Login_Notice();
        private LS_OA01 OA01 = new LS_OA01();
        DataSet ds = new DataSet();
        datasetinfo dsinfo = new datasetinfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            string[] components = OA01.componentsBL();
            // With more than two components the general office name is used; otherwise only the
            // second entry chooses the name.
            if (components.Count() > 2)
            {
                Session["OA_projectA"] = "网络办公系统";
            }
            else
            {
                // A code not listed here leaves OA_projectA unset, so the title check further down
                // fails and shows the error alert.
                switch (components[1])
                {
                    case "gz":
                        Session["OA_projectA"] = "工资查询系统";
                        break;
                    case "sb":
                        Session["OA_projectA"] = "设备借还系统";
                        break;
                    case "kq":
                        Session["OA_projectA"] = "网络考勤系统";
                        break;
                    case "rl":
                        Session["OA_projectA"] = "员工档案管理系统";
                        break;
                    case "kh":
                        Session["OA_projectA"] = "考核管理系统";
                        break;
                }
            }
            GARTATRO.Model.ls_OA01info OA01ds = OA01.OA01yrfjkyrddeyg59();
            if (OA01ds.nException > 0)
            {
                base.Page.ClientScript.RegisterStartupScript(base.GetType(), "", "<script>alert('连接数据库异常1。')</script>");

            }
            else
            {
                // Response.Write does not end the request, so the rest of Page_Load still runs
                // after a redirect script is written.
                if (OA01ds.Ver != "id")
                {
                    Session.RemoveAll();
                    Response.Write("<script language=javascript >window.top.location.href='quit.aspx'</script>");
                }
                if (OA01ds.strstaffnum != "YOUR_LICENSE_KEY")
                {
                    Session.RemoveAll();
                    Response.Write("<script language=javascript >window.top.location.href='quit.aspx'</script>");
                }
                else
                {
                    Session["company"] = OA01ds.company;
                }

                // Interval is in milliseconds: 10 × 1000 = 10000, so focus returns every ten
                // seconds.
                t.Interval = (10) * (1000);//十秒钟确认快捷键
                form1.DefaultFocus = "TextBox1";
                string[] fontSettings = OA01.strFontsize();
                biaoti.Attributes.Add("style", "font-size:" + fontSettings[0] + ";letter-spacing:" + fontSettings[1]);//设置标题大小
                // Both values are needed for the title; after a session clear they are usually
                // missing and the alert is shown instead.
                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                }
                else
                {
                    base.Page.ClientScript.RegisterStartupScript(base.GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                    return;
                }

                biaoti.Visible = true;
            }
        }

        protected void t_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while focus is set and started again so the ticks keep going.
            t.Enabled = false;
            base.Page.SetFocus(this.TextBox1);
            t.Enabled = true;
        }

        protected void Button1_Click1(object sender, EventArgs e)
        {
            if (this.TextBox1.Text.Trim() != "")
            {
                dsinfo = staffBLL.select_staff_cardid(this.TextBox1.Text.Trim());
                // A lookup error ends the click with no message.
                if (dsinfo.nException > 0)
                {
                    return;
                }
                // Only exactly one matching row logs in; zero or several matches do nothing.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    // The log row records the id number, login name, name and client address
                    // before the session is filled.
                    staffBLL.insls_log(dsinfo.ds.Tables[0].Rows[0]["证件号"].ToString(), dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString(), dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString(), this.Request.UserHostAddress.ToString());
                    Session["zhengjian"] = dsinfo.ds.Tables[0].Rows[0]["证件号"].ToString();
                    Session["rank"] = dsinfo.ds.Tables[0].Rows[0]["岗位"].ToString();
                    Session["headtext"] = "";
                    Response.Write("<script language=javascript >" + "window.top.location.href='../gz/show/wageic.aspx'</script>");
                }
            }
        }
    }
}
