/*
 * Runs a login page that lists notices in pages, signs staff in by user name and password, and can
 * hand off to a WeChat QR-code login. Page_Load requires company and project values in the
 * session, decides whether to show the WeChat button and binds the first notice page through
 * viewList. LinkButton2_Click looks the user up, hashes the password with the staff number and
 * branches on the login result code to fill Session["mg"] and move the browser on. The grid
 * handlers switch between the notice list table and a detail table for one notice, whose
 * attachments can be downloaded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net;

namespace Web.share.login1
{
    public partial class _default : System.Web.UI.Page
    {
        //系统参数设置BLL
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Login_Notice noticeBLL = new GARTATRO.BLL.LS_Login_Notice();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_OA01 OA01 = new GARTATRO.BLL.LS_OA01();
        lspublic lspub = new lspublic();
        //每页显示记录数
        private int Record_Per_Page = 10;
        private int nPage;
        DataSet ds = new DataSet();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Filled from the login result and stored in Session["mg"] in cases 0 and 4.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private password psd = new password();
        GARTATRO.BLL.LS_Messagetype ls_messagetypeBLL = new GARTATRO.BLL.LS_Messagetype();
        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                string[] LanguageSize = OA01.strFontsize();
                // Expects at least two entries: index 0 becomes the title's font size and index 1
                // its letter spacing.
                biaoti.Attributes.Add("style", "font-size:" + LanguageSize[0] + ";letter-spacing:" + LanguageSize[1]);

                // Without both session values, Response.Redirect ends the request, so nothing
                // below runs.
                if (Session["company"] != null && Session["OA_projectA"]!=null)
                {
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                }
                else
                {
                    Response.Redirect("/default.aspx");
                }
                biaoti.Visible = true;
                lbWechat.Visible = false;
                // The WeChat button stays hidden unless a message type named 微信 exists and the
                // first WeChat settings row has both an open app id and an app secret.
                trinfo = ls_messagetypeBLL.selectconn("微信");
                if (trinfo.strException == null && trinfo.rowscount > 0)
                {
                    dsinfo = ls_wechatBLL.selectwechat();
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appsecret"].ToString()))
                    {
                        lbWechat.Visible = true;
                    }
               }
               
                // Convert.ToInt32 gives 0 when Page is missing and throws when it isn't numeric.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());

                Record_Per_Page = 20;
                
                viewList();
             }
        }

        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            
            // A non-blank password also guarantees at least one character after trimming, which
            // the split of its last character needs.
            if (string.IsNullOrWhiteSpace(tbUserName_lan.Text) || string.IsNullOrWhiteSpace(tbPassword_lan.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码不能为空')</script>");
                return;
            }

            // A lookup error and any row count other than exactly one get the same
            // wrong-credentials alert.
            dsinfo = staffBLL.selectstaff_login(tbUserName_lan.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count != 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                return;
            }

            //截取密码前部分，去掉密码最后一个字符
            string mypassword = tbPassword_lan.Text.Trim().Substring(0, tbPassword_lan.Text.Trim().Length - 1);
            //密码添加混淆码，最后一个字符是密码强度
            string sto = tbPassword_lan.Text.Trim().Substring(tbPassword_lan.Text.Trim().Length - 1, 1);
            //获取加密后的密码；
            string mysb = psd.strPassword(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), mypassword);

            // For a typed "abc3", "abc" is hashed with the 人员编号 value and "3" is kept as the
            // strength digit checked in case 0; login gets the hash and the client IPv4 address
            // and returns a code in errormessage.
            GARTATRO.Model.logininfo loginmodel = staffBLL.login(dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString(), mysb, GetIP4Address());
            // Codes 1 to 3 only alert, 4 routes to the first-login page, 0 is a full sign-in; any
            // other value does nothing.
            switch (loginmodel.errormessage)
            {
                case 1:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码错误')</script>");
                    break;
                case 2:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或密码错误！如果您再连续 '+'" + loginmodel.testnum.ToString(mg.cu()) + "'+' 次错误输入密码，系统将禁用此账户。')</script>");
                    break;
                case 3:
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户被禁用。')</script>");
                    break;
                case 4:
                    // If OA_projectA is missing, the redirect ends the response, so the
                    // first-login script registered above is never sent.
                    mg.mgid = loginmodel.shenfenzheng;
                    mg.mgname = loginmodel.name;
                    mg.mglogin = loginmodel.loginname;
                    mg.mgrank = loginmodel.rank;
                    mg.mgdep = loginmodel.department;
                    Session["mg"] = mg;
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/share/firstlogin.aspx'</script>");
                    if (Session["OA_projectA"] == null)
                    {
                        Response.Redirect("default.aspx");
                    }
                    break;
                case 0:
                    mg.mgid = loginmodel.shenfenzheng;
                    mg.mgname = loginmodel.name;
                    mg.mglogin = loginmodel.loginname;
                    mg.mgrank = loginmodel.rank;
                    mg.mgdep = loginmodel.department;
                    Session["mg"] = mg;
                    if (Session["OA_projectA"] == null)
                    {
                        Response.Redirect("default.aspx");
                    }
                    // A last character that isn't a digit, as in "abc!", fails conversion and
                    // counts as 0.
                    int st= systemBLL.PasswordStrength();
                    int password;
                    try
                    {
                        password = Convert.ToInt32(sto, mg.cu());
                    }
                    catch
                    {
                        password = 0;
                    }
                    
                    // All scripts here share one type and an empty key, and a repeat registration
                    // with the same type and key is ignored, so once this weak-password script is
                    // registered the module navigation below is never added.
                    if (password < st)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录成功，但密码强度过低，请重设密码。');window.location.href='/yw/staffpassword.aspx'</script>");
                    }
                   
                    // Rank exactly 其他 redirects away, ending the response, so no registered script
                    // reaches the browser.
                    if (string.Equals(mg.mgrank, "其他", StringComparison.Ordinal))
                    {
                        Response.Redirect("/navigation/other/main.aspx");
                    }
                    //跳转到对应的模块
                    //通过登录用户的权限获取权限模块。根据权限模块判断返回的信息；
                    string[] components_link = OA01.componentsBL();

                    // Exactly two entries pick the module from entry 1, e.g. {x, "abc"} leads to
                    // /navigation/abc/show/main.aspx; any other length falls back to the yw
                    // module.
                    if (components_link.Length == 2)
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + components_link[1] + "/show/main.aspx'</script>");
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/main.aspx'</script>");
                    }
                    break;
            }

        }
        #region 方法区
        /// <summary>
        /// Reads Page again itself; selectnotice returns one page of rows plus dsrowscount, the
        /// total. The pager is built only when the total exceeds a page: 45 notices at 20 per page
        /// gives pager HTML, 15 gives none.
        /// </summary>
        private void viewList()
        {
            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());

            dsinfo = noticeBLL.selectnotice(Record_Per_Page, nPage);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.dsrowscount > Record_Per_Page)
                {
                    String PageName = System.IO.Path.GetFileName(Request.Path);
                    GARTATRO.Model.allowpaging allowpage= Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, PageName,"");
                    this.allowpage.InnerHtml = allowpage.strHtml;
                }
                else
                {
                    allowpage.InnerHtml = "";
                }

            }
            else
            {
                // An empty result leaves the pager markup untouched.
                lbMessage.Text = "没有公告。";
            }
        }
        #endregion

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows are styled; the hover script keeps the old colour in a page-global c
            // for mouse out. Widths assume at least five cells.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[0].Width = 60;
                e.Row.Cells[2].Width = 80;
                e.Row.Cells[3].Width = 120;
                e.Row.Cells[4].Width = 60;
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
            }
        }

        /// <summary>
        /// Only a row whose third cell reads 所有 opens; the notice is reloaded by the id in the
        /// hidden first cell.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString(mg.cu()) == "所有")
            {
                table_NoticeList.Visible = false;
                table_NoticeView.Visible = true;
                BulletedList1.Items.Clear();
                int noticeid = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString(mg.cu()), mg.cu());
                dsinfo = noticeBLL.selectnotice(noticeid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }
                ds = dsinfo.ds;
                lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                // Stored content is HTML-decoded and inserted as markup.
                viewneirong.InnerHtml = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());

                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Each '|'-separated name becomes a list item, and BulletedList1_Click
                    // downloads by that item's text.
                    string[] stringArray = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');   //注意：竖线是特殊符号，需要用单引号括起来。
                    for (int i = 0; i < stringArray.Length; i++)
                    {
                        BulletedList1.Items.Add(stringArray[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请登录后查看所属机构公告。')</script>");
            }

        }

        /// <summary>
        /// The attachment list is not cleared here; it is emptied the next time a notice opens.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            table_NoticeView.Visible = false;
            table_NoticeList.Visible = true;
            lbNoticemanages.Text = "";
            lbDepartment.Text = "";
            lbNoticedate.Text = "";
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile(@"notice\", BulletedList1.Items[e.Index].Text, this.Page);
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, hiding the id column while
            // SelectedIndexChanging still reads its text.
            e.Row.Cells[0].Visible = false;
        }


        protected void lbWechat_Click(object sender, EventArgs e)
        {
            // Settings are reread on click. With an app id, the browser goes to WeChat's
            // QR-connect page, which returns to the wechatbind page on the configured domain with
            // state=login; with no settings row nothing happens.
            dsinfo = ls_wechatBLL.selectwechat();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='default.aspx'</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString()))
                {
                    Response.Redirect("https://open.weixin.qq.com/connect/qrconnect?appid=" + dsinfo.ds.Tables[0].Rows[0]["open_appid"].ToString().Trim() + "&redirect_uri=http://" + dsinfo.ds.Tables[0].Rows[0]["domain"].ToString().Trim() + "/share/wechat/wechatbind/default.aspx?response_type=code&scope=snsapi_login&state=login#wechat_redirect");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信接口读取失败，请用其他方式登录');window.parent.location.href='default.aspx'</script>");
                    return;
                }
            }
        }

        //还原页面IP
        public static string GetIP4Address()
        {
            string strIP4 = string.Empty;           
            // Returns the first IPv4 address from GetHostAddresses, then tries GetHostEntry's
            // list, and gives an empty string if neither yields one.
            foreach (IPAddress IPA in Dns.GetHostAddresses(GetClientIP()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    strIP4 = IPA.ToString();
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(strIP4))
            {
                return strIP4;
            }

            foreach (IPAddress address in Dns.GetHostEntry(GetClientIP()).AddressList)
            {
                if (address.AddressFamily.ToString() == "InterNetwork")
                {
                    strIP4 = address.ToString();
                    break;
                }
            }
            return strIP4;
        }
        //获取页面IP
        public static string GetClientIP()
        {
            // Both branches return REMOTE_ADDR, so HTTP_VIA doesn't change the result.
            if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"] == null)
            {
                return System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            return System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }
    }
}
