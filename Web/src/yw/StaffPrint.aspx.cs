/*
 * Renders a printable staff list for the dep and key that StaffManage passes in the query string.
 * The grid is bound only when the session's permission list contains "所有" or that department;
 * otherwise the page stays empty.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.Security;

namespace Web.yw
{
    public partial class StaffPrint : System.Web.UI.Page
    {
        private readonly Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSStaff staffBLL = new LSStaff();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The query runs before the permission check, and a failed query alerts and stops.
            dsinfo = staffBLL.GetStaff(Server.UrlDecode(Request.QueryString["dep"]), Server.UrlDecode(Request.QueryString["key"]));
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Requires Session["mg"] to be set, since no null check guards the cast.
            string[] departmentPower = new LSPermission().GetDepartment(((Mg)Session["mg"]).MgId, string.Empty);
            if (Array.IndexOf(departmentPower, "所有") < 0 && Array.IndexOf(departmentPower, Server.UrlDecode(Request.QueryString["dep"])) < 0)
            {
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (Session["company"] != null && !string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                lbTitle.Text = Session["company"].ToString()+ "员工明细表";
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // No column is hidden here, so 8 columns get 12% each; mg is a fresh instance, not the
            // session value.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
    }
}
