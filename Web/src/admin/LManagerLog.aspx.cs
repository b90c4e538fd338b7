/*
 * Shows the manager log as a paged grid, only to a logged-in manager whose session rank matches
 * the super-administrator string. Page_Load checks the session, loads the requested page through
 * the manager BLL, builds pager links when needed and binds the grid; the row handlers add hover
 * highlighting and equal column widths.
 */
using LS.Common;
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LManagerLog : Page
    {
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so a missing session never reaches the
            // cast below.
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (mg.MgRank != "超级管理员")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.location.href='/admin/LAccountInfo.aspx'</script>");
                return;
            }
            // A missing Page parameter converts to 0.
            int currentpage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            dsinfo = managerBLL.SelectManagerLog(currentpage);
            // A filled StrException means the query failed; its text is alerted and the grid stays
            // unbound.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Pager links, at 20 rows per page, appear only beyond one page: 45 rows gets links,
            // exactly 20 gets none.
            if (dsinfo.DsRowsCount > 20)
            {
                string PagePath = Path.GetFileName(Request.Path);
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, 20, currentpage, PagePath, "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        #region GridView
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The old background is kept in the script variable c so mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division truncates: 3 cells give 33% each, 99% in total.
            int p = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + p.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
