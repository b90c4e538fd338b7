/*
 * Lets a holder of the role "采购" hand the applications listed for them over to another role holder
 * in the same department. Page_Load checks the session and the role, fills ddlSqgl through
 * ShowManager, and only then calls GvShow, which needs the candidates. BtSqglClick reassigns every
 * checked row to the selected person and reloads the list. The header checkbox selects or clears
 * all rows.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.application
{
    public partial class ChangeManager1 : Page
    {
        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        private readonly CGApplication applicationBLL = new CGApplication();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// The same role text is used for the permission check and for looking up candidates.
        /// </summary>
        private readonly string role = "采购";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];
                // A user without this role is alerted and sent to Application.aspx instead of
                // seeing the list.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                ShowManager();
                GvShow();
            }
        }

        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            GridView1.DataSource = applicationBLL.SelectApplicationManager(mg.MgId);
            GridView1.DataBind();
            // The reassignment panel is shown only when there is at least one application and at
            // least one other candidate.
            if (GridView1.Rows.Count > 0 && ddlSqgl.Items.Count > 0)
            {
                pl.Visible = true;
            }
            else
            {
                pl.Visible = false;
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void ShowManager()
        {
            // Candidates are the role holders returned for the user's department. The user's own
            // id is skipped by exact ordinal match, so the list never offers the current user.
            DataTable dtdep = permissioncategoriesBLL.Select(role, mg.MgdDep);
            for (int i = 0; i < dtdep.Rows.Count; i++)
            {
                if (string.Equals(dtdep.Rows[i]["staffid"].ToString(), mg.MgId, StringComparison.Ordinal)) continue;
                ListItem li = new ListItem
                {
                    Text = dtdep.Rows[i]["staff"].ToString(), Value = dtdep.Rows[i]["staffid"].ToString()
                };
                ddlSqgl.Items.Add(li);
            }
        }

        protected void BtSqglClick(object sender, EventArgs e)
        {
            // Cell 1 must hold the application id. The first failed update shows its error and
            // stops: rows updated before it stay changed, and the grid is not reloaded.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                var cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (!cb.Checked) continue;
                trinfo = applicationBLL.UpdateManager(GridView1.Rows[i].Cells[1].Text, ddlSqgl.SelectedValue,
                    ddlSqgl.SelectedItem.Text);
                if (trinfo.StrException == null) continue;
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            GvShow();
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state onto the CheckBox1 of every row.
            var headcb = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            if (headcb.Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    var cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = true;
                }

                return;
            }

            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                var cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                cb.Checked = false;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Gives every cell an equal share of the width using integer division. For example, 3
            // cells get 33% each.
            var n = 100 / e.Row.Cells.Count;
            var i = 0;
            while (i < e.Row.Cells.Count)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + n.ToString(mg.Cu()) + "%");
                i = i + 1;
            }
        }
    }
}
