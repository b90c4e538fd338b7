/*
 * Shows bid records in a grid, filtered by year, responsible staff and department. The first
 * request fills the year list and selects the current year, then checks the session and
 * permissions. It then fills departments from the staff's permission rows and calls `ViewManager`,
 * which fills the staff list and ends by running `gvshow`. Changing the department repeats
 * `ViewManager`, and the query button reruns `gvshow` with the current selections. `gvshow` passes
 * the three selected values to `selectBidM` and binds the result to `GridView1`.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls; 
using System.Data.OleDb;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show
{
    /// <summary>
    /// 查询统计
    /// </summary>
    public partial class bidserch : System.Web.UI.Page
    {
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        private CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();


        /// <summary>
        /// Reused by every query; once the department list is rebound it holds department rows,
        /// which is why the loop breaks at that point.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            // The year list is filled before the session check, so a request without a session
            // still queries the years before it is redirected.
            if (!this.Page.IsPostBack)
            {
                showyears();
                // Matches the item text, which is the current year followed by "年".
                ListItem iLis = ddlYears.Items.FindByText(DateTime.Now.Year.ToString() + "年");
                if (iLis != null)
                {
                    ddlYears.SelectedIndex = ddlYears.Items.IndexOf(iLis);
                }
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //判断权限
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!this.Page.IsPostBack)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // With permission rows ["A","所有"], A is added first, then the list is
                        // cleared and rebound with every department plus "所有". With ["A","B"],
                        // only A and B appear.
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
                        {
                            DdlDepartment.Items.Clear();
                            dsinfo = departBLL.selectdepartment();
                            DdlDepartment.DataSource = dsinfo.ds;
                            DdlDepartment.DataTextField = "department";
                            DdlDepartment.DataBind();
                            DdlDepartment.Items.Add("所有");
                            break;
                        }
                        else
                        {
                            DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }
                    ViewManager();
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// 显示年份
        /// </summary>
        private void showyears()
        {
            // Each item shows the year followed by "年" and keeps the bare year as its value, which
            // `gvshow` passes on.
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem listitem = new ListItem();
                    listitem.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                    listitem.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                    ddlYears.Items.Add(listitem);
                }
            }
            // Falls back to the current year when the query fails or returns no rows.
            if (ddlYears.Items.Count == 0)
            {
                ListItem listitem = new ListItem();
                listitem.Text = DateTime.Now.Year.ToString() + "年";
                listitem.Value = DateTime.Now.Year.ToString();
                ddlYears.Items.Add(listitem);
            }
        }
        /// <summary>
        /// 显示
        /// </summary>
        private void gvshow()
        {
            // Passes the bare year, the staff id or "所有", and the department text, since
            // department values equal their text.
            dsinfo = bidlistBLL.selectBidM(ddlYears.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The hover script saves the row's background colour in the page-level variable
                // `c` and restores it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                HyperLink hlTitle = (HyperLink)e.Row.FindControl("hlTitle");
                // Builds the link from the text of the second cell, so the column order in the
                // markup decides what is sent as `iouid`.
                hlTitle.NavigateUrl = "bidview.aspx?iouid=" + e.Row.Cells[1].Text;
            }
        }

        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewManager();
        }
        /// <summary>
        /// 显示责任人
        /// </summary>
        private void ViewManager()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // If this query returns rows, the staff list is filled from "采购" permission holders in
            // the department; if it returns none, the list holds only the current user.
            dsinfo = permissioncategoriesBLL.selectPermissionAllStaff(mg.mgid, DdlDepartment.Text);
            if (dsinfo.strException == null)
            {
                // The list is cleared only when the query succeeds; on failure the old staff items
                // remain.
                ddlManager.Items.Clear();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            ListItem listitem1 = new ListItem();
                            listitem1.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                            listitem1.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                            ddlManager.Items.Add(listitem1);
                        }
                        // Inserted at index 0 so that "所有" is the default selection after a
                        // refill.
                        ddlManager.Items.Insert(0, "所有");
                    }
                }
                else
                {
                    // The item text is the id followed by the name, and the value is the id alone,
                    // matching the format of the other branch.
                    ListItem listitem1 = new ListItem();
                    listitem1.Text = mg.mgid + " " + mg.mgname;
                    listitem1.Value = mg.mgid;
                    ddlManager.Items.Add(listitem1);
                }
            }
            // Refreshes the grid even when the staff query failed, using whatever selections
            // remain.
            gvshow();
        }
    }
}
