/*
 * Lists the signed-in user's maintenance records in a grid and lets them edit one record.
 * Page_Load sends users without a session back to the start page, stops users who fail the staff
 * check, and binds the grid only on the first request. Selecting a row loads that record into the
 * edit fields and runs the client function doSubmit2. The update button checks the date, saves
 * through MaintenanceBLL.Up, rebinds the grid and runs btnclose. The label lbappiouid holds the
 * selected record key between these postbacks.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.cg.show.maintenance
{
    public partial class MaintenanceList : System.Web.UI.Page
    {
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();

        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGMaintenance MaintenanceBLL = new CG.BLL.CGMaintenance();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so the cast below runs only when a
            // session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Users who fail this check get an alert script and a client redirect, and
            // Response.End stops the rest of the page.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                GvShow();
            }
        }
        /// <summary>
        /// GVShow
        /// </summary>
        void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            GridView1.DataSource = MaintenanceBLL.SelectM(mg.MgId);
            GridView1.DataBind();
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The record key is read from the first grid cell and stored in a label, so the update
            // button still has it on a later postback.
            this.lbappiouid.Text = this.GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            DataTable dt = MaintenanceBLL.Select(this.lbappiouid.Text);
            // An empty result leaves the edit fields unchanged and the client script does not run.
            if (dt.Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                tbupmaintenanceenddate.Text = dt.Rows[0]["maintenanceenddate"].ToString();
                tbupmaintenancecom.Text = dt.Rows[0]["maintenancecom"].ToString();
                tbupmaintenancecontacts.Text = dt.Rows[0]["maintenancecontacts"].ToString();
                tbupmaintenancetel.Text = dt.Rows[0]["maintenancetel"].ToString();
            }
        }

        protected void BtUpClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbupmaintenanceenddate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写维保截止日期。')</script>");
                return;
            }
            DateTime mend;
            try
            {
                // The date is parsed with the format provider from mg.Cu(), and any parse failure
                // is shown as an alert.
                mend = Convert.ToDateTime(tbupmaintenanceenddate.Text.Trim(),mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('维保截止日期格式不规范。')</script>");
                return;
            }
            trinfo = MaintenanceBLL.Up(lbappiouid.Text,tbupmaintenancecom.Text.Trim(), mend, tbupmaintenancecontacts.Text.Trim(), tbupmaintenancetel.Text.Trim(), ddlState.Text);
            // A non-null StrException means the update failed, so the grid is not rebound and the
            // edit area stays open.
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GvShow();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives every cell the same width, for example 3 cells get 33% each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        
    }
}
