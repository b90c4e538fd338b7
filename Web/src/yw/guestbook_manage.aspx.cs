/*
 * Lets a logged-in staff member browse the messages for the departments they manage and reply to
 * one of them. On the first request, Page_Load checks the session, fills the department drop-down
 * from the staff member's permissions, lists that department's messages through viewList, and
 * shows the SMS checkbox when SMS is switched on. Selecting a row loads the message into the edit
 * panel, unless someone else has already replied to it. Button2_Click then saves the reply and
 * returns to the list. Each handler reloads mg from the session, because page fields start fresh
 * on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.yw
{
    public partial class guestbook_manage : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Login_Guestbook GuestbookBLL = new GARTATRO.BLL.LS_Login_Guestbook();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_Permission permissionBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Page size for the list and the pager. For example, 25 matching rows build a pager, while
        /// 10 or fewer clear it.
        /// </summary>
        int Record_Per_Page = 10;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    // Redirect(url) ends the response, so nothing below it runs for a user without
                    // a session.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A staff member with no managed departments is sent to the desk page. The
                // departments found fill the drop-down, which scopes the messages shown.
                dsinfo = permissionBLL.selectPermission_staff(mg.mgid, "");
                if (dsinfo.strException != null)
                {
                    Response.Redirect("desk.aspx");
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.ds.Tables[0];
                    ddlDepartment.DataSource = dt;
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                }
                else
                {
                    Response.Redirect("desk.aspx");
                }
                // The list is filled before the SMS check, so a failed SMS query still leaves the
                // messages on screen.
                viewList();
                // The SMS checkbox appears only while the SMS switch row with status "T" exists.
                dsinfo = smsBLL.selectsmsset_status("T");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    // Returning here leaves cbSms hidden, just as when no switch row exists.
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    cbSms.Visible = true;
                }
            }
        }

        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is kept in the page-level script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cells 5 and 6 are addressed by position, so reordering the grid's columns
                // changes which cells are left-aligned.
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                e.Row.Cells[6].Attributes.Add("style", "text-align:left");
            }
        }
        /// <summary>
        /// Reads the page number from the "Page" query string, which the pager links built below
        /// carry.
        /// </summary>
        void viewList()
        {
            // mg here is only set when Page_Load ran this request or an event handler loaded it
            // from the session. Callers must load mg first.
            int page = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            // With no department selected, the list is left as it was, without any query.
            if (!String.IsNullOrWhiteSpace(ddlDepartment.Text))
            {
                //读取数据
                dsinfo = GuestbookBLL.selectguestbook_department(Record_Per_Page, page, ddlDepartment.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                //对数据进行分页
                if (dsinfo.dsrowscount > Record_Per_Page)
                {
                    // Pager links point back to this page's own file name, so each page click
                    // reloads this page with a new "Page" value.
                    string this_url = System.IO.Path.GetFileName(Request.Path);
                    GARTATRO.Model.allowpaging smallpage = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, page, this_url, "");

                    allowpage.InnerHtml = smallpage.strHtml;

                }
                else
                    allowpage.InnerHtml = "";
                //加载数据
                GridView1.DataSource = dsinfo.ds;
                // Visibility follows the bound row count, so a department with no messages hides
                // the list.
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    GuestbookList.Visible = true;
                }
                else
                {
                    GuestbookList.Visible = false;
                }
            }
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // The session check repeats here because a postback can arrive after the session has
            // expired.
            mg = (GARTATRO.Model.mg)Session["mg"];
            // lbEditId holds the id of the message chosen in the selection handler. It survives
            // postbacks through view state.
            int sid = Convert.ToInt32 (lbEditId.Text,mg.cu());
            // The reply is stored HTML-encoded. The selection handler decodes it again when it
            // prefills the edit box.
            string neirong = HttpUtility.HtmlEncode(tbEditNeirong.Text);
            // The current staff id and name are passed in and stored with the reply. That stored
            // id is what later selections compare against to refuse other staff.
            trinfo =this.GuestbookBLL.updateguestbook(sid,neirong,mg.mgname,mg.mgid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Zero rows updated means the message was not replied to, for example because the
            // stored reply owner differs.
            if (trinfo.rowsnum > 0)
            {
                // Leaves any row edit mode and clears the box before the list is rebound and shown
                // again.
                GridView1.EditIndex = -1;
                tbEditNeirong.Text = ""; 
                viewList();
                EditLiuyan.Visible = false;
                GuestbookList.Visible = true;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('回复成功。')</script>");
                return;
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未回复。')</script>");
        }

        /// <summary>
        /// Changing department rebinds from the current query-string page, because viewList reads
        /// the page from the URL, not from the drop-down.
        /// </summary>
        protected void ddlDepartment_TextChanged(object sender, EventArgs e)
        {
            viewList();
        }

        protected void GridView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 0 must stay bound to the message id, because the selection handler reads
            // Cells[0].Text. Only its visibility is turned off.
            e.Row.Cells[0].Visible = false;

        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request-validation failures, such as markup typed into the reply box, are
            // handled here. They become a short message with a back link, and ClearError stops the
            // default error page. Other errors pass through unchanged.
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }


        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The id is read from the hidden first column of the selected row.
            int sid = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString(),mg.cu());
            // Reloads the single message by id so the reply-owner check uses stored data rather
            // than the grid text.
            dsinfo = GuestbookBLL.selectguestbook(sid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            //判断回复人
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString()) && dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString() != mg.mgid)
            {
                // A message that already has a reply from a different staff id is blocked. A
                // message with an empty reply owner, or one replied to by the current user, can be
                // opened.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有回复权限。')</script>");
                return;
            }
            // Switches from the list panel to the edit panel. Button2_Click switches back after a
            // successful save.
            GuestbookList.Visible = false;
            EditLiuyan.Visible = true;
            // The stored id, not the grid cell, is kept in lbEditId for the save handler.
            lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
            lbZhengjian.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
            lbName.Text = dsinfo.ds.Tables[0].Rows[0]["留言人"].ToString();
            lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
            lbLiuyanTime.Text = dsinfo.ds.Tables[0].Rows[0]["留言时间"].ToString();
            lbLiuyanNeirong.Text = dsinfo.ds.Tables[0].Rows[0]["留言内容"].ToString();
            // Prefills any existing reply so it can be edited rather than retyped.
            tbEditNeirong.Text = HttpUtility.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["回复内容"].ToString());
            // Puts the cursor in the reply box when the edit panel opens.
            Page.SetFocus("tbEditNeirong");
        }
    }
}
