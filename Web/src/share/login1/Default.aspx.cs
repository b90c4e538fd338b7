/*
 * Runs the main login page together with a public notice list. The first load checks a value from
 * LSOA01 and stores the company and project names in session. It may then redirect to the IC page,
 * another login style or the site root, decides whether to show the WeChat link, and binds one
 * page of notices. Submitting credentials resolves the staff id and passes the password through
 * Password.Psd to LSStaff.Login. It then fills Session["mg"] and routes by password state and
 * rank. The grid, back and list handlers switch between the notice list and a single-notice view.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using System.Web;

namespace Web.share.login1
{
    public class Default : Page
    {
        protected HtmlForm form1;
        protected Label biaoti;
        protected LinkButton lbWechat;
        protected HtmlGenericControl table_NoticeList;
        protected Label lbMessage;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;
        protected HtmlGenericControl table_NoticeView;
        protected HtmlGenericControl viewbiaoti;
        protected HtmlGenericControl viewneirong;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected Label lbNoticemanages;
        protected Label lbNoticedate;
        protected Label lbDepartment;
        protected Button btBack;
        protected TextBox tbUserName;
        protected TextBox tbPassword;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected LinkButton btSubmit;
        protected Foot foot1;

        readonly LSPublic LsPublicBLL = new LSPublic();
        readonly LSSystem systemBLL = new LSSystem();
        readonly LSStaff staffBLL = new LSStaff();
        readonly LSNotice noticeBLL = new LSNotice();
        readonly LSOA01 OA01 = new LSOA01();
        readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly Mg mg = new Mg();
        readonly Password psd = new Password();
        readonly LSWechat ls_wechatBLL = new LSWechat();

        protected void Page_Load(object sender, EventArgs e)
        {       
            if (!Page.IsPostBack)
            {
                LSOA01info lsoa01 = OA01.OA01yrfjkyrddeyg59();
                // The value is compared with a fixed string. On mismatch the session is cleared
                // and a startup script sends the top window to the quit page, but the server code
                // below still runs.
                if(lsoa01.StaffNumA!= "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/share/quit.htm'</script>");                  
                }

                Session["company"] = lsoa01.Company;
                Session["OA_projectA"] = LsPublicBLL.ProjectName();
                // Clients go to the IC page only when both the IsClient address test and the
                // version value "ic" hold. That page reads the session values set just above.
                if (systemBLL.IsClient(GetIP4Address()) && lsoa01.Ver == "ic")
                {
                    Response.Redirect("/share/ic/Default.aspx");
                }
                LsC.TestDays(Page);
                string style = systemBLL.GetDefaultStyle();
                // An empty style or "1" keeps this page. "0" goes to /Default.aspx, and any other
                // value picks its own folder; for example "2" gives /share/login2/Default.aspx.
                if (!string.IsNullOrWhiteSpace(style) && style != "1")
                {
                    if (style == "0")
                    {
                        Response.Redirect("/Default.aspx");
                    }
                    else
                    {
                        Response.Redirect("/share/login" + style + "/Default.aspx");
                    }
                }

                lbWechat.Visible = false;
                // The link is offered only when three conditions hold. The request must come from
                // outside the WeChat in-app browser, whose user agent contains micromessenger.
                // ExistValue must find 微信 for ls_messagetype and messagetype. The first WeChat row
                // must have both an open app id and an app secret.
                if (!Request.UserAgent.ToLower().Contains("micromessenger") && LsPublicBLL.ExistValue("ls_messagetype", "messagetype", "微信"))
                {
                    dsinfo = ls_wechatBLL.SelectWechat();
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
                    {
                        lbWechat.Visible = true;
                    }
                }
                string[] fontsize = OA01.Fontsize();
                biaoti.Attributes.Add("style", "font-size:" + fontsize[0] + ";letter-spacing:" + fontsize[1]);

                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                }
                else
                {
                    Response.Redirect("/Default.aspx");
                }

                biaoti.Visible = true;
                int pnum = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    // A Page query value picks which notice page to show; when it is absent the
                    // first page is shown.
                    pnum = Convert.ToInt32(Request.QueryString["Page"],mg.Cu());
                }
                ViewList(pnum, 20);
            }
        }

        [Obsolete]
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            if (Session["OA_projectA"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            // The password box is read as fields joined by '|'. Index 0 is the value checked and
            // sent to login. Indexes 1 and 2 are a length and a strength number. Indexes 3 to 6
            // are flags in which "f" marks a failed rule.
            string[] password = tbPassword.Text.Trim().Split('|');
            if (password.Length == 0)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(tbUserName.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入用户名')</script>");
                return;
            }
            string staffid = staffBLL.GetStaffId(tbUserName.Text.Trim());
            if (string.IsNullOrWhiteSpace(staffid))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }
            // A first field shorter than 32 characters is refused before any login call, with an
            // alert suggesting a current browser.
            if (password[0].Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请规范输入密码。如密码无误，请使用最新版的edge或chrome浏览器。')</script>");
                return;
            }
            // Login returns a string array whose first entry is a status. "0" means success, with
            // id, name, rank and department at indexes 1 to 4. "2" means a wrong password, with
            // the remaining attempts at index 5. "3" means the user is disabled. Any other status
            // shows nothing.
            string[] logininfo = staffBLL.Login(staffid, psd.Psd(staffid, password[0]), GetIP4Address());
            switch (logininfo[0])
            {
                case "0":
                    mg.MgId = logininfo[1];
                    mg.MgName = logininfo[2];
                    mg.MgRank = logininfo[3];
                    mg.MgdDep = logininfo[4];
                    Session["mg"] = mg;
                    var passwordLength = Convert.ToInt16(password[1]);
                    var passwordStrength = Convert.ToInt16(password[2]);
                    // Only a seven-field value is checked for strength. A length of 6, a strength
                    // below PasswordStrength(), or any "f" flag sends the user to the password
                    // page, even though the session is already set.
                    if (password.Length == 7)
                    {
                        if (passwordLength < 8 || passwordStrength < systemBLL.PasswordStrength() || password[3] == "f" || password[4] == "f" || password[5] == "f" || password[6] == "f")
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/StaffPassword.aspx'</script>");
                            return;
                        }
                    }
                    // A tag of "0" from GetPsdTag sends the user to the first-login page before
                    // any rank routing.
                    if (staffBLL.GetPsdTag(mg.MgId) == "0")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/share/FirstLogin.aspx'</script>");
                        return;
                    }
                    // Rank "其他" goes straight to the other navigation page and skips the
                    // component-based routing.
                    if (mg.MgRank == "其他")
                    {
                        Response.Redirect("/navigation/other/Main.aspx");
                        return;
                    }
                    var component = OA01.ComponentsBL();
                    // This is the same routing as the IC page: two components give
                    // /navigation/{second entry}/show/Main.aspx, otherwise the yw main page is
                    // used.
                    if (component.Length == 2)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + component[1] + "/show/Main.aspx'</script>");
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                    }
                    break;
                case "3":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
                case "2":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + logininfo[5] + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
            }
        }
      
        void ViewList(Int32 PageNum, Int32 PageRows)
        {
            // The notice query gets the page number, the page size and an empty string. The paging
            // HTML comes from LSPublic.Allowpage.
            GridView1.DataSource = noticeBLL.Select(PageNum, PageRows, string.Empty);
            GridView1.DataBind();
            // Rows returns a row total, not a page count. With 45 notices and 20 rows per page the
            // pager is built, with 15 it is cleared, and with 0 the no-notice message shows.
            Int32 PageCount = LsPublicBLL.Rows("ls_notice");
            if (PageCount == 0)
            {
                lbMessage.Text = "没有公告。";
            }
            else if (PageCount > PageRows)
            {
                allowpage.InnerHtml = LsPublicBLL.Allowpage(PageCount, PageRows, PageNum, Path.GetFileName(Request.Path), "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // These fixed widths assume at least five cells per data row.
                e.Row.Cells[0].Width = 60;
                e.Row.Cells[2].Width = 80;
                e.Row.Cells[3].Width = 120;
                e.Row.Cells[4].Width = 60;
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");

            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Only notices whose third cell reads 所有 open here; any other row shows an alert
            // asking the user to log in. Cell 0 holds the id passed to SelectNotice and can still
            // be read even though RowCreated hides it.
            if (GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString(mg.Cu()) == "所有")
            {
                table_NoticeList.Visible = false;
                table_NoticeView.Visible = true;
                // Clearing first stops attachments from a previously viewed notice from lingering,
                // since the back button leaves this list untouched.
                BulletedList1.Items.Clear(); 
                Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString(mg.Cu()),mg.Cu());
                dsinfo = noticeBLL.SelectNotice(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataSet notice = dsinfo.Ds;
                lbNoticemanages.Text = notice.Tables[0].Rows[0]["noticemanages"].ToString();
                lbNoticedate.Text = notice.Tables[0].Rows[0]["noticedate"].ToString();
                lbDepartment.Text = notice.Tables[0].Rows[0]["department"].ToString();
                viewbiaoti.InnerHtml = notice.Tables[0].Rows[0]["noticetitle"].ToString();
                // The stored content is URL-decoded and inserted as HTML, while the title is
                // inserted as stored.
                viewneirong.InnerHtml = HttpUtility.UrlDecode(notice.Tables[0].Rows[0]["noticecontent"].ToString());
                if (!string.IsNullOrWhiteSpace(notice.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachment names are stored joined by '|'. For example "a.doc|b.pdf" yields
                    // two list items, and each item's text is later used as the download file
                    // name.
                    var fujianname = notice.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < fujianname.Length; i++)
                    {
                        BulletedList1.Items.Add(fujianname[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请登录后查看所属机构公告。')</script>");
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            // Only the view fields are reset here; attachment items are cleared when the next
            // notice opens.
            table_NoticeView.Visible = false;
            table_NoticeList.Visible = true;
            lbNoticemanages.Text = "";
            lbDepartment.Text = "";
            lbNoticedate.Text = "";
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is the file name, which LsClass.DownFile looks up under the
            // notice folder.
            LsC.DownFile(@"notice\", BulletedList1.Items[e.Index].Text, Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden yet still counted, so with 5 cells each gets 20% and the four
            // visible cells total 80%.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void LbWechatClick(object sender, EventArgs e)
        {
            dsinfo = ls_wechatBLL.SelectWechat();
            if (dsinfo.StrException != null)
            {
                // On a read error the parent window reloads this login page. With zero rows the
                // click does nothing.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString()))
                {
                    // The QR login URL carries the open app id and sends the callback to the bind
                    // page on the stored domain over http, with state=login.
                    Response.Redirect("https://open.weixin.qq.com/connect/qrconnect?appid=" + dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() + "&redirect_uri=http://" + dsinfo.Ds.Tables[0].Rows[0]["domain"].ToString().Trim() + "/share/wechat/wechatbind/Default.aspx?response_type=code&scope=snsapi_login&state=login#wechat_redirect");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='Default.aspx'</script>");
                }
            }
        }

        public static String GetIP4Address()
        {
            string IP4Address = String.Empty;

            // GetHostAddresses on the literal REMOTE_ADDR returns that address itself, so an IPv4
            // client is found in this first loop.
            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(IP4Address))
            {
                return IP4Address;
            }

            try
            {
                // For an IPv6 client such as ::1 the first loop finds nothing, so the host entry's
                // address list is searched instead. A failed lookup leaves the empty string as the
                // result.
                foreach (IPAddress IPA in Dns.GetHostEntry(GetClientIP()).AddressList)
                {
                    if (IPA.AddressFamily.ToString() == "InterNetwork")
                    {
                        IP4Address = IPA.ToString();
                        break;
                    }
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }

            return IP4Address;
        }

        public static String GetClientIP()
        {
            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }
    }
}
