/*
 * Page that shows exception records from selectexception in a grid to super-administrators. On the
 * first request it checks the session manager and rank, then binds the first table. RowDataBound
 * adds hover highlighting and left alignment to each data row.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class login_exception : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission permissionBLL = new GARTATRO.BLL.LS_Permission();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_System ls_systemBLL = new GARTATRO.BLL.LS_System();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A user without the rank gets an alert, and the parent window is sent to the main
                // admin page. The return skips viewlist, so no records are bound.
                if (mg.mgrank.Contains("超级管理员") == false)
                {
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                viewlist();
            }
        }
        //绑定gridview时编写滑过事件
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's own background colour is saved in the script variable c on mouseover
                // and restored from it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Only data rows get the left alignment on cell 1; header and footer rows keep
                // their default.
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
            }
        }
        private void viewlist()
        {
            dsinfo = ls_systemBLL.selectexception();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only Tables[0] of the returned dataset is bound; any further tables are ignored.
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }
    }
}
