/*
 * Lists, for the year chosen in the drop-down, the supplementary checks where the logged-in
 * finance user has the "审核人员" role, and opens the selected one in the view page. Login and
 * permission are checked on every request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementCheckSearch : System.Web.UI.Page
    {

        private readonly CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();

        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                this.Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                // Response.End stops the request once the alert script is written, so nothing is
                // bound.
                this.Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                // The year list must be filled before the first bind, because GvShow filters by
                // its selected value.
                CgC.ShowYears(ddlYears);
                GvShow();
            }
        }

        private void GvShow()
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Queries by the user id, the role string and the selected year.
            dsinfo = CgSupplementCheckBLL.SelectListChecker(mg.MgId, "审核人员",ddlYears.SelectedValue);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }


            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            

        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Here the Iouid is read from the second column (index 1).
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division; for example, 6 columns give 16% each.
            int cellWidth = 100 / (e.Row.Cells.Count);//每列宽度是总宽度÷列数  
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
