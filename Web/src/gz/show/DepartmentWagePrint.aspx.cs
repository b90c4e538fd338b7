/*
 * Renders a printable wage table for the staff, dep, pro, Dt1 and Dt2 query keys, in one of three
 * layouts picked by PageType. Page_Load first rebuilds the session user's permitted department
 * list, adding 所有 by the same rule as the list page, and ends the response when dep is not in it.
 * It then binds the matching SelectWage, SelectWageSum or SelectWageAve result and sets the title.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    public partial class DepartmentWagePrint : System.Web.UI.Page
    {
        /// <summary>
        /// Never loaded from session here; it is only passed as the format provider in RowCreated.
        /// </summary>
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();

        protected void Page_Load(object sender, EventArgs e)
        {
            string staff = Server.UrlDecode(Request.QueryString["staff"]);
            string dep = Server.UrlDecode(Request.QueryString["dep"]);
            string pro = Server.UrlDecode(Request.QueryString["pro"]);
            // Convert.ToInt32 returns 0 for a missing key and throws on non-numeric text.
            int dt1 = Convert.ToInt32(Request.QueryString["Dt1"]);
            int dt2 = Convert.ToInt32(Request.QueryString["Dt2"]);
            // 只打印 DepartmentWageSum 给出的部门
            List<string> departments = new List<string>(new GARTATRO.BLL.LSPermission().GetDepartment(((GARTATRO.Model.Mg)Session["mg"]).MgId, "工资"));
            if (departments.Count != 0 && new GARTATRO.BLL.LSPublic().Rows("ls_department") == departments.Count) departments.Add("所有");
            // Response.End stops the page, so no data is bound for a department outside the list.
            if (!departments.Contains(dep))
            {
                Response.Write("<script>alert('您没有查询的权限。')</script>");
                Response.End();
            }
            // 打印表头      
            switch (Request.QueryString["PageType"])
            {
                case "sum":
                    GridView1.DataSource = wageBLL.SelectWageSum(pro, staff, dep, dt1, dt2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + dt1.ToString() + "至" + dt2.ToString() + Server.HtmlEncode(pro) + "汇总表";
                    break;
                case "ave":
                    lbTitle.Text = Session["company"].ToString() + dt1.ToString() + "至" + dt2.ToString() + Server.HtmlEncode(pro) + "月平均数统计表";
                    GridView1.DataSource = wageBLL.SelectWageAve(pro, staff, dep, dt1, dt2);
                    GridView1.DataBind();
                    break;
                // Any PageType other than sum or ave, including none, prints the detail layout.
                default:
                    // This five-argument SelectWage takes the project first, unlike the
                    // seven-argument call on the list page.
                    GridView1.DataSource = wageBLL.SelectWage(pro, staff, dep, dt1, dt2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(pro) + "明细表";
                    break;
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // 列宽自适应：
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same integer split as the list page, but no column is hidden here; e.g. 4 cells get
            // 25% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");//宽度自适应
            }
        }
    }
}
