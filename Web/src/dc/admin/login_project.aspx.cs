/*
 * Builds the question list of one questionnaire on an admin page, named by the dcid query value.
 * Page_Load checks the session and role, stores the id in lbTitleid so postbacks can reuse it,
 * then shows the title and the grid of existing questions. The user picks a question type, fills
 * option rows in one of three DataList groups (plain, matrix rows and columns, or uploaded
 * pictures), and btAddProject_Click saves the question and its options through the BLL objects.
 * Grid handlers re-sort, delete or edit questions, and btNext_Click deletes unreferenced picture
 * files, marks the questionnaire open and moves to the view page.
 */
using DC.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.dc.admin
{
    public partial class login_project : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        /// <summary>
        /// Shared result holders: each BLL call overwrites dsinfo or trinfo, so a handler must read
        /// a result before its next call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new mg();
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        DC.BLL.DC_Project projectBLL = new DC.BLL.DC_Project();
        DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        DcClass DcClass1 = new DcClass();
        /// <summary>
        /// Runs on every request, postbacks included, so the session and role checks guard every
        /// button handler as well as the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Only a session value whose mgrank contains either of the two role names may go on;
            // any other is sent back to the main admin page by script and the response ends.
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("问卷管理员")))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                string dcid = Request.QueryString["dcid"];
                // dcid is later used as a folder name for uploaded pictures, so values that hold
                // file-name-invalid characters or consist only of dots (such as "..") are refused
                // before anything is loaded.
                if (string.IsNullOrWhiteSpace(dcid) || dcid.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || dcid.Trim('.').Length == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }
                // The label keeps the id in view state; every later handler reads lbTitleid.Text
                // instead of the query string.
                lbTitleid.Text = dcid;

                showTitle();
                gvlist();

            }

        }

        #region 显示标题
        /// <summary>
        /// Loads the questionnaire row for the id in lbTitleid and shows its title; a BLL exception
        /// is shown as an alert, and a missing row sends the parent window back to the title list.
        /// </summary>
        private void showTitle()
        {

            dsinfo = titleBLL.selectTitle_id(lbTitleid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('读取问卷异常。');window.parent.location.href='login_title.aspx'</script>");
                return;
            }

            lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
        }
        #endregion

        #region 添加问卷基本信息
        /// <summary>
        /// Saves one question: options are first written as standalone items, then the question row
        /// is inserted and each item id is linked to it.
        /// </summary>
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            // The two reserved stems are compared after trimming and with ordinal case, so text
            // that differs only by surrounding spaces is still refused.
            if (System.String.Equals(tbAddField.Text.Trim(), "人员编号", System.StringComparison.Ordinal) || System.String.Equals(tbAddField.Text.Trim(), "人员姓名", System.StringComparison.Ordinal))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('题干不能为“人员编号”或“人员姓名”。')</script>");
                return;
            }
            string itemid = "";
            string itemContent_Row = "";
            string itemContent_Column = "";
            // Only the option group matching the chosen type is read; for types with no case here
            // (text, date) both strings stay empty and the question is saved without options.
            switch (rblColumntype.SelectedValue)
            {
                case "单选":
                    itemid = ItemsContent(DataList1);
                    break;
                case "复选":
                    itemid = ItemsContent(DataList1);
                    break;
                case "下拉菜单":
                    itemid = ItemsContent(DataList1);
                    break;
                case "矩阵单选":
                    itemContent_Row = ItemsContent(DataListRows);
                    itemContent_Column = ItemsContent(DataListColumns);
                    // A matrix needs at least one non-blank row and one non-blank column;
                    // otherwise the handler alerts and returns before anything is inserted for the
                    // question.
                    if (!string.IsNullOrWhiteSpace(itemContent_Row) && !string.IsNullOrWhiteSpace(itemContent_Column))
                        break;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请设置好行与列选项。')</script>");
                    return;
                case "矩阵复选":
                    itemContent_Row = ItemsContent(DataListRows);
                    itemContent_Column = ItemsContent(DataListColumns);
                    if (!string.IsNullOrWhiteSpace(itemContent_Row) && !string.IsNullOrWhiteSpace(itemContent_Column))
                        break;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请设置好行与列选项。')</script>");
                    return;
                case "图片单选":
                    itemid = ItemsContentPic(DataList2);
                    break;
                case "图片复选":
                    itemid = ItemsContentPic(DataList2);
                    break;
            }


            // The sort value is the current grid count plus one, so with 3 questions listed the
            // new one gets 4 and lands at the end.
            string strProjectid = projectBLL.insProject(lbTitleid.Text,
                                                        Server.HtmlEncode(tbAddField.Text.Trim()),
                                                        rblNecessary.SelectedValue,
                                                        rblRepeat.SelectedValue,
                                                        rblColumntype.SelectedValue,
                                                        tbRemarks.Text.Trim(),
                                                        GridView1.Rows.Count + 1);
            // An empty id means the insert produced no question, and the option links are skipped.
            if (!string.IsNullOrWhiteSpace(strProjectid))
            {
                // Plain and picture types fill itemid, matrix types fill the row and column
                // strings; only one of the two branches can apply.
                if (!string.IsNullOrWhiteSpace(itemid))
                {
                    string[] Itemids = itemid.Split('|');
                    for (int i = 0; i < Itemids.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(strProjectid, "", Itemids[i]);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(itemContent_Row) && !string.IsNullOrWhiteSpace(itemContent_Column))
                {
                    // Rows and columns are linked with the "Row" and "Column" tags, in the order
                    // they appear in the lists.
                    string[] _intemContentRow = itemContent_Row.Split('|');
                    for (int i = 0; i < _intemContentRow.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(strProjectid, "Row", _intemContentRow[i]);
                    }
                    string[] _intemContentColumn = itemContent_Column.Split('|');
                    for (int i = 0; i < _intemContentColumn.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(strProjectid, "Column", _intemContentColumn[i]);
                    }
                }
            }

            // The form is reset even when the insert returned no id.
            tbAddField.Text = "";
            tbAddField.Enabled = true;
            tbRemarks.Text = "";
            // Restores the default choices: the second item of rblNecessary and the first of
            // rblRepeat.
            rblNecessary.Items[1].Selected = true;
            rblRepeat.Items[0].Selected = true;
            rblRepeat.Items[1].Selected = false;
            // Rebuilds the empty option lists for the type still selected, so the next question
            // starts with two blank rows.
            viewRbl(rblColumntype.SelectedValue);
            gvlist();
        }
        #endregion
        #region 问卷统计各式记录为添加至数据库
        /// <summary>
        /// 问卷统计各式：单选、复选、下拉菜单
        /// </summary>
        /// <param name="dl"></param>
        /// <returns></returns>
        private string ItemsContent(DataList dl)
        {
            string itemid = "";
            StringBuilder sb = new StringBuilder();

            // Blank text boxes are skipped, so gaps in the list are not stored.
            for (int i = 0; i < dl.Items.Count; i++)
            {
                TextBox tbItem = (TextBox)dl.Items[i].FindControl("tbItem");
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = dcItemsBLL.AddItems(tbItem.Text.Trim());
                    if (trinfo.strException != null)
                    {
                        // On the first failed insert the empty string is returned, and the caller
                        // saves the question without options even though earlier items were
                        // already added.
                        return itemid;
                    }
                    sb.Append(trinfo.strTable + "|");
                }
            }
            if (sb.Length == 0)
                return itemid;
            // Ids are joined with '|' and the trailing separator removed, e.g. ids 7 and 9 give
            // "7|9", which the caller splits again.
            itemid = sb.ToString().TrimEnd('|');
            return itemid;
        }
        #endregion

        #region 图片选项

        #region 问卷统计各式：图片单选、图片复选
        /// <summary>
        /// 问卷统计各式：图片单选、图片复选
        /// </summary>
        /// <param name="dl"></param>
        /// <returns></returns>
        private string ItemsContentPic(DataList dl)
        {
            string itemid = "";

            StringBuilder sb = new StringBuilder();

            // A picture row counts only when its button carries a file name in AlternateText, set
            // by the upload command.
            for (int i = 0; i < dl.Items.Count; i++)
            {
                ImageButton imgbtn = (ImageButton)dl.Items[i].FindControl("imgbtn");
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    trinfo = dcItemsBLL.AddItems(imgbtn.AlternateText);
                    if (trinfo.strException != null)
                    {
                        // As in ItemsContent, a failure returns an empty string and drops every id
                        // gathered so far.
                        return itemid;
                    }
                    sb.Append(trinfo.strTable + "|");
                }
            }
            if (sb.Length == 0)
                return itemid;
            itemid = sb.ToString().TrimEnd('|');
            return itemid;
        }

        #endregion

        #endregion
        #region 数据绑定
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is kept in the page-level script variable c so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 列表
        /// <summary>
        /// 列表
        /// </summary>
        private void gvlist()
        {
            //显示问卷列表

            dsinfo = projectBLL.selectProject(lbTitleid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // The grid is bound to the first table of the returned data set.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The next, sort and delete controls appear only when at least one question exists.
            if (GridView1.Rows.Count > 0)
            {
                btNext.Visible = true;
                Button1.Visible = true;
                btPaixu.Visible = true;
                divOrdernote.Visible = true;
            }
            else
            {
                btNext.Visible = false;
                Button1.Visible = false;
                btPaixu.Visible = false;
                divOrdernote.Visible = false;
            }
        }
        #endregion

        #region 选择与删除
        /// <summary>
        /// checkbox选择问题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header check box drives the state of every row's CheckBox1 on the server side.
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

        /// <summary>
        /// 删除问卷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Each checked row is deleted in turn; an error stops the loop, leaving rows before it
            // already deleted.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // Cell 5 holds the question type and cell 1 the question id (hidden by
                    // GridView1_RowCreated).
                    if (String.Equals(GridView1.Rows[i].Cells[5].Text.Trim(), "图片单选", System.StringComparison.Ordinal) || String.Equals(GridView1.Rows[i].Cells[5].Text.Trim(), "图片复选", System.StringComparison.Ordinal))
                    {
                        dsinfo = dcItemsBLL.selectProjectItems(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                            {
                                // Picture options store a file name as their content, so each file
                                // is removed from the questionnaire folder before the question
                                // goes.
                                DcClass1.delFile(lbTitleid.Text, dsinfo.ds.Tables[0].Rows[j]["itemcontent"].ToString());
                            }
                        }
                    }
                    // The question is deleted by questionnaire id and question id after any of its
                    // files.
                    trinfo = projectBLL.delProject(lbTitleid.Text, GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            gvlist();
        }
        #endregion
        #region 显示/隐藏 其他数据
        private void viewRbl(string strType)
        {
            // Both option panels are hidden first; every case below then sets all three panels
            // itself, and an unmatched type leaves plPic unchanged.
            PlItems.Visible = false;
            plMatrix.Visible = false;
            switch (strType)
            {
                case "文本":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    break;
                case "单选":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;
                    // createdatalist replaces whatever the list held with two blank rows, so
                    // switching type discards typed options.
                    createdatalist(DataList1);
                    break;
                case "复选":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;
                    createdatalist(DataList1);
                    break;
                case "下拉菜单":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;
                    createdatalist(DataList1);
                    break;
                case "矩阵单选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;
                    createdatalist(DataListRows);
                    createdatalist(DataListColumns);
                    break;
                case "矩阵复选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;
                    createdatalist(DataListRows);
                    createdatalist(DataListColumns);
                    break;
                case "图片单选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    createdatalist(DataList2);
                    break;
                case "图片复选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    createdatalist(DataList2);
                    break;
                // Date questions, like text, take no options, so all panels stay hidden.
                case "日期":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    break;
            }
        }
        #endregion

        #region 列表选择改变
        /// <summary>
        /// 显示/隐藏 其他数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rblColumntype_SelectedIndexChanged(object sender, EventArgs e)
        {
            // viewRbl matches on the item's display text, while the add handler switches on
            // SelectedValue.
            viewRbl(rblColumntype.SelectedItem.Text);
        }
        #endregion

        #region 排序
        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btPaixu_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Default sort value is one past the row count, e.g. 5 rows gives 6, placing an
                // unfilled row after the numbered ones.
                int newInt = GridView1.Rows.Count + 1;
                TextBox tbSort = (TextBox)GridView1.Rows[i].FindControl("TextBox1");
                if (!string.IsNullOrWhiteSpace(tbSort.Text))
                {
                    try
                    {
                        // Text that does not parse as a 16-bit integer, or lies outside its range,
                        // throws and falls back to the default.
                        newInt = Convert.ToInt16(tbSort.Text.Trim(), mg.cu());
                    }
                    catch
                    {
                        newInt = GridView1.Rows.Count + 1;
                    }
                }
                // Each row's new value is saved against the question id in cell 1; the first error
                // stops the loop with earlier rows already updated.
                trinfo = projectBLL.updateField(newInt, GridView1.Rows[i].Cells[1].Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            gvlist();
        }
        #endregion
        #region  列绑定
        /// <summary>
        /// 隐藏列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 is hidden on every row, header included, but its text is still read by the
            // server handlers as the question id.
            e.Row.Cells[1].Visible = false;
        }
        /// <summary>
        /// 进入下一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btNext_Click(object sender, EventArgs e)
        {//删除不再被图片选项引用的文件

            // Every question of the questionnaire is read again from the database, not from the
            // grid.
            dsinfo = projectBLL.selectProject(lbTitleid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The table is held in dt because dsinfo is overwritten by the per-question option
                // lookup inside the loop.
                DataTable dt = dsinfo.ds.Tables[0];
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Only picture questions contribute file names; their option content is the
                    // stored file name.
                    if (String.Equals(dt.Rows[i]["columntype"].ToString(), "图片单选", System.StringComparison.Ordinal) || String.Equals(dt.Rows[i]["columntype"].ToString(), "图片复选", System.StringComparison.Ordinal))
                    {
                        dsinfo = dcItemsBLL.selectProjectItems(dt.Rows[i]["projectid"].ToString());
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                            {
                                sb.Append(dsinfo.ds.Tables[0].Rows[j]["itemcontent"].ToString() + "|");
                            }
                        }
                    }
                }
                // The file list comes from the questionnaire's own folder, named by the id.
                string[] getFile = DcClass1.GetFileList(lbTitleid.Text);//文件列表
                if (getFile != null)
                {
                    // With no picture options the list is a single empty string, so every file
                    // found in the folder is deleted.
                    string[] getshow = sb.ToString().TrimEnd('|').Split('|');//有效文件列表
                    for (int i = 0; i < getFile.Length; i++)
                    {
                        // Files not named by any picture option, such as uploads never saved or
                        // left by removed options, are deleted.
                        if (Array.IndexOf(getshow, getFile[i]) == -1)//删除无用文件
                        {
                            DcClass1.delFile(lbTitleid.Text, getFile[i]);
                        }
                    }
                }
                // The questionnaire is set to the "开启" state before leaving the page; an error
                // stops the redirect.
                trinfo = titleBLL.EditTitle("开启", lbTitleid.Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // The id is URL-encoded for the query string of the view page.
                Response.Redirect("login_project_view.aspx?dcid=" + Server.UrlEncode(lbTitleid.Text.Trim()));
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('问卷没有内容')</script>");
                return;
            }
        }

        /// <summary>
        /// 修改问卷项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Opens the edit page for the selected row, passing the question id taken from the
            // hidden cell 1.
            Response.Redirect("loginProjectEdit.aspx?dcid=" + Server.UrlEncode(lbTitleid.Text) + "&projectid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
        }

        #endregion

        #region 添加选项
        /// <summary>
        /// 添加选项中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddItem_Click(object sender, EventArgs e)
        {
            AddItem(DataList1);
        }
        /// <summary>
        /// 添加选项中项（图片）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddItemPic_Click(object sender, EventArgs e)
        {
            AddItemPic(DataList2);
        }
        /// <summary>
        /// 矩阵行添加选项中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btMatrixRows_Click(object sender, EventArgs e)
        {
            // Matrix rows and columns reuse the text-based AddItem with their own lists.
            AddItem(DataListRows);
        }
        /// <summary>
        /// 矩阵列添加选项中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btMatrixColumns_Click(object sender, EventArgs e)
        {
            AddItem(DataListColumns);
        }
        #endregion

        #region 选项显示
        /// <summary>
        /// 选项创建显示
        /// </summary>
        /// <param name="dl"></param>
        private void createdatalist(DataList dl)
        {
            //创建	
            DataTable dt = new DataTable();
            // The same two columns, id and itemContent, are used by AddItem and AddItemPic, which
            // the list templates bind to.
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");
            //添加两行数据	
            DataRow dr = dt.NewRow();
            // Only ids are set; the content of both rows stays empty, so the lists start with two
            // blank options labelled A and B.
            dr[0] = "A";
            dt.Rows.Add(dr);
            DataRow dr1 = dt.NewRow();
            dr1[0] = "B";
            dt.Rows.Add(dr1);
            //绑定
            dl.DataSource = dt;
            dl.DataBind();
        }
        #endregion
        #region 添加选项
        /// <summary>
        /// 添加选项中项
        /// </summary>
        /// <param name="dl"></param>
        private void AddItem(DataList dl)
        {
            // Rebuilds the list from what the user typed and appends one blank row, so typed text
            // survives the rebind.
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");
            bool isHave = true;
            for (int i = 0; i < dl.Items.Count; i++)
            {
                TextBox tbItem = (TextBox)dl.Items[i].FindControl("tbItem");
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    DataRow dr = dt.NewRow();
                    // Ids run as letters from 65, so rows get A, B, C in order; with A and B
                    // filled the new row is C.
                    dr[0] = (char)(dt.Rows.Count + 65);
                    dr[1] = tbItem.Text.Trim();
                    dt.Rows.Add(dr);
                }
                else
                {
                    // Any blank box stops the scan, and no row is added until every existing box
                    // is filled.
                    isHave = false;
                    break;
                }
            }
            // The rebind happens only when every row was filled; otherwise the list is left as it
            // was.
            if (isHave)
            {
                DataRow dr = dt.NewRow();
                dr[0] = (char)(dt.Rows.Count + 65);
                dr[1] = "";
                dt.Rows.Add(dr);

                dl.DataSource = dt;
                dl.DataBind();
            }
        }
        /// <summary>
        /// 添加选项中项（图片）
        /// </summary>
        /// <param name="dl"></param>
        private void AddItemPic(DataList dl)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");
            bool isHave = true;
            for (int i = 0; i < dl.Items.Count; i++)
            {
                // Picture rows count as filled only once a file name is in AlternateText, so a new
                // picture row needs the previous one uploaded first.
                ImageButton imgbtn = (ImageButton)dl.Items[i].FindControl("imgbtn");
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = (char)(dt.Rows.Count + 65);
                    dr[1] = imgbtn.AlternateText;
                    dt.Rows.Add(dr);
                }
                else
                {
                    isHave = false;
                    break;
                }
            }
            if (isHave)
            {
                DataRow dr = dt.NewRow();
                dr[0] = (char)(dt.Rows.Count + 65);
                dr[1] = "";
                dt.Rows.Add(dr);

                dl.DataSource = dt;
                dl.DataBind();
            }
        }
        #endregion
        #region 上传/删除图片
        /// <summary>
        /// 上传/删除图片
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DataList2_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Handles the up, del and img commands of one picture row, each acting on that row's
            // own controls.
            if (e != null)
            {
                FileUpload upload = (FileUpload)e.Item.FindControl("FileUpload1");
                ImageButton imgbtn = (ImageButton)e.Item.FindControl("imgbtn");
                Button btDel = (Button)e.Item.FindControl("btDel");
                string strok = "";
                switch (e.CommandName)
                {
                    case "up"://上传
                        // The name returned by the upload becomes the button's AlternateText,
                        // which ItemsContentPic later saves as the option content.
                        imgbtn.AlternateText = DcClass1.uploadfile(upload, lbTitleid.Text);
                        if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                        {
                            btDel.Visible = true;
                            imgbtn.Visible = true;
                            // The preview goes through the shared image page, with the path built
                            // from filemappath, the dc\items folder and the questionnaire id.
                            imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                        }
                        else
                        {
                            btDel.Visible = false;
                            imgbtn.Visible = false;
                            imgbtn.ImageUrl = "";
                        }
                        break;
                    case "del":
                        // Deletes the file and clears the row so it counts as empty again for
                        // AddItemPic and ItemsContentPic.
                        if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                        {
                            DcClass1.delFile(lbTitleid.Text, imgbtn.AlternateText);
                            btDel.Visible = false;
                            imgbtn.Visible = false;
                            imgbtn.ImageUrl = "";
                            imgbtn.AlternateText = "";
                        }
                        break;
                    case "img":
                        // Opens the full image in a new window; the URL is JavaScript-encoded
                        // before going into the written script.
                        strok = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                        Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(strok) + "','_blank')</script>");
                        break;
                }
            }
        }
        #endregion
        #region 数据绑定
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            ImageButton imgbtn = (ImageButton)e.Item.FindControl("imgbtn");
            // Rows without the image button are skipped.
            if (imgbtn != null)
            {
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    imgbtn.Visible = true;
                    // A row that already holds a file name after binding shows its preview;
                    // otherwise the button is hidden with no URL.
                    imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                }
                else
                {
                    imgbtn.Visible = false;
                    imgbtn.ImageUrl = "";
                }
            }
        }
        #endregion
    }
}
