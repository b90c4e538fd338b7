/*
 * Lets the signed-in user post a message and see their own earlier messages in a paged grid. Each
 * step needs a user object kept in Session["mg"]; without it, the request is redirected to the
 * home page. The first request binds the list. Posting a message encodes the text, inserts it with
 * the user's id, name and department, and then rebinds the list through viewList.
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
    public partial class guestbook : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Login_Guestbook GuestbookBLL = new GARTATRO.BLL.LS_Login_Guestbook();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        /// <summary>
        /// Page size for both the query and the pager: with 25 stored messages a pager is built,
        /// while with 10 or fewer the pager cell is cleared.
        /// </summary>
        int Record_Per_Page = 10;
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the request, so the cast below only
                    // runs when a session user exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                viewList();
            }
        }
        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Mouseover saves the current background in the page variable c and mouseout
                // restores it, so the highlight relies on the two events arriving in pairs.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[3].Attributes.Add("style", "text-align:left");
                e.Row.Cells[4].Attributes.Add("style", "text-align:left"); 
            }
        }

        protected void btAddGuestbook_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The message is trimmed and stored HTML-encoded.
            string neirong = HttpUtility.HtmlEncode(TextBox1.Text.Trim());
            trinfo = this.GuestbookBLL.insguestbook(mg.mgid,mg.mgname,mg.mgdep,neirong);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else if (trinfo.rowsnum > 0)
            {
                
                // The box is cleared only when a row was inserted. The list is rebound in every
                // case except when an error alert was raised.
                TextBox1.Text = "";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('留言成功。')</script>");
            }
            viewList();
  
        }
        void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The page number comes from the Page query value; when that value is absent,
            // Convert.ToInt32 yields 0.
            int page = Convert.ToInt32(Request.QueryString["Page"], mg.cu());

            //读取数据
            dsinfo = GuestbookBLL.selectguestbook(Record_Per_Page, page, mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            //对数据进行分页
            if (dsinfo.dsrowscount > Record_Per_Page)
            {
                string this_url = System.IO.Path.GetFileName(Request.Path);
                GARTATRO.Model.allowpaging smallpage = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, page, this_url, "");

                allowpage.InnerHtml = smallpage.strHtml;

            }
            else
                allowpage.InnerHtml = "";
            //加载数据
            GridView1.DataSource = dsinfo.ds;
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
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request validation errors, raised by markup-like input, are handled. A message
            // with a back link is written and the error cleared so the normal error page is not
            // shown; other errors pass through.
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }


        }
       

        protected void GridView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        { 
            // RowCreated runs for the header as well as data rows, so the first column is hidden
            // in both.
            e.Row.Cells[0].Visible = false;
        }
    }
}
