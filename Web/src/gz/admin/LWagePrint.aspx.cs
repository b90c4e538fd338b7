/*
 * Renders a printable wage report from query-string filters after a session and permission check.
 * Page_Load sends visitors without an "mg" session to the admin login page. It then admits the
 * request if the chosen department is among the manager's 工资 departments, or else if the manager
 * is a 超级管理员 or is listed as a manager of the requested project. The "Pt" value picks a summary, a
 * monthly-average or a detail query for GridView1, and GridView1RowCreated spreads each row's
 * cells over equal widths.
 */
using System;
using System.Data;
using System.Linq;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LWagePrint : System.Web.UI.Page
    {
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];

            var staff = Server.UrlDecode(Request.QueryString["S"]);
            var department = Server.UrlDecode(Request.QueryString["D"]);
            var project = Server.UrlDecode(Request.QueryString["P"]);
            var printType = Request.QueryString["Pt"];
            // Convert.ToInt32 turns a missing value into 0 and throws FormatException on
            // non-numeric text.
            var time1 = Convert.ToInt32(Request.QueryString["Dt1"]);
            var time2 = Convert.ToInt32(Request.QueryString["Dt2"]);

            // DepartmentWage prints here for the departments it offers; LWage and LWageSum for the 工资 rights and managed projects.
            var departments = new LSPermission().GetDepartment(mg.MgId, "工资").ToList();
            // Holding as many departments as ls_department has rows counts as holding all of them,
            // so the 所有 option also passes.
            if (departments.Count != 0 && new LSPublic().Rows("ls_department") == departments.Count) departments.Add("所有");
            if (!departments.Contains(department))
            {
                new LsClass().PermissionsAdmin(Page, "工资", mg.MgLogin, mg.MgRank);
                var dsinfo = new GZProject().SelectTree();
                // The requested project must appear in a row whose comma-separated managers
                // include this login; a query exception also denies access.
                if (!string.Equals(mg.MgRank, "超级管理员") && (dsinfo.StrException != null
                    || !dsinfo.Ds.Tables[0].Rows.Cast<DataRow>().Any(r => r["project"].ToString() == project && r["managers"].ToString().Split(',').Contains(mg.MgLogin))))
                {
                    // Shows the alert, sends the parent frame to the main page and stops
                    // processing, so no report is bound.
                    Response.Write("<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    Response.End();
                }
            }
            
            GZWage wageBLL = new GZWage();

            switch (printType) {
                case "sum":
                    GridView1.DataSource = wageBLL.SelectWageSum(project, staff, department, time1, time2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + time1.ToString() + "至" + time2.ToString() + Server.HtmlEncode(project) + "汇总表";
                    break;
                case "ave":
                    GridView1.DataSource = wageBLL.SelectWageAve(project, staff, department, time1, time2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + time1.ToString() + "至" + time2.ToString() + Server.HtmlEncode(project) + "月平均数统计表";
                    break;
                // Any "Pt" other than "sum" or "ave", including a missing one, prints the detail
                // table.
                default:
                    GridView1.DataSource = wageBLL.SelectWage(staff, department, time1, time2, project, 0, 0);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(project) + "明细表";
                    break;
            }
        }
        
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, so 7 cells get 14% each, which is 98% in total.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
