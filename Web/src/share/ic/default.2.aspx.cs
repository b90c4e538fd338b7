/*
 * Signs staff in by card number on a login page with a title label, a card text box and a timer.
 * On first load it checks a usage-period value and styles the title. It fills the title from
 * session values and sets the timer to return focus to the card box every ten seconds. Submitting
 * a card number does four things: it looks up the staff member, writes a login log entry with the
 * client IPv4 address, stores the staff fields in Session["mg"] and sends the top window to a
 * navigation main page chosen from componentsBL.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.share.ic
{
    public partial class _default : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Login_Notice noticeBLL = new GARTATRO.BLL.LS_Login_Notice();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        System.Data.DataSet ds = new System.Data.DataSet();//默认dataset
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();//dataset实体类
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();//实例化mg类

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; later postbacks from the timer or the button
            // keep the title through view state.
            if (!this.Page.IsPostBack)
            {
                string dateControl = systemBLL.date_dsgse329ewqdfssre05d();
                // A value of "f" skips the check. Otherwise the value is parsed as a number and,
                // when above 3, shown in an alert as days past the usage period before the browser
                // is sent away. Any value that is neither "f" nor numeric makes the parse throw.
                if (dateControl != "f" && Convert.ToInt32(dateControl, mg.cu()) > 3)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您的系统已超过使用期限" + dateControl + "天。');window.location.href='http://www.taldavik.com'</script>");
                }

                //时钟   放到页面上
                t.Interval = 10000;

                form1.DefaultFocus = "TextBox1";

                // strFontsize must return at least two entries: the first becomes the title's
                // font-size and the second its letter-spacing.
                string[] biaotibanben = OA01.strFontsize();
                biaoti.Attributes.Add("style", "font-size:" + biaotibanben[0] + ";letter-spacing:" + biaotibanben[1]);
                // Both session values are required. If either is missing, an error alert is
                // registered and the return skips the line that makes the title visible.
                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                    return;
                }

                biaoti.Visible = true;
            }
        }

        /// <summary>
        /// Pauses the timer, moves focus to the card box and restarts the timer, so input typed
        /// after each tick goes to TextBox1.
        /// </summary>
        protected void t_Tick(object sender, EventArgs e)
        {
            t.Enabled = false;                       //时间

            this.Page.SetFocus(TextBox1);

            t.Enabled = true;
        }

        protected void Button1_Click1(object sender, EventArgs e)
        {
            // A blank card number does nothing. A lookup error returns silently, and zero or
            // several matching rows leave the user on the page with no message.
            if (this.TextBox1.Text.Trim() != "")//验证ic卡输入卡号不为空
            {
                dsinfo = staffBLL.select_staff_cardid(TextBox1.Text.Trim());
                if (dsinfo.strException != null)
                {
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 1)//验证员工表人员编号和姓名是否正确
                {
                    // The log entry is written before the session is filled, using the row's 人员编号,
                    // 登录名 and 姓名 plus the address from GetIP4Address.
                    staffBLL.insls_log(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString(), dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString(), GetIP4Address());//记录登录记录
                    mg.mgid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                    mg.mgname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    mg.mglogin = dsinfo.ds.Tables[0].Rows[0]["登录名"].ToString();
                    mg.mgrank = dsinfo.ds.Tables[0].Rows[0]["权限"].ToString();
                    mg.mgdep = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                    Session["mg"] = mg;

                    string[] oaname = OA01.componentsBL();
                    // A two-element result picks the navigation folder from its second element, so
                    // {"a", "oa"} leads to /navigation/oa/show/main.aspx. Any other length uses
                    // /navigation/yw/main.aspx. window.top is used so the redirect replaces the
                    // whole window rather than a frame.
                    if (oaname.Length == 2)
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + oaname[1] + "/show/main.aspx'</script>");
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                    }
                }
            }
        }
        //获取IP地址
        public static string GetIP4Address()
        {
            string strIP4Address = string.Empty;
            // Resolves the request's host address through DNS and keeps the first InterNetwork
            // (IPv4) result; an IPv4 address string resolves to itself.
            foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Web.HttpContext.Current.Request.UserHostAddress))
            {
                if (address.AddressFamily.ToString() == "InterNetwork")
                {
                    strIP4Address = address.ToString();
                    break;
                }
            }
            if (strIP4Address != string.Empty)
            {
                return strIP4Address;
            }
            // With no IPv4 result, falls back to the first IPv4 address of the server's own host
            // name, so the log then holds the server's address. An empty string is returned if
            // that lookup has none either.
            foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
            {
                if (address.AddressFamily.ToString() == "InterNetwork")
                {
                    strIP4Address = address.ToString();
                    break;
                }
            }
            return strIP4Address;
        }
    }
}
