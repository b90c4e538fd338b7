/*
 * Assigns staff to business categories with a rank and a role, for super-administrators or
 * purchasing administrators. Page_Load checks the session's mg. On the first load it fills
 * ddlCategories with the categories plus a leading "all" item and then lists the matching
 * permissions. Adding a staff member takes two steps: btsearchStaff_Click looks up the number and
 * copies it and the name into labels. btCheckergrade_Click then inserts from those labels with the
 * chosen category, rank and role. Deleting uses the row's hidden first cell as the id. Every
 * handler repeats the rank check, because Page_Load returning early does not stop events. dsinfo
 * is shared and overwritten by both lookups.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.admin
{
    public class login_permissioncategories : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlRole;
        protected DropDownList ddlCategories;
        protected Button btTiaojiaostaff;
        protected GridView GridView1;
        protected TextBox tbStaffnumber;
        protected Button btsearchStaff;
        protected DropDownList ddlRank;
        protected Button btCheckergrade;
        protected Label lbStaffnumbernote;
        protected Label lbStaffnumber;
        protected Label lbStaffnamenote;
        protected Label lbStaffname;

        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        CG_Categories categoriesBLL = new CG_Categories();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        transitinfo trinfo = new transitinfo();

        datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// Replaced by the session's mg in Page_Load before any event handler runs.
        /// </summary>
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("../../admin/default.aspx"); }
            mg = (mg)Session["mg"];
            if (!hasManageRank())
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                return;
            }
            if (!this.Page.IsPostBack)
            {
                ///绑定业务类别名称
                dsinfo = categoriesBLL.selectCategories();
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                // With no categories there is nothing to assign, so the user is sent to the
                // category setup page.
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置业务类别。');window.location.href='login_Categories.aspx'</script>");
                    return;
                }
                ddlCategories.DataSource = dsinfo.ds;
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "categoriesid";
                ddlCategories.DataBind();
                // Inserted at index 0, so "all" is the default selection and the first list is
                // queried with the value "all".
                ListItem list = new ListItem();
                list.Text = "所有"; list.Value = "all";
                ddlCategories.Items.Insert(0, list);
                showcheckergrade();

               
            }
        }

        /// <summary>
        /// Null-safe, so a session mg with no rank fails. It does a substring match on either
        /// administrator rank.
        /// </summary>
        bool hasManageRank()
        {
            return mg != null && mg.mgrank != null && (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("采购管理员"));
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!hasManageRank()) { return; }
            // The id is taken from the first cell, the column that GridView1_RowCreated hides.
            string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = permissioncategoriesBLL.delPermissioncategories(id);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            // The grid is rebound only when a row was actually removed.
            if (trinfo.rowsnum > 0)
            { showcheckergrade(); }
        }
        /// <summary>
        /// 查询此人是否存在存在显示于界面
        /// </summary>
        /// <param name="strStaffnumber"></param>
        /// <returns></returns>
        string staffname(string strStaffnumber)
        {
            // Returns an empty string both on a lookup error and when no staff row matches, and
            // callers treat empty as "not found". Only the first matching row's name is used.
            string staffname = "";
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffnumber);
            if (dsinfo.strException!=null)
            {                
                return staffname;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                staffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
            return staffname;
        }
        /// <summary>
        /// 显示权限员工
        /// </summary>
        void showcheckergrade()
        {
            // The list is filtered by the category's value ("all" or a categoriesid) and by
            // ddlRole.Text, which for a DropDownList is its selected value.
            dsinfo = permissioncategoriesBLL.selectPermission(ddlCategories.SelectedValue, ddlRole.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current colour in a page-global c so mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        /// Reapplies the current category and role filters to the grid.
        /// </summary>
        protected void btTiaojiaostaff_Click(object sender, EventArgs e)
        {
            if (!hasManageRank()) { return; }
            showcheckergrade();
        }

        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            if (!hasManageRank()) { return; }
            // A blank number gets the same "not found" alert as an unknown number, without a
            // lookup.
            if (tbStaffnumber.Text.Trim()!="")
            {
                string staffname_ = staffname(tbStaffnumber.Text.Trim());
                if (staffname_ != "")
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname_;
                    // Focus moves to the add button so the next step is ready.
                    this.Page.SetFocus(btCheckergrade);
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
            }
           
        }

        protected void btCheckergrade_Click(object sender, EventArgs e)
        {
            if (!hasManageRank()) { return; }
            // The insert uses the looked-up labels, not the textbox, so editing the textbox after
            // a lookup does not change who is added. A blank label means no lookup has succeeded
            // yet.
            if (lbStaffnumber.Text.Trim()!="")
            {
                trinfo = permissioncategoriesBLL.insPermissioncategories(lbStaffnumber.Text, lbStaffname.Text, ddlCategories.SelectedValue, ddlRank.Text, ddlRole.Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // On success the grid is refreshed and the inputs are cleared, ready for the next
                // lookup.
                if (trinfo.rowscount > 0)
                {
                    showcheckergrade();
                    reststaff();
                    this.Page.SetFocus(tbStaffnumber);
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
            }
            
        }

        /// <summary>
        /// Clearing the labels means the next add needs a new lookup first.
        /// </summary>
        void reststaff()
        {
            tbStaffnumber.Text="";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text ="";
            lbStaffname.Text ="";
        }

    }
}
