/*
 * Guards a storage-edit search page. Page_Load sends visitors with no manager in the session to
 * the admin login page. For a manager whose rank contains neither "超级管理员" nor "设备管理员", it replaces
 * the response with an alert script that navigates the parent window away. The query, row and
 * submit handlers have empty bodies.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Web.sb.admin
{
    public partial class login_storageedit_seach : System.Web.UI.Page
    {
        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();

        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private lspublic lspub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                // Clear and End make the script the whole response, so no page markup follows it.
                Response.Clear();
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
        }

        protected void tbSub_Click(object sender, EventArgs e)
        {

        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {

        }
    }
}
