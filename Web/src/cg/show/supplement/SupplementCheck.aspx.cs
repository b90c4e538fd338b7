/*
 * Lists applications by department and state for a user holding the "财务" permission, and lets that
 * user open one or delete all of its records. The permission rows also supply the department
 * choices. gvshow queries applications by the chosen department and the state radio list, and both
 * the search button and a delete rebind through it. Selecting a row opens
 * SupplementCheckView.aspx; deleting a row removes every stored record for its Iouid in a fixed
 * order.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement
{
    public partial class SupplementCheck : System.Web.UI.Page
    {

        cg_class cgClass = new cg_class();

        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();

        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];


            //修改权限判断
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // The managedepartment column of the permission rows becomes the department list, so
            // the list offers only departments named in the user's own permission rows.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    ddlDepartment.DataSource = dsinfo.ds;
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();

                    gvshow();

                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

        }

        /// <summary>
        /// Rebinds the grid from the current department text and the selected state value. On a
        /// query error the grid is not rebound.
        /// </summary>
        private void gvshow()
        {
            dsinfo = applicationBLL.SelectApplicationDepart(ddlDepartment.Text, rblState.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// The first grid column must hold the Iouid, because its cell text is passed on as the
        /// query value.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }
        /// <summary>
        /// Repeats the 财务 check on the postback itself, treating a query error or an empty result
        /// as no permission.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); return; }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }

            string iouid =GridView1.Rows[e.RowIndex].Cells[0].Text;

            // Deletion handles dependent records first and the application itself last, then
            // removes the Iouid's stored files with delPath. The first failing step shows its
            // error and skips every later step, including the file removal and the grid refresh.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(iouid));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = payBLL.delPayIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = pmcheckBLL.delPmcheckIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = contractBLL.delContractIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = bidlistBLL.delBidIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = applicationBLL.delApplistIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = applicationBLL.delapplication(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            cgClass.delPath(iouid);

            gvshow();
        }

        /// <summary>
        /// Runs the query again with the current filter choices.
        /// </summary>
        protected void btCha_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckSearch.aspx");
        }
    }
}
