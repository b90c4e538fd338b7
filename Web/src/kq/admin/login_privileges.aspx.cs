/*
 * Lets a user whose rank contains "超级管理员" (super administrator) or "考勤管理员" (attendance
 * administrator) set per-post department privileges. Each request checks the session user and
 * binds the current privilege table, but only when that table has more than two columns; otherwise
 * it alerts that privileges are not set up yet. The post and department checklists are filled on
 * the first request only. Submit writes a yes-or-empty value for every selected post and
 * department pair and reloads the page. The rank is checked again on submit, because postback
 * events run after an early return from Page_Load.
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
using KQ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kq.admin
{
    public partial class login_privileges : System.Web.UI.Page
    {
        KQ_Privileges privilegesBLL = new KQ_Privileges();
        mg mg = new mg();
        datasetinfo dsinfo = new datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the response here, so the cast below is reached only with
                // a session user.
                Response.Redirect("../../admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Substring tests: a rank that includes either phrase anywhere passes.
            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("考勤管理员") == false)
            {
                // The alert is followed by moving the parent window to the main admin page, which
                // assumes this page runs inside a frame.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                return;
            }
            dsinfo = privilegesBLL.postPrivileges();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Two or fewer columns in the first table is treated as privileges not yet set up, and
            // the else branch sends the user to the main page.
            if (dsinfo.ds.Tables[0].Columns.Count > 2)
            {
                // Bound on every request, including postbacks, so the grid shows stored values
                // after the redirect that follows a submit.
                GridView1.DataSource = dsinfo.ds.Tables[0];
                GridView1.DataBind();
                if (this.Page.IsPostBack == false)
                {
                    datasetinfo dspost = privilegesBLL.selectPost();
                    if (dspost.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dspost.strException + "')</script>");
                        return;
                    }
                    DataSet dpst = dspost.ds; dspost = null;
                    cbPost.DataSource = dpst.Tables[0];
                    // With no value field set, each post item's value equals its displayed name.
                    cbPost.DataTextField = "name";
                    cbPost.DataBind();
                    //权限类型
                    datasetinfo dsrank = privilegesBLL.selectDepartment();
                    if (dsrank.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsrank.strException + "')</script>");
                        return;
                    }
                    DataSet drk = dsrank.ds;dsrank = null;cblColumns.DataSource = drk.Tables[0];
                    // The department names shown here are sent back as the department key when
                    // saving.
                    cblColumns.DataTextField = "部门";
                    cblColumns.DataBind();
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚未设置管理权限，请到管理中心设置。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
            }
        }

        /// <summary>
        /// Uses as and null checks, so a missing session user or missing rank gives false instead
        /// of an exception.
        /// </summary>
        private bool hasManageRank()
        {
            mg current = Session["mg"] as mg;
            return current != null && current.mgrank != null && (current.mgrank.Contains("超级管理员") || current.mgrank.Contains("考勤管理员"));
        }

        /// <summary>
        /// For every checked post, each department is written: "是" (yes) when checked and an empty
        /// string when not. For example, 1 post and 6 departments make 6 calls, so unchecked
        /// departments are cleared as well.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (hasManageRank() == false)
            {
                return;
            }
            string strDepartment = "";
            string strPrivileges = "";
            for (int i = 0; i < cbPost.Items.Count; i++)
            {
                if (cbPost.Items[i].Selected)
                {
                    for (int j = 0; j < cblColumns.Items.Count; j++)
                    {
                        strDepartment = cblColumns.Items[j].Text.Trim();
                        if (cblColumns.Items[j].Selected)
                        {
                            strPrivileges = "是";
                        }
                        else
                        {
                            strPrivileges = "";
                        }
                        // ListItem.ToString returns the item text, so the post is passed by its
                        // name.
                        transitinfo updata = privilegesBLL.updataPrivileges(cbPost.Items[i].ToString().Trim(), strDepartment, strPrivileges);
                        if (updata.strException != null)
                        {
                            // Stops at the first failed update. Updates already made remain as the
                            // business layer left them.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + updata.strException + "')</script>");
                            return;
                        }
                    }
                }
            }
            // Reloading as a new request resets both checklists and rebinds the grid from stored
            // data.
            Response.Redirect("login_privileges.aspx");
        }

        /// <summary>
        /// Checking selects every department box, and unchecking clears them all.
        /// </summary>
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
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row type, including rows rebuilt on postback, so the first column
            // never shows.
            e.Row.Cells[0].Visible = false;
        }
    }
}
