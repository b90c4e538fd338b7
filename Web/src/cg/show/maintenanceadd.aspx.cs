/*
 * Lets a user with procurement staff permission register maintenance records for applications and
 * edit existing ones. Page_Load checks the session user and the permission; on first load gvshow
 * binds the user's under-maintenance records, showApp fills the application dropdown, and
 * showcontract prefills the add form from that application's contract. Adding inserts a record and
 * rebinds. Selecting a grid row swaps the add panel for the edit panel (plUP), whose update and
 * back buttons rebind through gvshow, and showApp then hides plUP again. Every query overwrites
 * the shared dsinfo or trinfo field, and mg is reloaded from session before use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Web.cg.show
{
    public partial class maintenanceadd : System.Web.UI.Page
    {        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the request, so the cast below only runs when a user is in session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The staff permission query is scoped to the procurement category; a query error
                // and an empty result both lead to the same alert and a move to application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    // Response.End stops the request here, so the row check below is never reached
                    // after a failed query.
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Lists and dropdowns are bound only on the first request; postbacks keep them
                    // from view state so event handlers see the user's selection.
                    if (!Page.IsPostBack)
                    {
                        gvshow();
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Business-layer objects and result holders are created per request; dsinfo is reused by
        /// every query on this page, so each method reads it right after its own call.
        /// </summary>
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// 显示清单列表
        /// </summary>
        private void gvshow()
        {
            // Rechecked because gvshow is also reached from button handlers, not only from
            // Page_Load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Binds the current user's records in the under-maintenance state, then refreshes the
            // application list so the add form matches.
            dsinfo = maintenanceBLL.selectMaintenance(mg.mgid, "维保中");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            showApp();
        }

        /// <summary>
        /// 显示项目信息
        /// </summary>
        private void showApp()
        {
            // Hiding the edit panel here makes every rebind through gvshow return the page to add
            // mode.
            plUP.Visible = false;
            // Only applications flagged for maintenance for this user are offered; with none, the
            // add panel is hidden and showcontract is not called.
            dsinfo = applicationBLL.selectapplication_maintenance(mg.mgid, "是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlApp.DataSource = dsinfo.ds;
            ddlApp.DataTextField = "title";
            ddlApp.DataValueField = "appiouid";
            ddlApp.DataBind();
            if (ddlApp.Items.Count > 0)
            {
                plAdd.Visible = true;
                showcontract();
            }
            else
            {
                plAdd.Visible = false;
            }
        }

        protected void ddlApp_SelectedIndexChanged(object sender, EventArgs e)
        {
            showcontract();
        }

        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// 显示合同信息
        /// </summary>
        private void showcontract()
        {
            // Takes the first contract row of the selected application and copies company, end
            // date, contact and phone into the add form; with no row the boxes keep their previous
            // text.
            if (ddlApp.Items.Count > 0)
            {
                dsinfo = contractBLL.selectContract(ddlApp.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    tbMaintenanceCom.Text = dsinfo.ds.Tables[0].Rows[0]["company"].ToString();
                    // A blank contract end date leaves the end-date box unchanged, so a value
                    // shown for a previously selected application can remain.
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["enddate"].ToString()))
                    {
                        try
                        {
                            // The stored date-time is reduced to year-month-day text, the form
                            // btAdd parses back.
                            tbMaintenanceEnddate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["enddate"].ToString()).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                            tbMaintenanceCom.Text = "";
                        }
                    }
                    tbMaintenanceContacts.Text = dsinfo.ds.Tables[0].Rows[0]["consigner"].ToString();
                    tbMaintenanceTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                }
            }

        }

        CG.BLL.CG_Maintenance maintenanceBLL = new CG.BLL.CG_Maintenance();
        /// <summary>
        /// Validates the add form, inserts the record in the under-maintenance state against the
        /// selected application, then clears the form.
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            if (string.IsNullOrWhiteSpace(tbMaintenanceCom.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入维保公司名称')</script>");
                return;//维保公司必须填写。
            }
            if (string.IsNullOrWhiteSpace(tbMaintenanceEnddate.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('维保结束时间不能为空，长期或不定期填“9999-12-31”')</script>");
                return;//维保到期日期必须填写。
            }
            DateTime enddate = Convert.ToDateTime("9999-12-31");
            try
            {
                // Convert.ToDateTime parses with the server's current culture.
                enddate = Convert.ToDateTime(tbMaintenanceEnddate.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('维保结束时间格式不正确。')</script>");
                return;
            }

            
            // Application id and title come from the dropdown, and the creator is recorded from
            // the session user.
            trinfo = maintenanceBLL.insMaintenance(ddlApp.SelectedValue, ddlApp.SelectedItem.Text,
                tbMaintenanceCom.Text.Trim(), enddate, tbMaintenanceContacts.Text.Trim(), tbMaintenanceTel.Text.Trim(),
                "维保中", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            tbMaintenanceCom.Text = "";
            tbMaintenanceEnddate.Text = "";
            tbMaintenanceContacts.Text = "";
            tbMaintenanceTel.Text = "";
            // gvshow runs showcontract again, so the boxes just cleared are refilled from the
            // selected application's contract.
            gvshow();
        }

        #region 修改
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The first grid cell holds the record key; it is kept in lbappiouid for btUp to use
            // on a later postback.
            lbappiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = maintenanceBLL.selectMaintenance(lbappiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                tbupmaintenanceenddate.Text = "";
                // A year of 1900 marks an empty end date, the value btUp stores when its box is
                // left blank, so such a record shows an empty box.
                if (dsinfo.ds.Tables[0].Rows[0]["maintenanceenddate"].ToString().Substring(0, 4) != "1900")
                {
                    try
                    {
                        tbupmaintenanceenddate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["maintenanceenddate"].ToString()).ToString("yyyy-MM-dd");
                    }
                    catch { }
                }
                
                tbupmaintenancecom.Text = dsinfo.ds.Tables[0].Rows[0]["maintenancecom"].ToString();
                tbupmaintenancecontacts.Text = dsinfo.ds.Tables[0].Rows[0]["maintenancecontacts"].ToString();
                tbupmaintenancetel.Text = dsinfo.ds.Tables[0].Rows[0]["maintenancetel"].ToString();
            }
            // Switches to edit mode; showApp reverses this on the next rebind.
            plAdd.Visible = false;
            plUP.Visible = true;
        }
        #endregion


        protected void btBack_Click(object sender, EventArgs e)
        {
            back();
        }

        /// <summary>
        /// Clears the edit fields and key, then rebinds, which also hides the edit panel.
        /// </summary>
        private void back()
        {

            lbappiouid.Text = "";
            lbTitle.Text = "";
            tbupmaintenanceenddate.Text = "";
            tbupmaintenancecom.Text = "";
            tbupmaintenancecontacts.Text = "";
            tbupmaintenancetel.Text = "";

            gvshow();
        }

        protected void btUp_Click(object sender, EventArgs e)
        {
            // Default for a blank box; the 1900 year is read back as no end date when the record
            // is selected again.
            DateTime enddate = Convert.ToDateTime("1900-01-01");
            if (!string.IsNullOrWhiteSpace(tbupmaintenanceenddate.Text))
            {
                try
                {
                    enddate = Convert.ToDateTime(tbupmaintenanceenddate.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('维保截止日期格式不规范。')</script>");
                    return;
                }
            }
            // Updates the record named by lbappiouid, including the state chosen in ddlState;
            // unlike back, the edit fields are not cleared, though gvshow hides their panel.
            trinfo = maintenanceBLL.updatemaintenance(lbappiouid.Text, tbupmaintenancecom.Text.Trim(),
                                    enddate, tbupmaintenancecontacts.Text.Trim(), tbupmaintenancetel.Text.Trim(), ddlState.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvshow();
        }
    }
}
