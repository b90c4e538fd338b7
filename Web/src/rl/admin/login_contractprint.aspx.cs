/*
 * Printable contract list that the contract admin page redirects to, behind the same session and
 * role check as that page. When the query string has view=0 it decodes the eight filter parameters
 * and runs selectList_tiaojian, the same query the Excel export uses. The rows are bound to
 * GridView1 under a title built from the company name in session; any other view value leaves the
 * grid unbound.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Web.rl.admin
{
    public partial class login_contractprint : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        RL.BLL.RL_Contract contractBLL = new RL.BLL.RL_Contract();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Only sessions whose mgrank contains one of the two administrator role names
            // continue; others are alerted, sent to the main navigation page, and the response
            // ends.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }

            // These parameter names match the ones the admin page's print handler writes; a query
            // exception alerts and leaves the grid unbound.
            if (Request.QueryString["view"] == "0")
            {
                lbTitle.Text = Session["company"].ToString() + "合同明细表";
                string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                string strContractid = Server.UrlDecode(Request.QueryString["id"]);
                string strContractname = Server.UrlDecode(Request.QueryString["name"]);
                string strStar1 = Server.UrlDecode(Request.QueryString["star1"]);
                string strStar2 = Server.UrlDecode(Request.QueryString["star2"]);
                string strEnd1 = Server.UrlDecode(Request.QueryString["end1"]);
                string strEnd2 = Server.UrlDecode(Request.QueryString["end2"]);
                string strState = Server.UrlDecode(Request.QueryString["state"]);

                dsinfo = contractBLL.selectList_tiaojian(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    this.GridView1.DataSource = dsinfo.ds;
                    this.GridView1.DataBind();
                }
            }
        }
    }
}
