/*
 * Renders a printable wage table for filters passed in the query string by the sum page's print
 * button: staff, department, project, date range and page type. It first checks the requested
 * department against the departments the session user may query for wages. It then picks the
 * summary, monthly-average or detail query from PageType, builds the title and binds the result to
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;

using GZ.BLL;
using GZ.Model;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.show
{
    /// <summary>
    /// departmentwageprint 的摘要说明
    /// </summary>
    public partial class departmentwageprint : System.Web.UI.Page
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();

        protected void Page_Load(object sender, EventArgs e)
        {
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strProjectA = Server.UrlDecode(Request.QueryString["pro"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];
            string strPageType = Request.QueryString["PageType"];
            // 只打印 departmentwagesum 给出的部门
            List<string> departments = new List<string>(new GARTATRO.BLL.LS_Permission().GetDepartment(((GARTATRO.Model.mg)Session["mg"]).mgid, "工资"));
            // When the user's permitted departments number the same as all departments, the user
            // covers every department, so "所有" is also accepted. The sum page's drop-down applies
            // the same rule.
            if (departments.Count != 0 && new GARTATRO.BLL.LS_Departmentandpost().selectdepartment().ds.Tables[0].Rows.Count == departments.Count) departments.Add("所有");
            // Response.End stops the response here, so an unpermitted department never reaches the
            // query below.
            if (!departments.Contains(strDepartment))
            {
                Response.Write("<script>alert('您没有查询的权限。')</script>");
                Response.End();
            }
            // Only "sum" and "ave" are recognised; a missing or other PageType, including the null
            // the sum page sends when neither wage type is selected, falls to the detail query.
            switch (strPageType)
            {
                case "sum":
                    dsinfo = wageBLL.selectWage_sum(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + HttpUtility.HtmlEncode(strProjectA) + "汇总表";
                    break;
                case "ave":
                    dsinfo = wageBLL.selectWage_ave(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strDateStar) + "至" + HttpUtility.HtmlEncode(strDateEnd) + HttpUtility.HtmlEncode(strProjectA) + "月平均数统计表";
                    break;
                default:
                    dsinfo = wageBLL.selectWage(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    // The detail title omits the date range, unlike the two titles above.
                    lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(strProjectA) + "明细表";
                    break;
            }
            // On a query error the alert is registered and the grid is left unbound, so the page
            // shows only the title.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
    }
}
