/*
 * Lets an operator look up a staff member by number, choose an industry, a project and a
 * permission, and store that grant, while a grid lists every stored grant and lets rows be
 * deleted. On first load the two dropdowns and the grid are filled from the data layer, and
 * postbacks keep them through view state. A lookup writes the number and name into labels, and
 * saving reads the number from those labels rather than the text box, so a successful lookup must
 * come before a save. Saving and deleting both require the session object's rank to equal one
 * fixed string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.gz.admin
{
    public partial class login_permission : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Every query method reuses this field, so each call overwrites the previous result; read
        /// what you need before the next query.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private GZ.BLL.GZ_Permission PermissionBLL = new GZ.BLL.GZ_Permission();
        
        private GZ.BLL.GZ_Project gzProjectBLL = new GZ.BLL.GZ_Project();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the user's dropdown selections across
            // postbacks; rebinding here would reset them before the click handlers read them.
            if (!Page.IsPostBack)
            {
                viewIndustry();
                viewPermission();
            }
        }
        private void viewIndustry()
        {
            // No DataValueField is set, so each item's value equals its industry text, and that
            // text is what the save handler passes on.
            dsinfo = departBLL.selectIndustry();
            ddlViewIndustry.Items.Clear();
            ddlViewIndustry.DataSource = dsinfo.ds.Tables[0];
            ddlViewIndustry.DataTextField = "industry";
            ddlViewIndustry.DataBind();
            // The project list is bound the same way, so the selected project's name, not an ID,
            // reaches the insert call.
            dsinfo = gzProjectBLL.selecttree();
            ddlProjectA.Items.Clear();
            ddlProjectA.DataSource = dsinfo.ds.Tables[0];
            ddlProjectA.DataTextField = "project";
            ddlProjectA.DataBind();
        }
        private void viewPermission()
        {
            // The parameterless query returns all stored grants; the grid binds to the first table
            // of the returned DataSet.
            dsinfo = PermissionBLL.selectpermission();
            gvIndustry.DataSource = dsinfo.ds;
            gvIndustry.DataBind();
        }
        /// <summary>
        /// Returns the name column of the first matching row, or "" when the query reports an
        /// exception or finds no row, so callers cannot tell a failed query from an unknown number.
        /// </summary>
        private string staffname(string strStaffnumber)
        {
            string t;
            t = "";
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffnumber);
            if (dsinfo.strException != null)
                return t;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                t = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            return t;

        }
        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            // The not-found alert fires for an empty number and for an unknown number that returns
            // an empty name; in the latter case the previous person's labels are cleared.
            if (tbStaffnumber.Text.Trim() != "")
            {
                string strStaffname;
                strStaffname = staffname(tbStaffnumber.Text.Trim());
                if (strStaffname != "")
                {
                    ddlPermission.Enabled = true;
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                    lbStaffnamenote.Text = "姓名：";
                    lbStaffname.Text = strStaffname;
                    Page.SetFocus(btPermission);

                    // Checks whether this person already has a stored grant; if so the dropdown
                    // shows the stored value and is locked, otherwise it stays enabled as set
                    // above.
                    dsinfo = PermissionBLL.selectpermission(lbStaffnumber.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    }
                    else if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        ddlPermission.Text = dsinfo.ds.Tables[0].Rows[0]["权限"].ToString();
                        ddlPermission.Enabled = false;
                    }
                }
                else
                {
                    lbStaffnumber.Text = "";
                    lbStaffnumbernote.Text = "";
                    lbStaffname.Text = "";
                    lbStaffnamenote.Text = "";
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>");
                }
            }
            else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>");
        }

        protected void btPermission_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Any other rank gets an alert and nothing is written.
            if (mg.mgrank != "超级管理员")
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            // The label is filled only by a successful lookup and cleared after every attempted
            // insert, so each new save needs a fresh lookup.
            if (lbStaffnumber.Text.Trim() != "")
            {
                // The result reports a duplicate through rowscount and a completed insert through
                // rowsnum; the duplicate case is checked first.
                trinfo = PermissionBLL.inspermission(lbStaffnumber.Text.Trim(), lbStaffname.Text.Trim(), ddlViewIndustry.Text.Trim(), ddlProjectA.Text.Trim(), ddlPermission.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                }
                else
                {

                    if (trinfo.rowscount > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('不能重复添加。')</script>");
                        tbStaffnumber.Text = "";
                    }
                    else
                    {
                        // The grid is refreshed only when the insert affected at least one row,
                        // but the labels are cleared either way.
                        if (trinfo.rowsnum > 0)
                        {
                            viewPermission();
                            Page.SetFocus(btPermission);
                        }
                        lbStaffname.Text = "";
                        lbStaffnamenote.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffnumbernote.Text = "";
                    }
                }
            }
            else
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请输入有效的人员编号查询。')</script>");
        }

        protected void gvIndustry_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous background colour is kept in a page-level script variable on
                // mouseover and restored from it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void gvIndustry_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 holds the record ID that the delete handler reads; it is hidden in every
            // row, the header included.
            e.Row.Cells[0].Visible = false;
        }

        protected void gvIndustry_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank != "超级管理员")
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            // The ID comes from the hidden first cell of the clicked row and is passed on as text.
            string ID = this.gvIndustry.Rows[e.RowIndex].Cells[0].Text;
            trinfo = PermissionBLL.delPermission(ID);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // The success alert appears only when a row was actually removed; the grid is rebound
            // in either case so it shows the current data.
            if (trinfo.rowsnum > 0)
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            viewPermission();

        }
    }
}
