/*
 * Lets the signed-in user post guestbook messages and see or delete their own. ViewList is the
 * only refresh path: it reads the page number from the query string, loads one page of this user's
 * entries with SelectGuestbook and binds GridView1. ViewList runs on first load, after posting and
 * after deleting. The row handlers hide column 0, which carries the record id used for deletion,
 * and they offer deletion only for entries that have no reply.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.yw
{
    public partial class GuestBook : System.Web.UI.Page
    {
        private readonly LSGuestbook GuestbookBLL = new LSGuestbook();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// ViewList asks for 20 entries per page and shows the pager only when the total goes above
        /// that.
        /// </summary>
        private readonly int Record_Per_Page = 20;
        private Mg mg = new Mg();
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
                ViewList();
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[3].Attributes.Add("style", "text-align:left");
                e.Row.Cells[4].Attributes.Add("style", "text-align:left");
                // The delete link shows only while the reply column is empty; GridView renders an
                // empty cell as "&nbsp;", so that is treated as empty too.
                LinkButton linkbutton1 = (LinkButton)e.Row.Cells[7].FindControl("LinkButton1");
                if (linkbutton1 != null)
                {
                    string str1 = e.Row.Cells[6].Text;
                    if (str1.Equals("&nbsp;"))
                    {
                        str1 = string.Empty;
                    }
                    if (string.IsNullOrEmpty(str1))
                    {
                        linkbutton1.Visible = true;
                    }
                    else
                    {
                        linkbutton1.Visible = false;
                    }
                }
            }
        }
        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Input is trimmed and HTML-encoded before it is stored, so any markup the user types
            // is kept as literal text.
            string neirong = System.Web.HttpUtility.HtmlEncode(TextBox1.Text.Trim());
            trinfo = GuestbookBLL.Ins(mg.MgId, mg.MgName, mg.MgdDep, neirong);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // If no rows are affected and no exception occurs, nothing happens: the text stays
                // in the box and no close script is sent.
                if (trinfo.SuccessRows > 0)
                {
                    TextBox1.Text = "";
                    ViewList();
                    // The inline script in Literal1 calls the client function btnclose() when the
                    // refreshed page renders.
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                }
            }
        }
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // A missing Page parameter gives 0, because Convert.ToInt32 returns 0 for a null
            // string; a non-numeric value throws FormatException instead.
            int cur_page = System.Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            dsinfo = GuestbookBLL.SelectGuestbook(Record_Per_Page, cur_page, mg.MgId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // Example: with 45 entries at 20 per page, the pager HTML from Allowpage goes into
                // allowpage; with 20 or fewer entries the cell is cleared.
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

        //检查字符串
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // Only request-validation failures, raised when posted text looks like markup, are
            // answered here with a message and a back link. ClearError stops the default error
            // page, and other errors keep their normal handling.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Columns share the width equally by integer division, so 8 cells give 12% each; the
            // hidden column 0 still counts in the divisor.
            int aver = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + aver.ToString(mg.Cu()) + "%");
            }
        }
        //选项卡
        protected void LbAddClick(object sender, EventArgs e)
        {
            // This only emits the client call doSubmit2(), the same call GuestBookManage emits
            // when it opens a record for reply; no server state changes.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The hidden cell 0 supplies the id passed to DelGuestBook. The list is rebuilt
            // whatever the result, and the returned TransitInfo is not checked.
            trinfo = GuestbookBLL.DelGuestBook(GridView1.Rows[e.RowIndex].Cells[0].Text.Trim());
            ViewList();
        }
    }
}
