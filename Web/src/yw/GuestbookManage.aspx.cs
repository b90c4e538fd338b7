/*
 * Lets staff with department permission read and reply to guestbook messages, one department at a
 * time. Page_Load fills ddlDepartment from LSPermission.GetDepartment and sends users with no
 * department back to Desk.aspx. ViewList then pages the selected department's messages into
 * GridView1. Selecting a row loads the full record into the reply panel and puts its id and author
 * number in labels. Button2Click reads those labels, saves the reply with GuestbookBLL.Up, can
 * text the author, and refreshes the list.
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
using GARTATRO.BLL;
using System.IO;

namespace Web.yw
{
    public partial class GuestBookManage : System.Web.UI.Page
    {
        private readonly LSStaff StaffBLL = new LSStaff();
        private readonly LSGuestbook GuestbookBLL = new LSGuestbook();
        private readonly LSPermission permissionBLL = new LSPermission();
        private readonly LSSms smsBLL = new LSSms();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Ten messages per page; the pager appears only when the department has more than ten.
        /// </summary>
        private readonly int Record_Per_Page = 10;

        private readonly SmsApi sms = new SmsApi();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];                
                //取得部门
                string[] roleMenu = permissionBLL.GetDepartment(mg.MgId, string.Empty);
                // An empty department list means the user may not reply anywhere, so they are sent
                // back to the desk.
                if (roleMenu.Length != 0)
                {
                    ddlDepartment.DataSource = roleMenu;
                    ddlDepartment.DataBind();
                }
                else
                {
                    Response.Redirect("Desk.aspx");
                }

                ViewList();

                // The SMS option is offered only while ls_smslist holds at least one row with
                // status "T".
                if (LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                {
                    cbSms.Visible = true;
                }
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                e.Row.Cells[6].Attributes.Add("style", "text-align:left");
            }
        }

        private void ViewList()
        {
            // A missing Page parameter converts to 0; on postbacks the value still comes from the
            // current URL's query string.
            int cur_page = System.Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            // With no department selected, the grid is not rebound and keeps its previous rows.
            if (!string.IsNullOrWhiteSpace(ddlDepartment.Text))
            {
                dsinfo = GuestbookBLL.SelectGuestbookDepartment(Record_Per_Page, cur_page, ddlDepartment.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    if (dsinfo.DsRowsCount > Record_Per_Page)
                    {
                        string aspxFileName = System.IO.Path.GetFileName(Request.Path);
                        allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Record_Per_Page, cur_page, aspxFileName, "");
                    }
                    else
                    {
                        allowpage.InnerHtml = "";
                    }
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();
                }
            }
        }
        protected void Button2Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The stored reply is HTML-encoded, which is why GridView1SelectedIndexChanging
            // decodes it before putting it back in the edit box.
            string neirong = System.Web.HttpUtility.HtmlEncode(tbEditNeirong.Text);
            // lbEditId holds the record id set by GridView1SelectedIndexChanging; the current
            // user's name and id are recorded as the replier.
            trinfo = GuestbookBLL.Up(lbEditId.Text, neirong, mg.MgName, mg.MgId);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                if (trinfo.SuccessRows > 0)
                {
                    //发短信
                    if (cbSms.Checked)
                    {
                        // lbZhengjian carries the author's staff number from the selected record,
                        // and it is used to look up the phone number.
                        string strTel = StaffBLL.GetTel(lbZhengjian.Text.Trim());
                        string sign = smsBLL.GetSign("T");
                        // The phone number must be exactly 11 digits starting with 1, and a
                        // non-empty sign must exist for "T".
                        if (System.Text.RegularExpressions.Regex.IsMatch(strTel, "^1\\d{10}$") && sign != string.Empty)
                        {
                            string strContent;
                            // The reply is cut so that its length plus the sign's length fits in
                            // 40; the fixed prefix is not counted. Example: a 6-character sign
                            // leaves 34, so a 50-character reply sends its first 34 characters
                            // plus "...", while a 20-character reply goes whole. The unencoded
                            // text from the box is used here.
                            int showlen = 40 - sign.Length;
                            if (tbEditNeirong.Text.Length < showlen)
                            { strContent = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text; }
                            else
                            {
                                strContent = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text.Substring(0, showlen) + "...";
                            }

                            string[] smsContent = new string[1] { strContent };
                            string smsResult = sms.SmsMT(smsContent, strTel);
                            // Any result other than the exact string "发送成功" is shown as the error
                            // text.
                            if (smsResult != "发送成功")
                            {
                                lbSms.Text = "短信发送错误：" + smsResult;
                            }
                        }
                        else
                        {
                            lbSms.Text = "手机号或签名有误，无法发送短信";
                        }
                    }

                    tbEditNeirong.Text = "";
                    ViewList();
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                }
                else
                {
                    // This alert covers the case where Up raised no exception but changed no rows.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未回复成功。')</script>");
                }
            }
        }
        protected void DdlDepartmentTextChanged(object sender, EventArgs e)
        {
            // Changing the department reloads the list with the same Page value from the query
            // string.
            ViewList();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Widths are split equally by integer division, so 9 cells give 11% each, the hidden
            // id column included.
            int aver = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + aver.ToString(mg.Cu()) + "%");
            }
        }
        //检查字符串
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // As on GuestBook, only request-validation errors are answered with a message and
            // cleared; other errors pass through.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        //点击获取详细信息
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The hidden cell 0 of the chosen row gives the record id, and the full record is
            // fetched again from it.
            dsinfo = GuestbookBLL.SelectGuestbook(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString().Trim());
            if (dsinfo.StrException == null)
            {
                // A message that already has a replier can be reopened only by that same user; a
                // message with no replier can be opened by anyone who sees the department.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["回复人编号"].ToString()) && dsinfo.Ds.Tables[0].Rows[0]["回复人编号"].ToString() != mg.MgId)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有回复权限。')</script>");
                }
                else
                {

                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // doSubmit2() is written before the fields are filled, but it runs in the
                        // browser after the page renders with these values.
                        Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                        // The id and the author's number go into labels so that Button2Click can
                        // read them on the next postback.
                        lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                        lbZhengjian.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["留言人"].ToString();
                        lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                        lbLiuyanTime.Text = dsinfo.Ds.Tables[0].Rows[0]["留言时间"].ToString();
                        lbLiuyanNeirong.Text = dsinfo.Ds.Tables[0].Rows[0]["留言内容"].ToString();
                        // The reply was encoded when saved, so it is decoded here to show the
                        // original text for editing.
                        tbEditNeirong.Text = System.Web.HttpUtility.HtmlDecode(dsinfo.Ds.Tables[0].Rows[0]["回复内容"].ToString());
                    }
                }
            }
        }
    }
}
