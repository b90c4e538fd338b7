/*
 * Lists acceptance records for the mgid in Session["mg"] with the status string that contractadd
 * also passes to insContract. Each row leads to pmcheckappedit.aspx with its first cell as
 * checkappid. The permission check and grid binding both happen only on the first load. A failed
 * check registers a script that alerts and moves the browser, while the server still renders the
 * page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show
{
    public class pmcheckapplist : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel plZong;
        protected LinkButton linkpmcheckappadd;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;

        CG_Pmcheck pmcheckBLL = new CG_Pmcheck();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Unlike contractadd, postbacks skip both the session check and the permission check.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    // RegisterStartupScript does not stop server processing. The return skips
                    // gvshow, and the redirect happens only in the browser.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                gvshow();
            }
        }
        private void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = pmcheckBLL.selectpmcheck("编辑", mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // An empty result is still bound, which renders the grid empty, and the alert only
            // tells the user there is nothing to process.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('目前没有待处理的验收')</script>");
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 must hold the record id, and its text is put into the query string as it
            // stands.
            string archeckapp = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            Response.Redirect("pmcheckappedit.aspx?checkappid=" + archeckapp);
        }
        protected void linkpmcheckappadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckappadd.aspx");
        }
    }
}
