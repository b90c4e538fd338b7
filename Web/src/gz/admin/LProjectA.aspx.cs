/*
 * Maintains the module list through GZProject. Each module has a name, a "是"/"否" flag and a
 * comma-joined list of manager names chosen from the "工资管理员" rank. One form serves three modes,
 * switched by the lbProject caption and by which of the add, edit and delete buttons is visible.
 * Selecting a grid row loads it for editing, and the grid's delete command only loads the name
 * into a locked box; the buttons do the writes. lbOldproject keeps the name as loaded so a rename
 * can find the original row. Each successful write ends in ViewProject, which rebinds the grid and
 * empties the form.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LProjectA : Page
    {
        private readonly GZProject ProjectBLL = new GZProject();

        private DataSetInfo dsinfo = new DataSetInfo();

        private TransitInfo trinfo = new TransitInfo();

        private readonly LSManager ManagerBLL = new LSManager();

        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the request, so no session means the cast below never
                // runs.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(mg.MgRank, "超级管理员"))
            {
                Response.Write("<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                Response.End();
                return;
            }

            if (Page.IsPostBack) return;

            // ViewProject runs before the manager list is bound, so on the first load its deselect
            // loop has no items to touch.
            ViewProject();
            cblManagers.DataSource = ManagerBLL.SelectRankM("工资管理员");
            cblManagers.DataBind();
            // lbWu shows "无" when no manager of that rank exists.
            if (cblManagers.Items.Count > 0)
            {
                lbWu.Text = "";
            }
            else
            {
                lbWu.Text = "无";
            }


        }

        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            var project = tbProject.Text.Trim();
            // The flag is stored as text: "是" when the box is checked, otherwise "否".
            string view0 = "否";
            if (cbView0.Checked)
            {
                view0 = "是";
            }

            var managers = new StringBuilder();
            for (int i = 0; i < cblManagers.Items.Count; i++)
            {
                if (cblManagers.Items[i].Selected)
                {
                    // Builds "A,B," from the checked item texts. TrimEnd drops the last comma,
                    // giving "A,B", or an empty string when nothing is checked.
                    managers.Append(cblManagers.Items[i].Text.Trim() + ",");
                }
            }

            trinfo = ProjectBLL.AddProject(project, view0, managers.ToString().TrimEnd(','));

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Both checks below register under the same type and key. ClientScript keeps only the
            // first registration of a key, so if a duplicate also reports zero rows, only the
            // duplicate alert appears.
            if (trinfo.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('模块重复，请修改。')</script>");
            }

            if (trinfo.SuccessRows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('添加模块失败。')</script>");
            }

            // The reload runs after either alert too, so the typed name is cleared.
            ViewProject();
        }

        protected void BtDelProjectClick(object sender, EventArgs e)
        {
            var project = tbProject.Text.Trim();
            // Nothing happens when the box is empty, for example when no row was loaded for
            // deletion.
            if (!string.IsNullOrWhiteSpace(project))
            {
                // Deletes by the name in the box, which GridView1RowDeleting copied from the
                // chosen row.
                var trinfo2 = ProjectBLL.DelProject(project);
                if (trinfo2.StrException != null)
                {
                    // On error the form goes back to add mode without reloading the grid, so the
                    // name stays in the box.
                    lbProject.Text = "添加模块：";
                    btAddProject.Visible = true;
                    btEditProject.Visible = false;
                    btDelProject.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo2.StrException + "')</script>");
                    return;
                }

                if (trinfo2.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除失败。')</script>");
                }

                // Unlocks the box that GridView1RowDeleting made read-only and grey.
                tbProject.ReadOnly = false;
                tbProject.Style.Add("background-color", "#FFFFFF");
                lbProject.Text = "添加模块：";
                btAddProject.Visible = true;
                btEditProject.Visible = false;
                btDelProject.Visible = false;
                ViewProject();
            }
        }

        protected void BtEditProjectClick(object sender, EventArgs e)
        {
            var project = tbProject.Text.Trim();
            if (!string.IsNullOrWhiteSpace(project))
            {
                string view0 = "否";
                if (cbView0.Checked)
                {
                    view0 = "是";
                }

                var managers = new StringBuilder();
                for (int i = 0; i < cblManagers.Items.Count; i++)
                {
                    if (cblManagers.Items[i].Selected)
                    {
                        managers.Append(cblManagers.Items[i].Text.Trim() + ",");
                    }
                }

                // The old name from lbOldproject locates the row; the box text is the new name,
                // which may be unchanged.
                trinfo = ProjectBLL.EditProject(lbOldproject.Text, project, view0, managers.ToString().TrimEnd(','));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                }
                else if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
                }

                // Returns to add mode and reloads whatever the outcome, so a failed edit has to be
                // reselected to retry.
                lbProject.Text = "添加模块：";
                btAddProject.Visible = true;
                btEditProject.Visible = false;
                btDelProject.Visible = false;
                ViewProject();
            }
        }

        /// <summary>
        /// Deletes nothing. It switches the form to delete mode and puts the row's name in a
        /// read-only grey box; BtDelProjectClick does the deletion.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            lbProject.Text = "删除模块：";
            btAddProject.Visible = false;
            btEditProject.Visible = false;
            btDelProject.Visible = true;

            tbProject.Text = GridView1.Rows[e.RowIndex].Cells[0].Text.ToString();
            tbProject.ReadOnly = true;
            tbProject.Style.Add("background-color", "#C0C0C0");
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover, saves the row's current background in the browser variable c; on
                // leave, restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void ViewProject()
        {
            // On error the grid and the form keep their previous contents.
            dsinfo = ProjectBLL.SelectTree();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            // Unchecks every manager so the next add starts clean. lbOldproject is cleared because
            // it only has meaning while editing.
            for (int j = 0; j < cblManagers.Items.Count; j++)
            {
                cblManagers.Items[j].Selected = false;
            }
            lbOldproject.Text = "";
            tbProject.Text = "";
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            tbProject.ReadOnly = false;
            tbProject.Style.Add("background-color", "#ffffff");
            lbProject.Text = "修改模块名称";
            btAddProject.Visible = false;
            btDelProject.Visible = false;
            btEditProject.Visible = true;
            // Cells are read by position: 0 is the name (also kept in lbOldproject), 1 is the
            // flag, 2 is the comma-joined managers.
            tbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString();
            lbOldproject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString();
            if (GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() == "是")
            {
                cbView0.Checked = true;
            }
            else
            {
                cbView0.Checked = false;
            }

            // Clears earlier checks, then checks each listed name found by exact text. "A,B"
            // checks A and B, while a name not in the list, or one with stray spaces, is skipped.
            cblManagers.ClearSelection();
            var managers = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString().Split(',');
            if (managers.Length != 0)
            {
                for (var j = 0; j < managers.Length; j++)
                {
                    if (cblManagers.Items.FindByText(managers[j]) != null)
                    {
                        cblManagers.Items.FindByText(managers[j]).Selected = true;
                    }
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var cellcount = e.Row.Cells.Count;
            // Integer percentage: three cells get 33% each.
            var lengthOfTd = 100 / cellcount;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + lengthOfTd.ToString(mg.Cu()) + "%");
            }
        }
    }
}
