/*
 * Renders a printable wage report for a logged-in administrator. Page_Load checks the session
 * admin and its rank, and limits wage administrators to projects that list their login among the
 * managers. It then picks a summary, monthly-average or detail query from the PageType query
 * value. The result is bound to GridView1 under a title built from the company name, dates and
 * project. An error reported by any business call is shown as a browser alert and stops the
 * binding.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class login_wageprint : System.Web.UI.Page
    {
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Rank is matched by substring, so a rank string holding either role name passes.
            if ((mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("工资管理员") == false))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            // Staff, department and project values are URL-decoded here, while the dates and page
            // type are used as received.
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strProjectA = Server.UrlDecode(Request.QueryString["pro"]);
            string strDateStar = Request.QueryString["DateStar"];
            string strDateEnd = Request.QueryString["DateEnd"];
            string strtype = Request.QueryString["PageType"];
            dsinfo = new GZ.BLL.GZ_Project().selecttree();
            // A wage administrator needs a row whose project equals the requested one and whose
            // comma-separated managers list holds their login exactly. For example, managers
            // "li,wang" admits "wang" but not "wan". A failed tree query also denies access, and
            // super administrators skip this check.
            if (mg.mgrank.Contains("工资管理员") && (dsinfo.strException != null
                || !dsinfo.ds.Tables[0].Rows.Cast<DataRow>().Any(r => r["project"].ToString() == strProjectA && r["managers"].ToString().Split(',').Contains(mg.mglogin))))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
            // Any PageType other than "sum" or "ave", including a missing one, selects the detail
            // report.
            switch (strtype)
            {
                case "sum":
                    dsinfo = wageBLL.selectWage_sum(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString()+Server.HtmlEncode(strDateStar)+"至"+Server.HtmlEncode(strDateEnd)+ Server.HtmlEncode(strProjectA) + "汇总表";
                    break;
                case "ave":
                    dsinfo = wageBLL.selectWage_ave(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strDateStar) + "至" + Server.HtmlEncode(strDateEnd) +Server.HtmlEncode(strProjectA) + "月平均数统计表";
                    break;
                default:
                    dsinfo = wageBLL.selectWage(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(strProjectA) + "明细表";
                    break;
            }
            if (dsinfo.strException != null)
            {
                // The message is JavaScript-string encoded so quotes in it cannot end the alert
                // literal.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
    }
}
