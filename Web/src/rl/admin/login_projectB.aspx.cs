/*
 * Maintains the field list that selectFieldList returns, which the other-info query page uses for
 * its column and condition pickers. It is open only to users whose rank passes the same check as
 * the query pages. The first load calls UpdateProjectB_Field and then gvlist; adding, editing in
 * place and bulk deleting each call the business layer and rebind through gvlist, so the grid
 * always shows the stored list after a successful change.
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
using RL.BLL;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace Web.rl.admin
{
    public partial class login_projectB : System.Web.UI.Page
    {
        RL_ProjectB projectB_BLL = new RL_ProjectB();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // On a postback the script is written and Response.End stops; on the first load it is
            // registered, and return skips the field work.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                // Runs before the first binding on each fresh load; if it reports an error the
                // grid is left unbound.
                trinfo = projectB_BLL.UpdateProjectB_Field();
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                gvlist();
            }
        }
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            // The trimmed name is sent; on error the text box keeps it so the user can correct it.
            trinfo = projectB_BLL.insField(tbAddField.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            tbAddField.Text = "";
            gvlist();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void gvlist()
        {
            // Reloads the field list and rebinds the grid; every change handler ends here.
            dsinfo = projectB_BLL.selectFieldList();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row checkbox to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = false;
                }
            }
        }
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // The field id is read from the Label8 control in the row.
                    string cid = ((Label)(GridView1.Rows[i].FindControl("Label8"))).Text;
                    // Deletes ticked fields in order; the first failure alerts and returns,
                    // leaving earlier deletions done and the grid unrefreshed.
                    trinfo = projectB_BLL.delField(cid);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            gvlist();
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting the edit index and rebinding makes that row render its edit template.
            GridView1.EditIndex = e.NewEditIndex;
            gvlist();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // EditIndex -1 leaves edit mode for all rows.
            GridView1.EditIndex = -1;
            gvlist();
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The new name comes from TextBox8 in the edited row; the field is identified by the
            // text of cell 1.
            string text = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("TextBox8")).Text;

            trinfo = projectB_BLL.updateField(GridView1.Rows[e.RowIndex].Cells[1].Text, text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Edit mode is left only after a successful update; on failure the row stays editable.
            GridView1.EditIndex = -1;
            gvlist();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 1 in header and data rows alike.
            e.Row.Cells[1].Visible = false;
        }
    }
}
