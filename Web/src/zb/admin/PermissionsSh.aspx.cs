/*
 * Assigns staff to agencies under a role and lists those assignments in two grids. `GridView1`,
 * filled by `ShowAll`, shows assignments filtered by `DdlRoleSearch` and `DdlStaff`. A popup flow
 * handles editing. `LinkListAddClick` opens the search panel, `BtSearchClick` resolves the staff
 * name, loads the agency checklist and shows that person's rows in `gv`. `BtAddClick` inserts one
 * record per checked agency, and `BtCClick` refreshes the overview and closes the popup. `dsinfo`
 * and `trinfo` hold the latest BLL result, and a non-null `StrException` aborts with an alert.
 */
using System;

namespace Web.zb.admin
{
    public partial class PermissionsSh : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "资金指标", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                ShowStaff();
                // `ShowAll` must run after `ShowStaff` because it reads the selected item of
                // `DdlStaff`.
                ShowAll();
            }
        }

        private void ShowGv(string StaffId)
        {
            // Uses the popup's `DdlRole`, whereas `ShowAll` filters by `DdlRoleSearch`.
            dsinfo = ZBAgencyBLL.SelectRole(DdlRole.SelectedItem.Value, "所有", StaffId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }
        private void ShowStaff()
        {
            dsinfo = ZBAgencyBLL.SelectDisStaff("所有");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlStaff.DataSource = dsinfo.Ds.Tables[0];
            DdlStaff.DataTextField = "staffname";
            DdlStaff.DataValueField = "staffid";
            DdlStaff.DataBind();
            // Appended after data binding, so the catch-all entry is the last item; its text
            // doubles as its value and is passed to `SelectRole` as the staff id.
            DdlStaff.Items.Add("所有");
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Deletes by the hidden first-cell key, then reloads `gv` for the staff code still in
            // `TbStaff`.
            trinfo = ZBAgencyBLL.DelAgencyChecker(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowGv(TbStaff.Text.Trim());
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellsUnit = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsUnit.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // One insert per checked agency. A failure stops the loop without undoing earlier
            // inserts or refreshing `gv`. For example, with A, B and C checked and B failing, A
            // stays inserted and C is never tried.
            for (int i = 0; i < CblAgency.Items.Count; i++)
            {
                if (CblAgency.Items[i].Selected)
                {
                    // The name comes from `LbStaff`, which `BtSearchClick` filled from the code in
                    // `TbStaff`.
                    trinfo = ZBAgencyBLL.InsAgencyChecker(TbStaff.Text.Trim(), LbStaff.Text.Trim(), CblAgency.Items[i].Value, DdlRole.SelectedItem.Value);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ShowGv(TbStaff.Text.Trim());
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAll();
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Rebinds the staff filter and the overview so new assignments appear, then emits a
            // client script calling `btnclose`.
            ShowStaff();
            ShowAll();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            // Switches the popup back to the search step and empties `gv`, so rows from the
            // previously searched staff are not shown.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            PlStaffSerch.Visible = true;
            PlStaff.Visible = false;
            gv.DataSource = null;
            gv.DataBind();
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Whitespace-only input does nothing, leaving the panels as they are.
            if (!string.IsNullOrWhiteSpace(TbStaff.Text))
            {
                LbStaff.Text = staffBLL.GetStaffName(TbStaff.Text.Trim());
                // An empty name means the lookup failed, so the panels stay on the search step.
                if (LbStaff.Text == string.Empty)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员查询失败')</script>");
                    return;
                }
                PlStaffSerch.Visible = false;
                PlStaff.Visible = true;
                // The panels have already switched by this point, so a failure here leaves the
                // staff panel with an unfilled checklist.
                dsinfo = ZBAgencyBLL.SelectAgency();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                CblAgency.DataSource = dsinfo.Ds.Tables[0];
                CblAgency.DataTextField = "name";
                CblAgency.DataValueField = "code";
                CblAgency.DataBind();
                ShowGv(TbStaff.Text.Trim());
            }
        }

        protected void DdlStaffSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAll();
        }
        private void ShowAll()
        {
            // Filters by the role chosen in `DdlRoleSearch` and the staff chosen in `DdlStaff`,
            // which may be the appended catch-all item.
            dsinfo = ZBAgencyBLL.SelectRole(DdlRoleSearch.SelectedItem.Value, "所有", DdlStaff.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
    }
}
