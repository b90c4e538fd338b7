/*
 * Prints a detail table whose rows come from Session["selectsbData"], placed there by another
 * page, after the usual session and rank checks. The PageType query value only picks the title,
 * prefixed by the company name from Session["company"]. The rows are removed from the session
 * right after binding, so a refresh shows no data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GZ.BLL;

namespace Web.sb.admin
{
    public partial class login_sbprint : System.Web.UI.Page
    {
        private mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            string pagetype = Request.QueryString["PageType"];
            GZ_Wage GZ_WageBLL = new GZ_Wage();
            // Matching is exact and case-sensitive, so a missing PageType or any other value falls
            // through to the generic title.
            switch (pagetype)
            {
                case "lend":
                    lbTitle.Text = Session["company"].ToString() + "设备借用明细表";
                    break;
                case "return":
                    lbTitle.Text = Session["company"].ToString() + "设备归还明细表";
                    break;
                case "get":
                    lbTitle.Text = Session["company"].ToString() + "设备领用明细表";
                    break;
                case "loss":
                    lbTitle.Text = Session["company"].ToString() + "设备报损明细表";
                    break;
                case "storage":
                    lbTitle.Text = Session["company"].ToString() + "库存设备明细表";
                    break;
                case "Protest":
                    lbTitle.Text = Session["company"].ToString() + "库存中待检测设备明细表";
                    break;
                case "TestList":
                    lbTitle.Text = Session["company"].ToString() + "设备检测记录明细表";
                    break;
                case "Testing":
                    lbTitle.Text = Session["company"].ToString() + "送检中设备明细表";
                    break;
                case "warehousing":
                    lbTitle.Text = Session["company"].ToString() + "设备入库明细表";
                    break;
                case "lenddatechange":
                    lbTitle.Text = Session["company"].ToString() + "设备借用延期明细表";
                    break;
                case "keeping":
                    lbTitle.Text = Session["company"].ToString() + "设备保管明细表";
                    break;
                default:
                    lbTitle.Text = Session["company"].ToString() + "明细表";
                    break;
            }
            GridView1.DataSource = Session["selectsbData"];
            GridView1.DataBind();
            // Removing the entry makes the data one-shot: the page that stores it must set it
            // again before each print.
            Session.Remove("selectsbData");
        }
    }
}
