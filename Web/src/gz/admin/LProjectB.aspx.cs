/*
 * Configures the fields of each module and, per department, which fields are shown and in what
 * order, through GZProjectB. Page_Load runs two update calls, then fills the module list: every
 * module for the top rank, or only those whose managers list names the logged-in user. It selects
 * the first module and first department. GvList loads the module's fields into GridView1, which
 * supports inline edit and bulk delete, and mirrors their names into cblField. GvList2 then loads
 * the department's list into GridView2 and checks the matching names in cblField. Handlers that
 * change data end by calling one of these two loaders.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GZ.BLL;
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LProjectB : Page
    {
        private readonly LSPublic LsPublicBLL = new LSPublic();

        private readonly LsClass LsC = new LsClass();

        private readonly GZProjectB projectB_BLL = new GZProjectB();

        private readonly GZProject projectBLL = new GZProject();

        private DataSetInfo dsinfo = new DataSetInfo();

        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Names rejected by BtAddProjectClick, matched exactly against the trimmed text.
        /// </summary>
        private readonly string[] Arr = { "人员编号", "姓名", "所属机构", "日期" };

        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // PermissionsAdmin decides access from the fixed "工资" key plus the session login and
            // rank.
            LsC.PermissionsAdmin(Page, "工资", mg.MgLogin, mg.MgRank);

            if (Page.IsPostBack) return;

            // These two update calls run on every first load, before the module list is read.
            projectB_BLL.UpdateProjectBDepartment();

            projectB_BLL.UpdateProjectBProjectA();

            dsinfo = projectBLL.SelectTree();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            //项目
            if (string.Equals(mg.MgRank, "超级管理员"))
            {
                rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                rblProjectA.DataTextField = "project";
                rblProjectA.DataBind();

                if (rblProjectA.Items.Count > 0)
                {
                    rblProjectA.Items[0].Selected = true;

                    //部门
                    rblDepartment.DataSource = LsPublicBLL.GetIsNullField("gz_project_b");
                    // Department choices come from GetIsNullField for "gz_project_b". With none,
                    // no department is selected and GvList never runs, so both grids stay empty.
                    rblDepartment.DataBind();
                    if (rblDepartment.Items.Count > 0)
                    {
                        rblDepartment.Items[0].Selected = true;

                        GvList();
                    }
                }
                else
                {
                    // With no modules at all, the top rank is sent to the module page.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='LProjectA.aspx'</script>");
                    return;
                }
            }
            else
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Exact match of the login against the comma-split names: "li,wang" matches
                    // "wang", but "li, wang" does not, because the space stays.
                    if (dsinfo.Ds.Tables[0].Rows[i]["managers"].ToString().Split(',').Contains(mg.MgLogin))
                    {
                        rblProjectA.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["project"].ToString());
                    }
                }
                if (rblProjectA.Items.Count > 0)
                {
                    rblProjectA.Items[0].Selected = true;

                    //部门
                    rblDepartment.DataSource = LsPublicBLL.GetIsNullField("gz_project_b");
                    rblDepartment.DataBind();
                    if (rblDepartment.Items.Count > 0)
                    {
                        rblDepartment.Items[0].Selected = true;

                        GvList();
                    }
                }
                else
                {
                    // A user below the top rank who manages no module is sent back to the main
                    // frame.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    return;
                }
            }
        }

        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            GvList();
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            // Rebinds first so the row renders with its edit template; DropDownList1 and Label10
            // exist in cell 4 only after this.
            GvList();
            var ddl = (DropDownList)GridView1.Rows[e.NewEditIndex].Cells[4].FindControl("DropDownList1");
            var lb10 = (Label)GridView1.Rows[e.NewEditIndex].Cells[4].FindControl("Label10");

            for (int i = 0; i < ddl.Items.Count; i++)
            {
                // Preselects the option whose text equals the label's current value; with no
                // match, nothing is selected.
                if (ddl.Items[i].Text == lb10.Text)
                {
                    ddl.Items[i].Selected = true;
                }
            }
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            GvList();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The edited name comes from TextBox8 in cell 3 and the dropdown value from cell 4;
            // the cell 1 text identifies the row.
            var newFieldName = ((TextBox)GridView1.Rows[e.RowIndex].Cells[3].FindControl("TextBox8")).Text;
            var tongji = ((DropDownList)GridView1.Rows[e.RowIndex].Cells[4].FindControl("DropDownList1")).Text;

            trinfo = projectB_BLL.Up(GridView1.Rows[e.RowIndex].Cells[1].Text, newFieldName, tongji);
            // On error the row stays in edit mode, so the entry is not lost.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            GridView1.EditIndex = -1;
            GvList();
        }

        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            if (Arr.Contains(tbAddField.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('这个字段不需要添加。')</script>");
                return;
            }

            // The insert's result is not checked; only the follow-up Up() call can report an
            // error.
            projectB_BLL.Ins(rblProjectA.Text.Trim(), tbAddField.Text.Trim());

            trinfo = projectB_BLL.Up();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
            tbAddField.Text = "";
            GvList();
        }

        protected void BtSetFieldListClick(object sender, EventArgs e)
        {
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {
                    // Order is position-based: a checked item gets its 1-based index and an
                    // unchecked one gets "0". With three fields and the first and third checked,
                    // the values sent are 1, 0 and 3.
                    projectB_BLL.UpAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), (i + 1).ToString(mg.Cu()));
                }
                else
                {
                    projectB_BLL.UpAndDepartment(rblProjectA.Text.Trim(), cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "0");
                }
            }

            GvList2();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void GvList()
        {
            // Fields of the selected module. On error nothing below runs, so cblField and
            // GridView2 keep their old contents.
            dsinfo = projectB_BLL.SelectFieldListView(rblProjectA.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The bulk-delete button is shown only when there are rows to select.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }

            //工资列表
            cblField.Items.Clear();
            // Rebuilds cblField from column 2 of each field row, in grid order; that order sets
            // the numbers BtSetFieldListClick sends.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                cblField.Items.Add(dsinfo.Ds.Tables[0].Rows[i][2].ToString());
            }

            // Must follow the rebuild, because GvList2 checks items in the list just filled.
            GvList2();

        }

        private void GvList2()
        {
            // Skipped when no department is chosen, leaving GridView2 as it was.
            if (rblDepartment.Items.Count > 0 && !string.IsNullOrWhiteSpace(rblDepartment.Text))
            {
                dsinfo.Ds = null;
                dsinfo = projectB_BLL.SelectFieldListView(rblProjectA.Text.Trim(), rblDepartment.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();

                // Resets all checks and the select-all box, then checks each name in the
                // department list's "字段名称" column. Names absent from cblField are ignored.
                cblField.ClearSelection();
                cbChoose.Checked = false;
                if (GridView2.Rows.Count > 0)
                {
                    btMove.Visible = true;

                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        if (cblField.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString()) != null)
                        {
                            cblField.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString()).Selected = true;
                        }
                    }
                }
                else
                {
                    btMove.Visible = false;
                }
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    ((CheckBox)GridView1.Rows[j].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Deletes checked rows one by one by the cell 1 key. An error stops the loop, and rows
            // already deleted stay deleted.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = projectB_BLL.Del(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }

                }
            }

            // Runs after the deletions, for the selected module only, then both lists are
            // reloaded.
            trinfo = projectB_BLL.UpdateProjectBField(rblProjectA.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            GvList();
        }

        protected void RblDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            GvList2();
        }

        protected void BtMoveClick(object sender, EventArgs e)
        {
            // Each GridView2 row is saved as it is read, so a bad entry in a later row stops the
            // loop after earlier rows are already updated.
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                int fieldid;
                int fieldidDepart;
                try
                {
                    fieldid = Convert.ToInt32(GridView2.Rows[i].Cells[0].Text.Trim(), mg.Cu());
                    // The order number is read from the control at index 1 of cell 3's Controls,
                    // cast to TextBox.
                    fieldidDepart = Convert.ToInt32(((TextBox)GridView2.Rows[i].Cells[3].Controls[1]).Text.Trim(), mg.Cu());
                }
                catch
                {
                    // Any conversion error, such as letters or an empty box, shows this alert.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在字段顺序列填入数字。')</script>");
                    return;
                }

                trinfo = projectB_BLL.UpId(fieldid, fieldidDepart, rblDepartment.SelectedValue);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            GvList2();
        }

        protected void BtUpFieldClick(object sender, EventArgs e)
        {
            // Up() with no arguments runs first; an error stops before any module is touched.
            trinfo = projectB_BLL.Up();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Two passes over every listed module. All UpdateProjectBFieldAdd calls, whose results
            // are ignored, finish before any UpdateProjectBField call, and the first error in the
            // second pass ends it.
            for (int i = 0; i < rblProjectA.Items.Count; i++)
            {
                projectB_BLL.UpdateProjectBFieldAdd(rblProjectA.Items[i].Text.Trim());
            }
            for (int i = 0; i < rblProjectA.Items.Count; i++)
            {
                trinfo = projectB_BLL.UpdateProjectBField(rblProjectA.Items[i].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('检查修改字段设置成功。')</script>");
        }

        protected void CbChooseCheckedChanged(object sender, EventArgs e)
        {
            // Select-all box for cblField; unchecking it clears every item.
            if (cbChoose.Checked)
            {
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    cblField.Items[i].Selected = true;
                }
            }
            else
            {
                cblField.ClearSelection();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var cellcount = e.Row.Cells.Count;
            // Integer percentage: five cells give 20% each.
            var lengthOfTd = 100 / cellcount;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + lengthOfTd.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var cellcount = e.Row.Cells.Count;
            // Same width rule as GridView1, applied to GridView2 rows.
            var lengthOfTd = 100 / cellcount;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + lengthOfTd.ToString(mg.Cu()) + "%");
            }
        }
    }
}
