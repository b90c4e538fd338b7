/*
 * Lets a super administrator grant staff members a category from ddlCategories and remove such
 * grants from GridView1. A grant takes two postbacks. First, btsearchStaff_Click looks up the
 * typed staff number and stores the number and name in labels, whose text survives postbacks. Then
 * btCheckergrade_Click reads those labels, not the text box, to insert the grant. After a
 * successful insert or delete the grid is rebound and reststaff clears the search, so the next
 * grant needs a new lookup; BLL failures come back in strException and are shown as alerts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class login_permissions_lb : Page
    {
        SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();
        SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response, so the session value is present from here on.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }

            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only a super-administrator rank is accepted here, unlike the department page, which
            // also admits its role's administrator.
            if (!mg.mgrank.Contains("超级管理员"))
            {
                string deniedScript = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                // A postback from a denied user ends the response here so no handler runs; a first
                // request registers the script and skips binding.
                if (Page.IsPostBack)
                {
                    Response.Write(deniedScript);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", deniedScript);
                return;
            }

            if (!Page.IsPostBack)
            {
                showcheckergrade();
                showcategories();
            }
        }
        private void showcategories()
        {
            dsinfo = sbsystemBLL.selectCategories();
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }

            ddlCategories.Items.Clear();

            // With no DataMember set, the list binds the first table of the set; the categories
            // column supplies the item text, which is what btCheckergrade_Click later reads.
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataBind();
        }

        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            // An empty number shows the not-found alert, and a number whose name lookup returns
            // "" clears the previous search result and shows the same alert.
            if (tbStaffnumber.Text.Trim() != "")
            {
                string staffname = staffBLL.getstaffname(tbStaffnumber.Text.Trim());
                if (staffname != "")
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname;
                    Page.SetFocus(btCheckergrade);
                    return;
                }
                lbStaffnumbernote.Text = "";
                lbStaffnumber.Text = "";
                lbStaffnamenote.Text = "";
                lbStaffname.Text = "";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
                return;
            }
        }

        protected void btCheckergrade_Click(object sender, EventArgs e)
        {
            // lbStaffnumber is filled only by a successful search, so an empty label means no
            // staff member has been looked up since the last reset.
            if (!string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                // The category is the dropdown's selected text, while the number and name come
                // from the search labels, so a number typed but not searched is ignored.
                trinfo = PermissionBLL.insCategories(ddlCategories.Text,lbStaffnumber.Text, lbStaffname.Text);
                if (trinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

                // When no row is inserted and no exception is reported, nothing is shown and the
                // search result is kept.
                if (trinfo.rowsnum > 0)
                {
                    lbMessageManager.Text = "权限添加成功。";
                    showcheckergrade();
                    reststaff();
                    Page.SetFocus(tbStaffnumber);                    
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 1 is read as the staff name and cell 0 as the category, so the delete is keyed
            // on category and name rather than staff number; reordering the grid's columns changes
            // what gets deleted.
            string staffname = this.GridView1.Rows[e.RowIndex].Cells[1].Text;
            string categories = this.GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = PermissionBLL.delCategories(categories, staffname);
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            if (trinfo.rowsnum > 0)
            {
                lbMessageManager.Text = "删除权限成功";
                showcheckergrade();
                reststaff();
                Page.SetFocus(tbStaffnumber);
            }
        }

        /// <summary>
        /// Clears the search box and all four result labels, which also makes btCheckergrade_Click
        /// refuse until a new search is made.
        /// </summary>
        private void reststaff()
        {
            tbStaffnumber.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
        }

        private void showcheckergrade()
        {
            dsinfo = PermissionBLL.selectCategories();
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }

            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in the page-wide script variable c so that
                // onmouseout can put it back.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标停留时更改背景色  
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色  
            }
        }        

        protected void gvCategories_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first cell of every row, header included, in whichever grid raises this
            // event; the cell stays in the row and its text can still be read in code.
            e.Row.Cells[0].Visible = false;
        }
        protected void lbtGL_Click(object sender, EventArgs e)
        {
            // Same navigation as the other permission pages, so lbtSH leads to
            // login_permissions_SH.aspx.
            LinkButton lbt = (LinkButton)sender;
            if (lbt != null && lbt.ID.Length > 3)
                Response.Redirect("login_permissions_" + lbt.ID.Substring(3, lbt.ID.Length - 3) + ".aspx");
        }
    }
}
