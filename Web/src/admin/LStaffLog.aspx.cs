/*
 * Shows a paged staff log in a grid for admin users. Page_Load takes the session object from
 * Session["mg"] and runs the permission check with the section label and that object's login and
 * rank. It then reads the page number, fetches that page through SelectStaffLog and binds the rows
 * to GridView1. The two row handlers style each row as the grid builds it.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LStaffLog : System.Web.UI.Page
    {
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // A missing Page parameter gives 0 from Convert.ToInt32, and text that is not a number
            // throws.
            int pg = Convert.ToInt32(Request.QueryString["Page"],mg.Cu());
            dsinfo = staffBLL.SelectStaffLog(pg);
            // A non-null StrException ends the load here, so the pager and grid are never filled.
            if (dsinfo.StrException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            // Pager links appear only past 20 rows: 45 rows builds links with page size 20 for the
            // current file name, while 20 rows clears the pager.
            if (dsinfo.DsRowsCount > 20)
            {
                string url = System.IO.Path.GetFileName(Request.Path);
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, 20, pg, url, ""); 
            }
            else { allowpage.InnerHtml = ""; }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only data rows get the hover effect, which keeps the prior background in the
                // script variable c and restores it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included; integer division gives 6 cells 16% each, 96% in
            // all.
            e.Row.Style.Add("word-break", "overflow-wrap"); int cellsInts = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++) { e.Row.Cells[i].Attributes.Add("style", "width:" + cellsInts.ToString(mg.Cu()) + "%"); }
        }
    }
}
