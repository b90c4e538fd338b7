/*
 * Lets a super-administrator edit a matrix of which departments each post may access. Page_Load
 * checks the rank of the session's mg on every request and rebinds the privileges table into
 * GridView1. On the first load only, it also fills cbPost with posts and cblColumns with
 * departments. btTijiao_Click writes one update per department for each selected post, then
 * redirects so the page reloads with the saved state. cbChoose checks or clears every department
 * box at once.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using GARTATRO.Model;

namespace Web.admin
{
    public class login_permission : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected GridView GridView1;
        protected CheckBoxList cbPost;
        protected CheckBox cbChoose;
        protected CheckBoxList cblColumns;
        protected Button btTijiao;

        GARTATRO.BLL.LS_Permission permissionBLL = new GARTATRO.BLL.LS_Permission();

        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        /// <summary>
        /// Replaced by the session's mg in Page_Load, which runs before any click handler, so the
        /// handlers test the session user.
        /// </summary>
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("default.aspx"); }
            mg = (mg)Session["mg"];
            // The rank test is a substring match, so any mgrank text that contains the
            // super-administrator rank passes.
            if (!mg.mgrank.Contains("超级管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../navigation/admin/main.aspx'</script>");
                return;
            }
            // Rebound on every request, postbacks included, so the grid always shows the stored
            // matrix.
            dsinfo = permissionBLL.postPrivileges();
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The matrix counts as set up only when the table has more than two columns; otherwise
            // nothing is bound and a notice is shown.
            if (dsinfo.ds.Tables[0].Columns.Count > 2)
            {
                GridView1.DataSource = dsinfo.ds.Tables[0];
                GridView1.DataBind();
                // The lists are bound only on the first load, because rebinding on a postback
                // would wipe the user's ticks before btTijiao_Click reads them.
                if (!this.Page.IsPostBack)
                {
                    datasetinfo dsinfo_post = permissionBLL.selectPost();
                    if (dsinfo_post.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo_post.strException + "')</script>"); return; }
                    DataSet ds = dsinfo_post.ds;
                    dsinfo_post = null;
                    cbPost.DataSource = ds.Tables[0];
                    cbPost.DataTextField = "name";
                    cbPost.DataBind();
                    datasetinfo dsinfo_Darment = permissionBLL.selectDepartment();

                    if (dsinfo_Darment.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo_Darment.strException + "')</script>"); return; }

                    DataSet ds_Darment = dsinfo_Darment.ds;
                    dsinfo_Darment = null;
                    cblColumns.DataSource = ds_Darment.Tables[0];
                    cblColumns.DataTextField = "部门";
                    cblColumns.DataBind();
                }

            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>  alert('尚未设置管理权限。')</script>");
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // Page_Load's early return does not stop the click event from firing, so the rank is
            // checked again here.
            if (mg == null || mg.mgrank == null || !mg.mgrank.Contains("超级管理员")) { return; }
            string post = "";
            string department = "";
            string role = "";
            // Each selected post gets an update for every department: "是" for ticked ones and an
            // empty role for the rest. For example, with post A ticked, department X ticked and Y
            // not, the calls are (A, X, "是") and (A, Y, ""). Posts left unticked are not touched.
            for (int i = 0; i < cbPost.Items.Count; i++)
            {
                if (cbPost.Items[i].Selected)
                {
                    post = cbPost.Items[i].Text.Trim();
                    for (int k = 0; k < cblColumns.Items.Count; k++)
                    {
                        department = cblColumns.Items[k].Text.Trim();
                        if (cblColumns.Items[k].Selected)
                        {
                            role = "是";
                        }
                        else
                        {
                            role = "";
                        }
                        trinfo = permissionBLL.updataPrivileges(post, department, role);
                        // Stops at the first failure, and updates already written stay in place.
                        if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                    }
                }
            }
            // Reloads the page as a fresh request, so the grid shows the new state and the lists
            // are rebound with no ticks.
            Response.Redirect("login_permission.aspx");
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the first column never shows.
            e.Row.Cells[0].Visible = false;//隐藏单元列
        }

        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose.Checked)
            {
                for (int i = 0; i < cblColumns.Items.Count; i++)
                {
                    cblColumns.Items[i].Selected = true;
                }
            }
            else
            {
                cblColumns.ClearSelection();
            }
        }

    }
}
