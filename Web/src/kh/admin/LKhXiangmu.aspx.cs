/*
 * Maintains the evaluation score items, which departments use them and in what order. Editing is
 * allowed only when every evaluation period is locked; otherwise the first load sends the user
 * back to LKh.aspx. GridView1 and the checkbox list cblField both show all items, while GridView2
 * shows the selected department's items and GvList2 ticks those same items in cblField. Adding,
 * deleting, renaming, assigning and reordering stop at the first reported error, and then rebind
 * through GvList or GvList2 so the lists reflect the stored state.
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
using GARTATRO.Model;


namespace Web.kh.admin
{
    public partial class LKhXiangmu : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly KH.BLL.KHProjectB projectB_BLL = new KH.BLL.KHProjectB();
        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();

        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response, so the cast below only runs with a session object
            // present.
            if (Session["mg"] == null) //判断Session变量是否过期
            { Response.Redirect("/admin/Default.aspx"); }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "考核", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
                if (dsinfo.StrException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('查询数据异常。');window.location.href='LKh.aspx'</script>");
                    return;
                }
                // Any period still 未锁 blocks item editing; the import page scores against these
                // items for unlocked periods, so items change only while all periods are locked.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚有未锁定的考核周期，无法编辑考核项目。');window.location.href='LKh.aspx'</script>");
                    return;
                }
                // Department data is refreshed before rblDepartment is bound, and the first
                // department is preselected so GvList2 has a department to show.
                UpDepartment();

                rblDepartment.DataSource = projectB_BLL.SelectField();
                rblDepartment.DataBind();
                if (rblDepartment.Items.Count > 0)
                { rblDepartment.Items[0].Selected = true; }

                GvList();
            }
        }
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds both grids and the checkbox list.
            GvList();
        }

        //编辑状态
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            //将 GridView控件设置为编辑状态 
            GridView1.EditIndex = e.NewEditIndex;
            //绑定GridView1到数据源 
            GvList();
        }
        /// <summary>
        /// Names used as fixed columns, which cannot become score items; the match is exact and
        /// case-sensitive after trimming.
        /// </summary>
        private readonly string[] Arr = { "数据锁定", "id", "人员编号", "姓名", "所属机构", "考核周期", "评价人", "考核得分", "考核等第" };
        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            if (Arr.Contains(tbAddField.Text.Trim()))
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('这个字段不需要添加。')</script>"); return; }

            // The item is inserted first and UpField runs after; if UpField fails, the insert has
            // already been done.
            trinfo = projectB_BLL.InsField(tbAddField.Text.Trim());
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }

            trinfo = projectB_BLL.UpField();
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }

            lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
            tbAddField.Text = "";
            GvList();
        }
        protected void CbChooseCheckedChanged(object sender, EventArgs e)
        {
            // Select-all toggle for cblField; only the checkboxes change, and nothing is saved
            // until BtSetFieldListClick.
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
        protected void BtSetFieldListClick(object sender, EventArgs e)
        {
            // Writes a flag for every item, not just changed ones: 1 when ticked, 0 when not, for
            // the selected department. An error stops the loop with earlier items already written.
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {
                    trinfo = projectB_BLL.UpdataFieldAndDepartment(cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "1");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    trinfo = projectB_BLL.UpdataFieldAndDepartment(cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "0");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }

            }
            GvList2();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //鼠标经过时,行背景色变
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时,行背景色变色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //鼠标移出时，行背景色恢复
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }
        //机构
        private void UpDepartment()
        {
            trinfo = projectB_BLL.UpdateProjectBDepartment();
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
        }

        //考核项目
        private void GvList()
        {
            dsinfo = projectB_BLL.SelectFieldListView();
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Bulk delete is offered only when there are items.
            if (GridView1.Rows.Count > 0) { btDelAll.Visible = true; } else { btDelAll.Visible = false; }

            //列表形式
            cblField.Items.Clear();
            // cblField is rebuilt from column 1 of the item list, and it must be filled before
            // GvList2 ticks the department's items by text.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                cblField.Items.Add(dsinfo.Ds.Tables[0].Rows[i][1].ToString());
            }
            GvList2();

        }
        private void GvList2()
        {
            // Needs a selected department; without one, GridView2 and the ticks keep their
            // previous state.
            if (rblDepartment.Items.Count > 0 && !string.IsNullOrWhiteSpace(rblDepartment.Text))
            {
                dsinfo.Ds = null;
                dsinfo = projectB_BLL.SelectFieldListView(rblDepartment.Text);
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();

                // Ticks are cleared first, then set for each department item whose 字段名称 text
                // matches a checkbox; names with no matching checkbox are skipped.
                cblField.ClearSelection();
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
                else { btMove.Visible = false; }
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every bound row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Each checked row is deleted by the text of its second cell. The first error stops
            // the loop with earlier deletions done and UpdateProjectBField not run.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = projectB_BLL.DelField(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
                    }
                }

            }
            // After deletions the project data is updated once before the lists are rebound.
            trinfo = projectB_BLL.UpdateProjectBField();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
            }
            GvList();
        }
        protected void RblDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            GvList2();
        }
        protected void BtMoveClick(object sender, EventArgs e)
        {
            //确认字段ID和位置;
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                // Cell 0 holds the item id and the TextBox at Controls[1] of cell 2 holds its new
                // position. Any conversion failure, e.g. an empty box or "2a", alerts and stops,
                // and rows before it are already saved.
                int id;
                int num;
                try
                {
                    id = Convert.ToInt32(GridView2.Rows[i].Cells[0].Text.Trim(), mg.Cu());
                    num = Convert.ToInt32(((TextBox)GridView2.Rows[i].Cells[2].Controls[1]).Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在字段顺序列填入数字。')</script>"); return;
                }
                // The selected department's value is passed along, so positions are set per
                // department.
                trinfo = projectB_BLL.UpdateFieldId(id, num, rblDepartment.SelectedValue);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
                }
            }
            GvList2();
        }
        protected void BtUpFieldClick(object sender, EventArgs e)
        {
            // Three steps run in this order; a failure stops the rest, and earlier steps stay
            // applied.
            trinfo = projectB_BLL.UpField();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
            }
            //更新字段
            trinfo = projectB_BLL.UpdateProjectBFieldAdd();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
            }
            trinfo = projectB_BLL.UpdateProjectBField();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('检查修改字段设置成功。')</script>");
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //获取修改后的值
            string fieldName = ((TextBox)GridView1.Rows[e.RowIndex].Cells[2].FindControl("TextBox8")).Text;
            // Cell 1 of the edited row holds the key passed to UpdateField together with the
            // TextBox8 and TextBox18 values; on error the row stays in edit mode.
            string fieldName1 = ((TextBox)GridView1.Rows[e.RowIndex].Cells[3].FindControl("TextBox18")).Text;
            //修改
            trinfo = projectB_BLL.UpdateField(GridView1.Rows[e.RowIndex].Cells[1].Text, fieldName, fieldName1);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }

            //绑定编辑状态
            GridView1.EditIndex = -1;
            //绑定GridView1到数据源 
            GvList();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Leaving edit mode needs EditIndex -1 and a rebind.
            GridView1.EditIndex = -1;
            GvList();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 4 cells get 25% each, and 3 cells get 33% with the remainder left
            // unassigned.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
