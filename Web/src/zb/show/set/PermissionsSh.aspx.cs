/*
 * Lets a user with the "资金指标" permission view and edit staff role assignments per agency. The top
 * area filters every assignment by role, agency and staff into GridView1 through ShowAll. The
 * dialog area looks up one staff id, lists that person's assignments in gv through ShowGv, and
 * adds or deletes them. Each business-layer call returns a result object whose non-null
 * StrException is shown as a browser alert and stops the handler. The shared fields dsinfo and
 * trinfo hold only the latest call's result.
 */
using System;
using System.Web;
using System.Web.UI;
namespace Web.zb.show.set
{
    public partial class PermissionsSh : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();
        readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Each call replaces this object, so its StrException describes only the most recent
        /// insert or delete.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced by the session user in Page_Load; GvRowCreated uses its Cu() as the number
        /// format provider.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Users without the permission get an alert script and a redirect. Response.End stops
            // the request, so no event handler runs.
            if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") == false)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
            }
            // Lists are bound only on the first request; postbacks keep items and selections from
            // view state. ShowAgency and ShowStaff must run before ShowAll, which reads
            // SelectedItem of DdlAgency and DdlStaff.
            if (!Page.IsPostBack)
            {
                ShowAgency();
                ShowStaff();
                ShowAll();
            }
        }

        private void ShowGv()
        {
            // Lists the looked-up staff id's assignments for the role chosen in DdlRole, passing
            // "所有" as the agency.
            dsinfo = this.ZBAgencyBLL.SelectRole(DdlRole.SelectedItem.Value, "所有", TbStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }

        private void ShowStaff()
        {
            dsinfo = this.ZBAgencyBLL.SelectDisStaff("所有");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Insert(0, "所有") gives the first item "所有" as both text and value, so that literal
            // reaches SelectRole as the staff filter.
            DdlStaff.DataSource = dsinfo.Ds.Tables[0];
            DdlStaff.DataTextField = "staffname";
            DdlStaff.DataValueField = "staffid";
            DdlStaff.DataBind();
            DdlStaff.Items.Insert(0, "所有");
        }

        protected void GvRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The record key comes from the first cell, which GvRowCreated hides from view.
            trinfo = this.ZBAgencyBLL.DelAgencyChecker(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Only gv is rebound here; GridView1 is refreshed when the dialog closes in BtCClick.
            ShowGv();
        }

        protected void GvRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for header and data rows. The hidden key cell still counts in the width split:
            // with 5 cells each gets 100/5 = 20%, and with 3 cells integer division gives 33%.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
            // Data-row text is filled by binding after this event; GvRowDataBound repeats the same
            // replacement once the values are present.
            if (e.Row.Cells[4].Text == "查询")
            {
                e.Row.Cells[3].Text = "所有";
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // A "查询" role is stored as a single record with agency "所有". Every other role gets one
            // insert per checked agency. The loop stops at the first failure, and inserts already
            // made stay in place. With nothing checked, nothing is inserted.
            if (string.Equals(DdlRole.SelectedItem.Value, "查询", StringComparison.Ordinal))
            {
                // LbStaff holds the name that BtSearchClick found for the id in TbStaff.
                trinfo = this.ZBAgencyBLL.InsAgencyChecker(TbStaff.Text.Trim(), LbStaff.Text.Trim(), "所有", DdlRole.SelectedItem.Value);
            }
            else
            {
                for (int i = 0; i < CblAgency.Items.Count; i++)
                {
                    if (CblAgency.Items[i].Selected)
                    {
                        trinfo = this.ZBAgencyBLL.InsAgencyChecker(TbStaff.Text.Trim(), LbStaff.Text.Trim(), CblAgency.Items[i].Value, DdlRole.SelectedItem.Value);
                        if (trinfo.StrException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            ShowGv();
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            ShowStaff();
            ShowAll();
            // The Literal emits client script that closes the dialog after the staff list and
            // overview grid are refreshed.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            // Opens the dialog on the client, then hides the staff panel and empties gv so a
            // previous person's rows are not shown.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            PlStaff.Visible = false;
            gv.DataSource = null;
            gv.DataBind();
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // An empty or whitespace-only id does nothing.
            if (!string.IsNullOrWhiteSpace(TbStaff.Text))
            {
                LbStaff.Text = staffBLL.GetStaffName(TbStaff.Text.Trim());
                // An empty name is treated as "staff not found".
                if (LbStaff.Text == string.Empty)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员查询失败')</script>");
                    return;
                }
                PlStaff.Visible = true;
                // Rebinding clears the agency checkboxes and resets DdlAgency to its leading "所有"
                // item.
                ShowAgency();
                ShowGv();
            }
        }

        private void ShowAgency()
        {
            dsinfo = this.ZBAgencyBLL.SelectAgency();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // One table feeds both the checkbox list used for inserts and the filter dropdown,
            // each with name as text and code as value.
            CblAgency.DataSource = dsinfo.Ds.Tables[0];
            CblAgency.DataTextField = "name";
            CblAgency.DataValueField = "code";
            CblAgency.DataBind();
            DdlAgency.DataSource = dsinfo.Ds.Tables[0];
            DdlAgency.DataTextField = "name";
            DdlAgency.DataValueField = "code";
            DdlAgency.DataBind();
            DdlAgency.Items.Insert(0, "所有");
        }

        protected void DdlStaffSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAll();
        }

        protected void DdlRoleSelectedIndexChanged(object sender, EventArgs e)
        {
            // The "查询" role takes no agency choice, matching BtAddClick, which stores "所有" for it.
            if (string.Equals(DdlRole.SelectedItem.Value, "查询", StringComparison.Ordinal))
            {
                DivAgency.Visible = false;
            }
            else
            {
                DivAgency.Visible = true;
            }
            ShowGv();
        }

        private void ShowAll()
        {
            // Filters by role, agency and staff. All three dropdowns must have items, or
            // SelectedItem is null.
            dsinfo = this.ZBAgencyBLL.SelectRole(DdlRoleSearch.SelectedItem.Value, DdlAgency.SelectedItem.Value, DdlStaff.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void CbAllCheckedChanged(object sender, EventArgs e)
        {
            if (CbAll.Checked)
            {
                for (int i = 0; i < CblAgency.Items.Count; i++)
                {
                    CblAgency.Items[i].Selected = true;
                }
            }
            else
            {
                CblAgency.ClearSelection();
            }
        }

        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The row's original color is kept in the page-global script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // When the row's role cell reads "查询", its agency cell shows "所有".
                if (string.Equals(e.Row.Cells[4].Text, "查询", StringComparison.Ordinal))
                {
                    e.Row.Cells[3].Text = "所有";
                }
            }
        }

        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // GridView1 uses a different column layout from gv: the role is in cell 5 and the
                // agency in cell 2.
                if (string.Equals(e.Row.Cells[5].Text, "查询", StringComparison.Ordinal))
                {
                    e.Row.Cells[2].Text = "所有";
                }
            }
        }
    }
}
