/*
 * Runs the same login flow as default_login0 with a different way of switching off the check code.
 * When yanzheng is "false" the code box is filled with placeholder text and disabled instead of
 * hidden, and imgLogin_Click keys on tbValidate.Enabled. Page_Load checks the usage period, styles
 * the title, applies the settings and shows the raw date of the first notice. imgLogin_Click
 * checks the code, double-hashes the password with MD5 and maps the staffBLL.login result code to
 * alerts or a session and redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.share
{
    public partial class default_login1 : System.Web.UI.Page
    {
        #region "实例化BLL"
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Login_Notice noticeBLL = new GARTATRO.BLL.LS_Login_Notice();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();

        /// <summary>
        /// ds holds the settings table once dsinfo is cleared; dsinfo is reused for the notice
        /// query.
        /// </summary>
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region "检测使用期限"
            // "indefinitely" skips the check; "f" or an empty string clears the session and stops
            // loading; other values must parse as integers.
            string strdate = OA01.date_dsgse329ewqdfssre05d();
            int int_date;
            if (strdate != "indefinitely")
            {
                if (strdate == "f" || strdate == "")
                {
                    Session.RemoveAll();
                    Response.Write("<script language=javascript >alert('请将服务器连接好网络。');window.top.location.href='http://www.vendor-home.example'</script>");
                    return;
                }
                try
                {
                    int_date = System.Convert.ToInt32(strdate);
                    // The expiry alert is registered only below -5, e.g. for -6 but not for -5.
                    if (int_date < -5)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经超过使用期限，请购买正式版本或联系延期。'); window.top.location.href='http://www.vendor-home.example'</script>");
                    }
                }
                catch
                {
                    // Non-numeric text makes Convert.ToInt32 throw, and the catch ends Page_Load
                    // with a date-read alert.
                    Response.Write("<script language=javascript >alert('日期读取异常，请将服务器连接好网络。');window.top.location.href='http://www.vendor-home.example'</script>");
                    return;
                }
            }
            #endregion

            #region "网页标题字体样式"
            string[] arrstr = OA01.strFontsize();
            // strFontsize must return at least two entries: font size first, letter spacing
            // second.
            biaoti.Attributes.Add("style", "font-size:" + arrstr[0] + ";letter-spacing:" + arrstr[1]);
            #endregion

            // Without both session values the top window is sent to ../default.aspx by script, but
            // the server still finishes Page_Load.
            if (Session["company"] != null && Session["OA_projectA"] != null)
            {
                biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
            }
            else
            {
                Response.Write("<script language=javascript >window.top.location.href='../default.aspx'</script>");
            }
            biaoti.Visible = true;

            dsinfo = systemBLL.selectInformation();
            if (dsinfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                return;
            }
            else
            {
                ds = dsinfo.ds;
                dsinfo = null;
                // The first settings row must exist. Disabling keeps the box on the page with the
                // "无需输入" text, and imgLogin_Click then skips the code comparison because Enabled
                // is false.
                if (ds.Tables[0].Rows[0]["yanzheng"].ToString() == "false")
                {
                    tbValidate.Text = "无需输入";
                    tbValidate.Enabled = false;
                    Img1.Visible = false;
                }
            }

            dsinfo = noticeBLL.selectnotice();
            if (dsinfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                return;
            }
            else
            {
                // Only the first notice row's date is copied, without a prefix; with no rows the
                // label keeps its markup text.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbNoticeDate.Text = dsinfo.ds.Tables[0].Rows[0]["noticedate"].ToString();
                }
                dsinfo = null;
            }


        }

        protected void imgLogin_Click(object sender, ImageClickEventArgs e)
        {
            string str_name;
            string str_password;


            #region "检测验证码"
            string strCode = tbValidate.Text.Trim();
            // Page_Load has already set Enabled from the settings for this request before this
            // handler runs.
            if (tbValidate.Enabled)
            {
                if (Session["CheckCode"] != null)
                {
                    // On a mismatch both the password and code boxes are cleared and focus returns
                    // to the password box.
                    if (strCode != Session["CheckCode"].ToString())
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('验证码输入不正确')</script>");
                        tbPassword.Text = "";
                        tbValidate.Text = "";
                        this.Page.SetFocus(tbPassword);
                        return;
                    }
                }
                else
                {
                    // No stored code, e.g. after the session has expired, sends the top window
                    // back to ../default.aspx.
                    Response.Write("<script language=javascript >window.top.location.href='../default.aspx'</script>");
                    return;
                }
            }

            #endregion

            // The trimmed password is hashed with MD5 to uppercase hex and hashed again; only that
            // second hash is sent to staffBLL.login.
            str_name = tbUserName.Text.Trim();
            //密码

            str_password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(tbPassword.Text.Trim(), "MD5"), "MD5");
            // The code is valid for one attempt; a retry finds no stored code until one is stored
            // again.
            Session.Remove("CheckCode");

            logininfo logininf = new logininfo();
            logininf = staffBLL.login(str_name, str_password, Request.UserHostAddress.ToString());
            if (logininf.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");
                return;
            }
            // Codes 1 to 3 only register alerts, and code 2 adds logininf.testnum as the attempts
            // left before disabling; any other code produces no response at all.
            switch (logininf.errormessage)
            {
                case 1:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误')</script>");
                    break;
                case 2:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + logininf.testnum + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
                case 3:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
                case 0:
                    // Success stores zhengjian and rank, which the wage clearing page checks, and
                    // clears headtext before opening the main navigation page.
                    Session["zhengjian"] = logininf.shenfenzheng;
                    Session["rank"] = logininf.rank;
                    Session["headtext"] = "";
                    Response.Write("<script language=javascript >window.top.location.href='../navigation/yw/main.aspx'</script>");
                    break;
            }
        }
    }
}
