/*
 * Builds a printable staff listing for admin users after the session and permission checks.
 * Page_Load decodes the filter values from the query string and fetches either a lookup by staff
 * name or a selection by the other filters. It binds every returned row to GridView1 without
 * paging, then titles the sheet from the company name held in session.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LStaffPrint : System.Web.UI.Page
    {
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            string name = Server.UrlDecode(Request.QueryString["staff"]);
            string dep = Server.UrlDecode(Request.QueryString["dep"]);
            string post = Server.UrlDecode(Request.QueryString["post"]);
            string state = Server.UrlDecode(Request.QueryString["state"]);
            string sel = Server.UrlDecode(Request.QueryString["sel"]);
            // A non-blank staff value takes priority: GetStaffA gets it alone, and dep, post,
            // state and sel are ignored.
            if (!string.IsNullOrWhiteSpace(name)) { dsinfo = staffBLL.GetStaffA(name); }
            else { dsinfo = staffBLL.Select(dep, post, state, sel); }
            // On a reported exception the load stops before binding, so the title is not set
            // either.
            if (dsinfo.StrException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Without a non-blank company in session, lbTitle keeps the text it was given in
            // markup.
            if (Session["company"] != null && !string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                lbTitle.Text = Session["company"].ToString() + "人员明细表";
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for each row the grid creates, header included; integer division gives 7
            // columns 14% each, 98% in all.
            e.Row.Style.Add("word-break", "overflow-wrap"); int cellsInts = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++) { e.Row.Cells[i].Attributes.Add("style", "width:" + cellsInts.ToString(mg.Cu()) + "%"); }
        }
    }
}
