/*
 * Maintains the evaluation fields and how each department uses them: adding, renaming and deleting
 * fields, choosing which fields a department uses, and setting their order. gvlist binds every
 * field to GridView1 and to the checkbox list cblField. gvlist2 binds the fields of the department
 * selected in rblDepartment to GridView2 and ticks the matching checkboxes. Editing is refused
 * while any evaluation period is still in the unlocked state.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Web.kh.admin
{
    public class login_khxiangmu : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel plAdd;
        protected TextBox tbAddField;
        protected Button btAddProject;
        protected Label lbAddMessage;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected GridView GridView1;
        protected Button btDelAll;
        protected RadioButtonList rblDepartment;
        protected CheckBox cbChoose;
        protected CheckBoxList cblField;
        protected Button btSetFieldList;
        protected GridView GridView2;
        protected Button btMove;
        protected Button btUpField;

        KH.BLL.KH_ProjectB projectB_BLL = new KH.BLL.KH_ProjectB();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// btAddProject_Click refuses these names as new fields. Contains compares exactly, so the
        /// trimmed input must match character for character.
        /// </summary>
        private string[] Arr = new string[] { "数据锁定", "id", "人员编号", "姓名", "所属机构", "考核周期", "评价人", "考核得分", "考核等第" };

        /// <summary>
        /// Uses the same role check as the upload page. On first load, any row returned for the
        /// "未锁" state sends the user back to login_kh.aspx before anything is bound.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            GARTATRO.Model.mg user = (GARTATRO.Model.mg)Session["mg"];
            if (!user.mgrank.Contains("超级管理员") && !user.mgrank.Contains("考核管理员"))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                if (Page.IsPostBack)
                {
                    Response.Clear();
                    Response.Write(script);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", script);
                return;
            }
            if (!Page.IsPostBack)
            {
                mg = user;
                dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('查询数据异常。');window.location.href='login_kh.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚有未锁定的考核周期，无法编辑考核项目。');window.location.href='login_kh.aspx'</script>");
                    return;
                }
                upDepartment();
                dsinfo = projectB_BLL.selectField();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                rblDepartment.DataSource = dsinfo.ds.Tables[0];
                rblDepartment.DataTextField = "name";
                rblDepartment.DataBind();
                // Selecting the first item assumes the list is not empty; Items[0] throws on an
                // empty list. gvlist needs this selection, because gvlist2 only binds GridView2
                // when rblDepartment has a value.
                rblDepartment.Items[0].Selected = true;

                gvlist();
            }
        }

        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvlist();
        }

        /// <summary>
        /// The new EditIndex only takes effect once the grid is rebound, which is why gvlist is
        /// called.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            gvlist();
        }

        /// <summary>
        /// Adds a field unless its trimmed name is in Arr. upField runs only after insField
        /// succeeds, and the reload makes the new field appear in GridView1 and cblField.
        /// </summary>
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            if (Arr.Contains(tbAddField.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('这个字段不需要添加。')</script>");
                return;
            }

            trinfo = projectB_BLL.insField(tbAddField.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = projectB_BLL.upField();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
            tbAddField.Text = "";
            gvlist();
        }

        /// <summary>
        /// This only changes the selection on the page; nothing is saved until btSetFieldList is
        /// clicked.
        /// </summary>
        protected void cbChoose_CheckedChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Every field in cblField is written for the selected department, with "1" when ticked and
        /// "0" when not, not just the ticked ones. An error stops the loop, and fields before it
        /// stay updated.
        /// </summary>
        protected void btSetFieldList_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {
                    trinfo = projectB_BLL.updataFieldAndDepartment(cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "1");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
                else
                {
                    trinfo = projectB_BLL.updataFieldAndDepartment(cblField.Items[i].ToString().Trim(), rblDepartment.Text.Trim(), "0");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }

            }
            gvlist2();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//如果是绑定数据行 
            {
                //当鼠标停留时更改背景色 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void upDepartment()
        {
            trinfo = projectB_BLL.UpdateProjectB_Department();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// btDelAll is only shown when there is a row to delete. gvlist2 must run last, because it
        /// ticks items in the cblField list rebuilt here from column 1.
        /// </summary>
        private void gvlist()
        {
            dsinfo = projectB_BLL.selectFieldList_view();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }

            cblField.Items.Clear();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                cblField.Items.Add(dsinfo.ds.Tables[0].Rows[i][1].ToString());
            }

            gvlist2();
        }

        /// <summary>
        /// The selection is cleared first, so fields the department no longer uses end up unticked.
        /// Items are matched by the 字段名称 text, and names that are not in cblField are skipped.
        /// </summary>
        private void gvlist2()
        {
            if (rblDepartment.Items.Count > 0 && rblDepartment.Text != "")
            {
                dsinfo.ds = null;
                dsinfo = projectB_BLL.selectFieldList_view(rblDepartment.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();

                cblField.ClearSelection();
                if (GridView2.Rows.Count > 0)
                {
                    btMove.Visible = true;
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        if (cblField.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString()) != null)
                        {
                            cblField.Items.FindByText(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString()).Selected = true;
                        }
                    }

                }
                else
                {
                    btMove.Visible = false;
                }
            }
        }

        /// <summary>
        /// The header checkbox sets CheckBox1 in every row. Nothing is saved here; the ticks only
        /// feed btDelAll_Click.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)(GridView1.HeaderRow.FindControl("CheckBox2"));
            if (cb.Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox chk = (CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"));
                    chk.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox chk = (CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"));
                    chk.Checked = false;
                }
            }
        }

        /// <summary>
        /// Deletes each ticked field by the name in cell 1, then calls UpdateProjectB_Field once
        /// after all deletions. An error stops at that row, and rows before it are already deleted.
        /// </summary>
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox chk = (CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"));
                if (chk.Checked == true)
                {
                    trinfo = projectB_BLL.delField(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            trinfo = projectB_BLL.UpdateProjectB_Field();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvlist();
        }

        protected void rblDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvlist2();
        }

        /// <summary>
        /// Cell 0 must hold the numeric id, and the TextBox at Controls[1] of cell 2 the new
        /// position. A non-numeric value stops the loop with an alert, and earlier rows keep their
        /// saved values. For example, "2a" typed in the third row leaves the first two rows
        /// updated.
        /// </summary>
        protected void btMove_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                int id = 0;
                int n = 0;
                try
                {
                    id = Convert.ToInt32(GridView2.Rows[i].Cells[0].Text.Trim(), mg.cu());
                    n = Convert.ToInt32(((TextBox)GridView2.Rows[i].Cells[2].Controls[1]).Text.Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在字段顺序列填入数字。')</script>");
                    return;
                }
                trinfo = projectB_BLL.updateFieldId(id, n, rblDepartment.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            gvlist2();
        }

        /// <summary>
        /// The three updates run in this fixed order and stop at the first error. The success alert
        /// appears only when all three succeed.
        /// </summary>
        protected void btUpField_Click(object sender, EventArgs e)
        {
            trinfo = projectB_BLL.upField();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = projectB_BLL.UpdateProjectB_FieldAdd();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = projectB_BLL.UpdateProjectB_Field();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('检查修改字段设置成功。')</script>");
        }

        /// <summary>
        /// Cell 1 shows the current field name as plain text, and it is passed as the key together
        /// with the new name and the level. On error the row stays in edit mode.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            string strNewField = ((TextBox)GridView1.Rows[e.RowIndex].Cells[2].FindControl("TextBox8")).Text;
            string strLevel = ((TextBox)GridView1.Rows[e.RowIndex].Cells[3].FindControl("TextBox18")).Text;

            trinfo = projectB_BLL.updateField(GridView1.Rows[e.RowIndex].Cells[1].Text, strNewField, strLevel);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            GridView1.EditIndex = -1;
            gvlist();
        }

        /// <summary>
        /// Leaving edit mode also needs a rebind for the rows to render read-only.
        /// </summary>
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvlist();
        }
    }
}
