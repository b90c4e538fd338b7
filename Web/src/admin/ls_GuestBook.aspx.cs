/*
 * Lists guestbook messages page by page and lets a session user reply to one or delete a checked
 * set. Page_Load reads the page number from the query string into nPage and calls ViewList, which
 * picks the page size, fetches that page from LSGuestbook, builds the pager and binds the grid.
 * Selecting a row loads that message into the reply form after a replier check. Button2Click saves
 * the reply and can text the person who left the message. BtDelAllClick deletes checked rows for
 * super-administrators, and the header check box toggles every row box.
 */
using System;
using GARTATRO.Model;

namespace Web.admin
{
    ///<summary>
    ///编辑留言，显示、回复留言。
    ///</summary>
    public partial class LGuestBook : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSStaff StaffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSGuestbook GuestbookBLL = new GARTATRO.BLL.LSGuestbook();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        /// <summary>
        /// Page size and page number for ViewList; as instance fields they start at 0 on each
        /// request, and only the first load sets nPage, so postbacks query with page 0.
        /// </summary>
        private int Rows, nPage;

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        private readonly GARTATRO.BLL.LSSms smsBLL = new GARTATRO.BLL.LSSms();
        private readonly SmsApi sms = new SmsApi();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("Default.aspx");
                    return;
                }
                // The SMS option appears only when Rows counts at least one ls_smslist row whose
                // status is T.
                if (LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                {
                    cbSms.Visible = true;
                }
                // A missing Page parameter converts to 0, which ViewList treats as no paging
                // request.
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                ViewList();
            }
        }

        //留言回复
        protected void Button2Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The reply is stored HTML-encoded; GridView1SelectedIndexChanging decodes it back
            // into the box, so reopening a reply shows the original text.
            string replycontent = System.Web.HttpUtility.HtmlEncode(tbEditNeirong.Text);
            // lbEditId holds the message id filled in when the row was selected.
            trinfo = GuestbookBLL.Up(lbEditId.Text, replycontent, mg.MgName, mg.MgId);
            if (trinfo.StrException == null)
            {
                if (trinfo.SuccessRows > 0)
                {
                    // An SMS is tried only after at least one row was updated and the SMS box is
                    // checked.
                    if (cbSms.Checked)
                    {
                        // The phone number is looked up by the person number placed in lbZhengjian
                        // at selection.
                        string vTel = StaffBLL.GetTel(lbZhengjian.Text.Trim());
                        if (!string.IsNullOrWhiteSpace(vTel))
                        {
                            // Accepts only a 1 followed by exactly ten digits; anything else sets
                            // the error label instead of sending.
                            if (System.Text.RegularExpressions.Regex.IsMatch(vTel, @"^1\d{10}$"))
                            {
                                string sign = smsBLL.GetSign("T");
                                string vContent;
                                // The quoted reply is limited to 40 minus the trimmed signature
                                // length: with a 6-character signature showlen is 34, so a
                                // 50-character reply becomes its first 34 characters plus "...",
                                // while a 20-character reply is sent whole.
                                int showlen = 40 - sign.Trim().Length;///显示短文本的长度，字符串数目。
                                if (tbEditNeirong.Text.Length < showlen)
                                {
                                    vContent = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text;
                                }
                                else
                                {
                                    vContent = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text.Substring(0, showlen) + "...";
                                }
                                string[] txtVar = new string[] { vContent };///短信文本参数。
                                // Any result other than the 发送成功 string is shown in lbSms; the
                                // reply itself is already saved by then.
                                string smsResult = sms.SmsMT(txtVar, vTel);///发送短信。
                                if (smsResult != "发送成功")
                                {
                                    lbSms.Text = "短信发送错误：" + smsResult;
                                }
                            }
                            else
                            {
                                lbSms.Text = "手机号有误，无法发送短信";
                            }
                        }
                    }

                    ///清空。
                    tbEditNeirong.Text = "";
                    // The list is rebound to show the reply, then Literal1 emits a call to the
                    // page's btnclose script.
                    ViewList();
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                    return;
                }
                // Reached when the update raised no error but changed no rows.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未回复成功。')</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The seventh and eighth columns are left-aligned.
                e.Row.Cells[6].Attributes.Add("style", "text-align:left");
                e.Row.Cells[7].Attributes.Add("style", "text-align:left");
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList();
        }

        private void ViewList()
        {
            // Record_Per_Page sets the page size only when a page number came in the query string;
            // for example ?Page=2&Record_Per_Page=20 gives Rows 20, while no Page value falls back
            // to the DdlNum choice.
            if (nPage > 0)
            {
                if (Request.QueryString["Record_Per_Page"] != null)
                {
                    Rows = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                else
                {
                    Rows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                }
            }
            else
            {
                Rows = Convert.ToInt16(DdlNum.SelectedItem.Value);
            }

            dsinfo = GuestbookBLL.SelectGuestbook(Rows, nPage);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The pager is built only when the total exceeds one page: 45 records at 20 per page
            // get pager HTML linking to this page's file name, 15 records get none.
            if (dsinfo.DsRowsCount > Rows)
            {
                string pagename = System.IO.Path.GetFileName(Request.Path);
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Rows, nPage, pagename, "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The delete button is hidden when the current page has no rows.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // The second cell carries the key passed to DelGuestBook and SelectGuestbook; it is
            // hidden from display but stays in the row's cells.
            e.Row.Cells[1].Visible = false;
            ///手机分辨率，gridview自动单元格宽度。
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The hidden cell still counts in Cells.Count: with 8 cells each gets 100 / 8 = 12%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            bool viewType;
            // Copies the header CheckBox2 state to CheckBox1 in every row of the current page.
            viewType = ((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked;
            if (viewType)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only super-administrators may delete; others get an alert and no row is touched.
            if (mg.MgRank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // Each checked row is deleted by its own call using the second cell's key. The
                    // first error is alerted and stops the loop, so earlier deletions stay done
                    // and the grid is not rebound.
                    trinfo = GuestbookBLL.DelGuestBook(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ViewList();
        }

        ///不允许输入HTML代码
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // When request validation rejected the posted input, a message with a back link is
            // written and the error cleared so the normal error handling is skipped; other errors
            // pass through.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Fetches the selected message by the key in its second cell.
            dsinfo = GuestbookBLL.SelectGuestbook(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Opening is refused only when the message already has a replier id, the user is
                // not a super-administrator, and that id differs from mg.MgId; any session user
                // can open a message with no replier yet.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["回复人编号"].ToString())
                     && mg.MgRank != "超级管理员"
                     && dsinfo.Ds.Tables[0].Rows[0]["回复人编号"].ToString() != mg.MgId)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                    return;
                }
                // Literal1 emits a call to the page's doSubmit2 script while the labels below fill
                // the reply form; name and message text are HTML-encoded for display.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                lbZhengjian.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = System.Web.HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["留言人"].ToString());
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbLiuyanTime.Text = dsinfo.Ds.Tables[0].Rows[0]["留言时间"].ToString();
                lbLiuyanNeirong.Text = System.Web.HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["留言内容"].ToString());
                tbEditNeirong.Text = System.Web.HttpUtility.HtmlDecode(dsinfo.Ds.Tables[0].Rows[0]["回复内容"].ToString());
            }
        }

    }
}
