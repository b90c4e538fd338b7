/*
 * Shows the manager log, 20 rows to a page, to a manager whose rank is exactly 超级管理员. Page_Load
 * takes the manager from Session "mg", asks LS_Manager for the requested page of log rows, adds a
 * pager and binds GridView1, and GridView1_RowDataBound gives each data row a hover highlight.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class login_managerlog : System.Web.UI.Page
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_Manager managerBLL = new GARTATRO.BLL.LS_Manager();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。')</script>");
                return;
            }
            // A missing Page query value converts to 0, and that 0 is passed on as the page
            // number.
            int pages = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            dsinfo = managerBLL.selectmanagerlog(pages);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            // With 20 rows or fewer the pager is cleared; with 21 or more its HTML is built from
            // the row total, the page size of 20, the current page and this page's file name.
            if (dsinfo.dsrowscount > 20)
            {
                string url = System.IO.Path.GetFileName(Request.Path);
                GARTATRO.Model.allowpaging allowpagings = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, pages, url, "");
                allowpage.InnerHtml = allowpagings.strHtml;
            }
            else
            { allowpage.InnerHtml = ""; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//鼠标经过时，行背景色变
            {
                // The old colour is kept in the script variable c so that onmouseout can put it
                // back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
