/*
 * Combines the login form with a paged list of public notices. Page_Load checks the usage period,
 * styles the title, applies the check-code setting to tbValidate_lan, and on the first load builds
 * the notice list from the Page and Record_Per_Page query values. viewList fetches one page of
 * notices, binds GridView1 and inserts pager HTML from noticeBLL.PageHtml. Selecting a row opens a
 * notice whose scope is "所有" in the view panel, and btBack_Click returns to the list.
 * btnQuery_Click changes the page size. imgLogin_Click follows the same code check, double MD5
 * hash and result-code handling as the other login pages.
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
    public partial class default_login2 : System.Web.UI.Page
    {
        #region "实例化BLL"
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Login_Notice noticeBLL = new GARTATRO.BLL.LS_Login_Notice();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();

        /// <summary>
        /// Notices per page; each request starts at 10, and only Page_Load on first load or
        /// btnQuery_Click change it before viewList runs.
        /// </summary>
        int Record_Per_Page = 10;
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Page number from the Page query value; Convert.ToInt32 gives 0 when the parameter is
        /// absent.
        /// </summary>
        int nPage;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region "检测使用期限"
            // The date string decides the path: "indefinitely" skips the check, "f" or empty
            // clears the session and stops, and anything else is parsed as an integer.
            string strdate = OA01.date_dsgse329ewqdfssre05d();
            int int_date;
            if (strdate != "indefinitely")
            {
                if (strdate == "f"||strdate=="")
                {
                    Session.RemoveAll();
                    Response.Write("<script language=javascript >alert('请将服务器连接好网络。');window.top.location.href='http://www.vendor-home.example'</script>");
                    return;
                }
                try
                {
                    int_date = System.Convert.ToInt32(strdate);
                    // The expiry alert appears only for values below -5, e.g. -6 triggers it and
                    // -5 does not.
                    if (int_date<-5)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经超过使用期限，请购买正式版本或联系延期。'); window.top.location.href='http://www.vendor-home.example'</script>");
                    }
                }
                catch
                {
                    // Parsing failures land here and end Page_Load before the list is built.
                    Response.Write("<script language=javascript >alert('日期读取异常，请将服务器连接好网络。');window.top.location.href='http://www.vendor-home.example'</script>");
                    return;
                }
            }
            #endregion

            #region "网页标题字体样式"
            string[] arrstr = OA01.strFontsize();
            // Index 0 is used as the font size and index 1 as the letter spacing.
            biaoti.Attributes.Add("style", "font-size:" + arrstr[0] + ";letter-spacing:" + arrstr[1]);
            #endregion

            if (Session["company"] != null && Session["OA_projectA"] != null)
            {
                biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
            }
            else
            {
                // A missing company or project only triggers a client-side redirect; the
                // server-side load continues.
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
                // Needs at least one settings row. With the code off, the box shows "无需输入" and is
                // disabled, which is the state imgLogin_Click tests.
                if (ds.Tables[0].Rows[0]["yanzheng"].ToString() == "false")
                {
                    tbValidate_lan.Text = "无需输入";
                    tbValidate_lan.Enabled = false;
                    Img2.Visible = false;
                }
            }

            // For example "?Page=2&Record_Per_Page=20" gives nPage 2 and, because 2 is above 0, a
            // page size of 20. Without a Page value nPage is 0 and the size stays 10.
            nPage = System.Convert.ToInt32(Request.QueryString["Page"]);
            if (!this.IsPostBack)
            {
                Record_Per_Page = 10;
                if (nPage > 0)
                {
                    Record_Per_Page = System.Convert.ToInt32(Request.QueryString["Record_Per_Page"]);
                }
                // The list is bound only on the first load; later postbacks rebind it only through
                // btnQuery_Click.
                viewList();

            }

        }

        protected void imgLogin_Click(object sender, ImageClickEventArgs e)
        {
            string str_name;
            string str_password;


            #region "检测验证码"
            string strCode = tbValidate_lan.Text.Trim();
            // Enabled was set by Page_Load for this request, so a disabled box skips the
            // comparison entirely.
            if (tbValidate_lan.Enabled)
            {
                if (Session["CheckCode"] != null)
                {
                    // A mismatch clears the password and code boxes and refocuses the password
                    // box.
                    if (strCode != Session["CheckCode"].ToString())
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('验证码输入不正确')</script>");
                        tbPassword_lan.Text = "";
                        tbValidate_lan.Text = "";
                        this.Page.SetFocus(tbPassword_lan);
                        return;
                    }
                }
                else
                {
                    // A missing stored code sends the top window back to ../default.aspx without
                    // trying the login.
                    Response.Write("<script language=javascript >window.top.location.href='../default.aspx'</script>");
                    return;
                }
            }

            #endregion

            // The password is trimmed and double-hashed with MD5 to match the other login pages;
            // the stored code is then removed so it serves one attempt only.
            str_name = tbUserName_lan.Text.Trim();
            //密码
            str_password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(tbPassword_lan.Text.Trim(), "MD5"), "MD5");
            Session.Remove("CheckCode");

            logininfo logininf = new logininfo();
            logininf = staffBLL.login(str_name, str_password, Request.UserHostAddress.ToString());
            if (logininf.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");
                return;
            }
            // 1 is a wrong name or password, 2 also reports logininf.testnum attempts left before
            // disabling, 3 is a disabled user, and 0 stores zhengjian and rank and opens the main
            // navigation page.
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
                    Session["zhengjian"] = logininf.shenfenzheng;
                    Session["rank"] = logininf.rank;
                    Session["headtext"] = "";
                    Response.Write("<script language=javascript >window.top.location.href='../navigation/yw/main.aspx'</script>");
                    break;
            }
        }

        /// <summary>
        /// Fetches and binds one page of notices using the current Record_Per_Page and the Page
        /// query value, which is read again here so that both callers use the URL's page number. It
        /// then builds the pager or the empty-list message.
        /// </summary>
        private void viewList()
        {
            nPage = System.Convert.ToInt32(Request.QueryString["Page"]);
            dsinfo = noticeBLL.selectnotice(Record_Per_Page, nPage);
            if (dsinfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常6，请联系管理员处理。')</script>");
                return;
            }
            else
            {
                // The data set is bound whether or not it has rows; the row count only decides
                // between pager and message.
                ds = dsinfo.ds;
                dsinfo = null;
                GridView1.DataSource = ds;
                GridView1.DataBind();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // PageHtml gets the page size, page number and this page's file name, e.g.
                    // "default_login2.aspx" from ".../share/default_login2.aspx"; its strHtml goes
                    // into the pager cell as raw HTML.
                    string strName = System.IO.Path.GetFileName(Request.Path);
                    allowpaging allpaging = noticeBLL.PageHtml(Record_Per_Page, nPage, strName);
                    if (allpaging.nException > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常7，请联系管理员处理。')</script>");
                        return;
                    }
                    else
                    {
                        allowpage.InnerHtml = allpaging.strHtml;
                    }

                }
                else
                {
                    // With no rows the pager cell is left as it was and only this message is set.
                    lbMessage.Text = "暂时没有公告。";
                }
                if (GridView1.Rows.Count > 0)
                {
                    // The page-size box is refreshed only when the grid shows rows.
                    tbNum.Text = Record_Per_Page.ToString();
                }
            }
        }

        /// <summary>
        /// Adds hover highlighting and fixed column widths as each grid row is bound.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // On mouseover the row's current background is saved in the script variable c
                    // and replaced with light blue; mouseout restores c.
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                }
            }
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Data rows must have at least five cells: cells 0, 2, 3 and 4 get fixed widths
                // and the title cell 1 is left-aligned.
                e.Row.Cells[0].Width = 60;
                e.Row.Cells[2].Width = 80;
                e.Row.Cells[3].Width = 120;
                e.Row.Cells[4].Width = 60;
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
            }
        }

        /// <summary>
        /// Shows a selected notice in full, but only when its scope is open to everyone.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            #region  "加载查看公告信息"
            // The third cell holds the notice scope. Only "所有" opens the notice here; any other
            // value gets an alert saying department notices need a login.
            if (GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString() == "所有")
            {
                table_NoticeList.Visible = false;
                table_NoticeView.Visible = true;
                // The first cell's text must be the numeric notice id, which the single-id
                // selectnotice overload looks up; the first row of its result fills the view
                // labels.
                int int_noticeid = System.Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString());
                dsinfo = noticeBLL.selectnotice(int_noticeid);
                if (dsinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常4，请联系管理员处理。')</script>");
                    return;
                }
                else
                {
                    ds = dsinfo.ds;
                    dsinfo = null;

                    lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                    lbNoticedateview.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                    lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                    lbNoticetitle.Text = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                    lbNoticecontent.Text = ds.Tables[0].Rows[0]["noticecontent"].ToString();
                    // Attachments are stored as one space-separated string. For "a.doc b.pdf" the
                    // loop writes a link to ../upload/notice/a.doc followed by a line break, and
                    // the last name, b.pdf, gets a link with no break after it.
                    if (ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                    {
                        string str_attachment = ds.Tables[0].Rows[0]["attachment"].ToString().Trim();
                        string[] str_attachment2 = str_attachment.Split(' ');
                        string str_attachment3 = "";
                        for (int i = 0; i < str_attachment2.Length - 1; i++)
                        {
                            str_attachment3 = str_attachment3 + "<a href='../upload/notice/" + str_attachment2[i] + "'>" + str_attachment2[i] + "</a> <br />";
                        }
                        str_attachment3 = str_attachment3 + "<a href='../upload/notice/" + str_attachment2[str_attachment2.Length - 1] + "'>" + str_attachment2[str_attachment2.Length - 1] + "</a> ";
                        tdattachment.InnerHtml = str_attachment3;
                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请登录后查看部门公告。')</script>");
                return;
            }
            #endregion
        }

        /// <summary>
        /// Reads the page size from tbNum and rebuilds the list from the current URL's page number.
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            if (tbNum.Text.Trim() != "")
            {
                try
                {
                    // Non-numeric text makes the conversion throw; Record_Per_Page then keeps its
                    // start value of 10 and the list still rebuilds after the alert.
                    Record_Per_Page = System.Convert.ToInt32(tbNum.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在每页显示行数里填数字。')</script>");
                }
            }
            else
            {
                // An empty box resets the page size to 10.
                Record_Per_Page = 10;
            }
            viewList();
        }

        /// <summary>
        /// Switches back from the notice view to the list and empties the view labels.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            #region "返回"
            table_NoticeView.Visible = false;
            table_NoticeList.Visible = true;
            lbNoticemanages.Text = "";
            lbNoticedateview.Text = "";
            lbDepartment.Text = "";
            lbNoticetitle.Text = "";
            lbNoticecontent.Text = "";


            #endregion
        }
    }
}
