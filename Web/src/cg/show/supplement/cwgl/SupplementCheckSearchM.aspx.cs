/*
 * Shows the records on which the current user holds the '复核人员' role, filtered by year, and opens
 * the chosen one in SupplementCheckViewM. The session and permission checks run on every request,
 * not only the first. The year list is filled once, and the grid is rebound on first load and
 * whenever the year changes.
 */
namespace Web.cg.show.supplement.cwgl
{
    using System;



    using CG.BLL;
    using GARTATRO.Model;

    public partial class SupplementCheckSearchM : System.Web.UI.Page
    {
        private readonly CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();

        private DataSetInfo dsinfo = new DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Response.End stops the request right after the alert script is written, so no later
            // event handler runs for a user without the permission.
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // Only the first request fills the years and binds the grid; ShowYears must run before
            // GvShow because the query reads the selected year.
            if (!Page.IsPostBack)
            {

                CgC.ShowYears(ddlYears);

                GvShow();
            }
        }

        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Filters by the user's id, the role name and the selected year, so an empty year list
            // passes an empty year.
            dsinfo = CgSupplementCheckBLL.SelectListChecker(mg.MgId, "复核人员", ddlYears.SelectedValue);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

        }

        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Here the Iouid is read from column 1, unlike column 0 in SupplementCheckM, because
            // the grid layouts differ.
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same equal-width rule as SupplementCheckM: the widths come from integer division, so
            // for example 6 cells get 16% each.
            int w = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + (w).ToString(mg.Cu()) + "%");
            }
        }
    }
}
