/*
 * Lets an administrator build the questions of one questionnaire, whose id comes from the "dcid"
 * query string and is then kept in lbTitleid across postbacks. A new question is saved with its
 * answer options, which are read from one of three repeating lists depending on the answer type.
 * Picture options are files uploaded into a folder named after the questionnaire id. Selected
 * questions can be deleted, removing their picture files first, and questions can be renumbered.
 * The next step deletes every file in that folder that no picture option references, marks the
 * questionnaire as opened and moves on to the view page.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public partial class LProject : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holders: dsinfo and trinfo are overwritten by almost every BLL call, so
        /// each handler checks StrException right after its own call. mg is replaced by the session
        /// value in Page_Load.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();

        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();
        readonly DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        readonly DcClass DcClass1 = new DcClass();


        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so the lines below never
            // run without a logged-in manager in the session.
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
            else mg = (Mg)Session["mg"];

            // The permission check receives the module name "问卷" plus the manager's login and rank
            // from the session object.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // The id is used later as a folder name for uploaded pictures, so it is checked
                // before any use. On failure the page shows an alert and returns without filling
                // lbTitleid or binding the grid.
                if (string.IsNullOrWhiteSpace(Request.QueryString["dcid"]) || !IsSingleFolderName(Request.QueryString["dcid"]))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }

                // Every later handler reads the questionnaire id from this label, not from the
                // query string.
                lbTitleid.Text = Request.QueryString["dcid"];
                lbTitle.Text = titleBLL.GetTitle(lbTitleid.Text);
                GvList();
            }
        }

        /// <summary>
        /// 问卷编号用作图片目录名，只能是单级目录名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool IsSingleFolderName(string name)
        {
            // "." and ".." contain no invalid characters but would point at the current or parent
            // folder, so they are rejected separately.
            if (name == "." || name == "..") return false;
            // Any invalid file name character rejects the name; this set includes the path
            // separators. For example, "12" passes, while "12/34" and "..\\x" fail.
            return name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1;
        }

        /// <summary>
        /// 添加题干（项目）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            // These two reserved titles are refused before any option record is created.
            if (tbAddField.Text.Trim() == "人员编号" || tbAddField.Text.Trim() == "人员姓名")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('题干不能为“人员编号”或“人员姓名”。')</script>");
                return;
            }

            var strItems = "";
            var strMatrixRows = "";
            var strMatrixColumns = "";
            // Choice and dropdown types read DataList1, matrix types read both the row and column
            // lists, and picture types read the file names in DataList2. Any other type, such as
            // text or date, leaves all three strings empty.
            switch (rblColumntype.SelectedValue)
            {
                case "单选":
                    strItems = ItemsContent(DataList1);
                    break;
                case "复选":
                    strItems = ItemsContent(DataList1);
                    break;
                case "下拉菜单":
                    strItems = ItemsContent(DataList1);
                    break;
                case "矩阵单选":
                    strMatrixRows = ItemsContent(DataListRows);
                    strMatrixColumns = ItemsContent(DataListColumns);
                    // Both lists must yield at least one option. The rows are collected, and so
                    // stored as option records, before the columns are checked.
                    if (string.IsNullOrWhiteSpace(strMatrixRows) || string.IsNullOrWhiteSpace(strMatrixColumns))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请设置好行与列选项。')</script>");
                        return;
                    }
                    break;
                case "矩阵复选":
                    strMatrixRows = ItemsContent(DataListRows);
                    strMatrixColumns = ItemsContent(DataListColumns);
                    if (string.IsNullOrWhiteSpace(strMatrixRows) || string.IsNullOrWhiteSpace(strMatrixColumns))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请设置好行与列选项。')</script>");
                        return;
                    }
                    break;
                case "图片单选":
                    strItems = ItemsContentPic(DataList2);
                    break;
                case "图片复选":
                    strItems = ItemsContentPic(DataList2);
                    break;
            }

            // The order number is the current row count plus one, so a grid of 3 questions gives
            // the new one order 4, the last place. Only the title is HTML-encoded. An empty
            // returned id means the insert failed, and no options are linked.
            var Proid = projectBLL.Ins(lbTitleid.Text, Server.HtmlEncode(tbAddField.Text.Trim()), rblNecessary.SelectedValue, rblRepeat.SelectedValue, rblColumntype.SelectedValue, tbRemarks.Text.Trim(), GridView1.Rows.Count + 1);
            if (!string.IsNullOrWhiteSpace(Proid))
            {

                // Choice and picture types fill strItems, and matrix types fill rows and columns.
                // Text and date leave all three empty, so they store no items.
                if (!string.IsNullOrWhiteSpace(strItems))
                {
                    // strItems holds the option record ids joined by '|', so "12|13" links two
                    // options to the new question with an empty part tag.
                    var arrItems = strItems.Split('|');
                    for (var i = 0; i < arrItems.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(Proid, "", arrItems[i]);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(strMatrixRows) && !string.IsNullOrWhiteSpace(strMatrixColumns))
                {
                    // For matrix questions, each row id is linked with the "Row" tag and each
                    // column id with the "Column" tag, so the two sets stay distinguishable.
                    var arrMatrixRows = strMatrixRows.Split('|');
                    for (var i = 0; i < arrMatrixRows.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(Proid, "Row", arrMatrixRows[i]);
                    }

                    var arrMatrixColumns = strMatrixColumns.Split('|');
                    for (var i = 0; i < arrMatrixColumns.Length; i++)
                    {
                        trinfo = dcItemsBLL.AddProjectItems(Proid, "Column", arrMatrixColumns[i]);
                    }
                }

            }

            tbAddField.Text = "";
            tbAddField.Enabled = true;
            tbRemarks.Text = "";

            // The form is reset to the second "necessary" choice and the first "repeat" choice.
            // ViewRbl then rebuilds the option lists for the still-selected type as two blank
            // rows.
            rblNecessary.Items[1].Selected = true;
            rblRepeat.Items[0].Selected = true;
            rblRepeat.Items[1].Selected = false;
            ViewRbl(rblColumntype.SelectedValue);

            GvList();
        }

        /// <summary>
        /// Stores each non-blank text box as an option record and returns the new record ids joined
        /// by '|'. For boxes "Red", "" and " Blue", AddItems runs twice with "Red" and "Blue",
        /// which might return "5|6". It returns "" when every box is blank, and also on the first
        /// failed insert, which drops the ids collected so far.
        /// </summary>
        private string  ItemsContent(DataList dl)
        {
            string strReturn = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (var i = 0; i <dl.Items.Count; i++)
            {
                 TextBox tbItem = (TextBox)dl.Items[i].FindControl("tbItem");
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = dcItemsBLL.AddItems(tbItem.Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        // Records inserted before this failure stay in the store; only their ids
                        // are dropped from the result.
                        return strReturn;
                    }
                    sb.Append(trinfo.RowId+ "|");
                }
            }

            if (sb.Length == 0)
            {
                return strReturn;
            }

           // Only the trailing separator is removed, so "5|6|" becomes "5|6".
           strReturn = sb.ToString().TrimEnd( '|');
            return strReturn;
        }
        /// <summary>
        /// Works like ItemsContent, but stores each image button's AlternateText, which holds the
        /// uploaded file name set by DataList2ItemCommand. The name is not trimmed.
        /// </summary>
        private string ItemsContentPic(DataList dl)
        {
            string strReturn = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (var i = 0; i < dl.Items.Count; i++)
            {
                var ibtnPic = (ImageButton)dl.Items[i].FindControl("imgbtn");
                if (!string.IsNullOrWhiteSpace(ibtnPic.AlternateText))
                {
                    trinfo = dcItemsBLL.AddItems(ibtnPic.AlternateText);
                    if (trinfo.StrException != null)
                    {
                        return strReturn;
                    }
                    sb.Append(trinfo.RowId + "|");
                }
            }
            if (sb.Length == 0)
            {
                return strReturn;
            }

            strReturn = sb.ToString().TrimEnd('|');
            return strReturn;
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows get no hover script. The previous colour is kept in a
            // page-wide script variable c, which onmouseout restores.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变  
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色恢复  
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// gridview列表
        /// </summary>
        private void GvList()
        {
            // Reloads the questions of the current questionnaire. Every handler that changes them
            // calls this at its end so the grid reflects the store.
            dsinfo = projectBLL.Select(lbTitleid.Text);
            if (dsinfo.StrException != null)
            {
                // The exception text is placed inside the alert script as it is.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }


            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The next, sort and order-note controls, and Button1, only make sense once at least
            // one question exists, so they are hidden for an empty list.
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

        /// <summary>
        /// checkboxall事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox state is copied to the CheckBox1 of every data row.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }

        }

        /// <summary>
        /// 删除选中项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Cells[1] holds the question id, hidden by GridView1RowCreated, and Cells[5] holds
            // the answer type text.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // For picture questions, the stored option content is a file name, so the
                    // files are removed before the question record is deleted.
                    if (GridView1.Rows[i].Cells[5].Text.Trim() == "图片单选" || GridView1.Rows[i].Cells[5].Text.Trim() == "图片复选")
                    {
                        dsinfo = dcItemsBLL.SelectProjectItems(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            // Processing stops at the first error. Questions deleted before it
                            // stay deleted, and the grid is not refreshed.
                            return;
                        }

                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            for (var j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                            {
                                DcClass1.DelFile(lbTitleid.Text, dsinfo.Ds.Tables[0].Rows[j]["itemcontent"].ToString());
                            }
                        }
                    }

                    trinfo = projectBLL.Del(lbTitleid.Text, GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            GvList();

        }

        /// <summary>
        /// 元素显示
        /// </summary>
        /// <param name="strType"></param>
        private void ViewRbl(string strType)
        {
            // These two panels are hidden first. plPic is only set inside a matching case, so an
            // unknown type leaves it as it was.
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
                    // CreateDataList rebinds the list with two blank rows, so switching types
                    // discards any options already typed.
                    CreateDataList(DataList1);
                    break;
                case "复选":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;
                    CreateDataList(DataList1);
                    break;
                case "下拉菜单":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;
                    CreateDataList(DataList1);
                    break;
                case "矩阵单选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;
                    CreateDataList(DataListRows);
                    CreateDataList(DataListColumns);
                    break;
                case "矩阵复选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;
                    CreateDataList(DataListRows);
                    CreateDataList(DataListColumns);
                    break;
                case "图片单选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    CreateDataList(DataList2);
                    break;
                case "图片复选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    CreateDataList(DataList2);
                    break;
                case "日期":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    break;
            }
        }
        /// <summary>
        /// 答案类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblColumntypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler passes the item text, while BtAddProjectClick switches on
            // SelectedValue. Both rely on the same type strings.
            ViewRbl(rblColumntype.SelectedItem.Text);
        }

        /// <summary>
        /// 排序更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPaixuClick(object sender, EventArgs e)
        {
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                // The default order is one past the last row, so a blank or unparsable box sends
                // that question to the end.
                var intOrdernote = GridView1.Rows.Count + 1;
                var tbOrderNote = (TextBox)GridView1.Rows[i].FindControl("TextBox1");
                if (!string.IsNullOrWhiteSpace(tbOrderNote.Text))
                {
                    try
                    {
                        // Convert.ToInt16 throws on non-numeric text and on values outside -32768
                        // to 32767, and both cases fall back to Count + 1. With 3 rows, "2" gives
                        // 2, while "abc" or "40000" gives 4.
                        intOrdernote = Convert.ToInt16(tbOrderNote.Text.Trim(), mg.Cu());
                    }
                    catch
                    {
                        intOrdernote = GridView1.Rows.Count + 1;
                    }
                }
                // Each row is updated by its hidden question id. The loop stops at the first
                // failure, and rows updated before it keep their new order.
                trinfo = projectBLL.Up(intOrdernote, GridView1.Rows[i].Cells[1].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

            }
            GvList();
        }

        /// <summary>
        /// gridview格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The id column is hidden on every row type, including the header, but its text is
            // still read by the delete, sort and edit handlers.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division splits the width evenly over all cells, including the hidden one.
            // With 7 cells each gets 14%, leaving 2% unassigned.
            var fullWidth = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + fullWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 下一步，开启问卷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtNextClick(object sender, EventArgs e)
        {
            // The questions are reloaded from the store rather than read from the grid, so the
            // check for an empty questionnaire uses the stored state.
            dsinfo = projectBLL.Select(lbTitleid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷没有内容')</script>");
                return;
            }


            // The question table is kept in dt because dsinfo is reassigned inside the loop to
            // each question's options.
            var dt = dsinfo.Ds.Tables[0];
            var strList = new System.Text.StringBuilder();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["columntype"].ToString() == "图片单选" || dt.Rows[i]["columntype"].ToString() == "图片复选")
                {
                    dsinfo = dcItemsBLL.SelectProjectItems(dt.Rows[i]["projectid"].ToString());
                    // If a question's items fail to load, its file names are unknown, so nothing is
                    // deleted and the questionnaire is not opened.
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count <= 0) continue;

                    for (var j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                    {
                        // Every picture file name still referenced by an option is collected, for
                        // example "a.jpg|b.png|".
                        strList.Append(dsinfo.Ds.Tables[0].Rows[j]["itemcontent"].ToString() + "|");
                    }
                }

            }

            // A null file list is treated as nothing to clean up.
            var fileList = DcClass1.GetFileList(lbTitleid.Text);
            if (fileList != null)
            {
                // With no picture options, the list is "" and Split gives a single empty string,
                // so every file in the folder is deleted. With "a.jpg|b.png", only other files
                // such as "c.gif" are removed.
                var fileCotent = strList.ToString().TrimEnd('|').Split('|');
                for (var i = 0; i < fileList.Length; i++)
                {
                    if (Array.IndexOf(fileCotent, fileList[i]) == -1)
                    {
                        DcClass1.DelFile(lbTitleid.Text, fileList[i]);
                    }
                }
            }


            // The status is changed only after the cleanup. An error here leaves the files already
            // deleted and the questionnaire not opened.
            trinfo = titleBLL.EditTitle("开启", lbTitleid.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }


            Response.Redirect("LProjectView.aspx?dcid=" + lbTitleid.Text.Trim());
        }

        /// <summary>
        /// 修改题干
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(Object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row does not select it in place. The page redirects straight to the edit
            // page with the questionnaire id and the hidden question id of that row.
            Response.Redirect("LProjectEdit.aspx?dcid=" + lbTitleid.Text + "&projectid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
        }

        /// <summary>
        /// 添加文本选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddItemClick(object sender, EventArgs e)
        {
            // Text options for choice and dropdown questions live in DataList1. Matrix rows and
            // columns use the same AddItem logic on their own lists below.
            AddItem(DataList1);
        }
        /// <summary>
        /// 添加图片选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddItemPicClick(object sender, EventArgs e)
        {
            // Picture options live in DataList2, and AddItemPic only grows it when every existing
            // row has an uploaded file.
            AddItemPic(DataList2);
        }

        protected void BtMatrixRowsClick(object sender, EventArgs e)
        {
            AddItem(DataListRows);
        }

        protected void BtMatrixColumnsClick(object sender, EventArgs e)
        {
            AddItem(DataListColumns);
        }



        /// <summary>
        /// 生成文本选项输入框
        /// </summary>
        /// <param name="dl"></param>
        private void CreateDataList(DataList dl)
        {
            // Builds the starting state of an option list: two rows labelled "A" and "B" with
            // empty content. This is the same letter labelling that AddItem continues.
            var dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");
            var dr = dt.NewRow();
            dr[0] = "A";
            dt.Rows.Add(dr);
            var dr2 = dt.NewRow();
            dr2[0] = "B";
            dt.Rows.Add(dr2);

            dl.DataSource = dt;
            dl.DataBind();
        }

        /// <summary>
        /// 添加文本选项
        /// </summary>
        /// <param name="dl"></param>
        private void AddItem(DataList dl)
        {

            // The list is rebuilt from the current text boxes because a DataList keeps no data
            // source across postbacks.
            var dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");

            bool blnAddItem = true;
            for (var i = 0; i < dl.Items.Count; i++)
            {
                var tbItem = (TextBox)dl.Items[i].FindControl("tbItem");
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    var dr = dt.NewRow();
                    // Labels are reassigned by position, starting at 65 ('A'). The third kept row
                    // therefore gets (char)67, 'C', whatever label it had before.
                    dr[0] = (Char)(65 + dt.Rows.Count);
                    dr[1] = tbItem.Text.Trim();
                    dt.Rows.Add(dr);
                }
                else { blnAddItem = false; break; }
            }
            if (blnAddItem)
            {
                var dr2 = dt.NewRow();
                // The new blank row takes the next letter. For boxes "x" and "y" the result is A
                // x, B y, C empty.
                dr2[0] = (Char)(65 + dt.Rows.Count);
                dr2[1] = "";
                dt.Rows.Add(dr2);

                dl.DataSource = dt;
                dl.DataBind();
            }
        }
        /// <summary>
        /// 添加图片选项
        /// </summary>
        /// <param name="dl"></param>
        private void AddItemPic(DataList dl)
        {
            // Same procedure as AddItem, but a row counts as filled only when its image button
            // carries an uploaded file name.
            var dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("itemContent");

            bool blnAddItem = true;
            for (var i = 0; i < dl.Items.Count; i++)
            {
                var ibtnPic = (ImageButton)dl.Items[i].FindControl("imgbtn");
                if (!string.IsNullOrWhiteSpace(ibtnPic.AlternateText))
                {
                    var dr = dt.NewRow();
                    dr[0] = (Char)(65 + dt.Rows.Count);
                    dr[1] = ibtnPic.AlternateText;
                    dt.Rows.Add(dr);
                }
                else { blnAddItem = false; break; }
            }
            if (blnAddItem)
            {
                var dr2 = dt.NewRow();
                dr2[0] = (Char)(65 + dt.Rows.Count);
                dr2[1] = "";
                dt.Rows.Add(dr2);

                dl.DataSource = dt;
                dl.DataBind();
            }
        }

        /// <summary>
        /// 图片事件
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DataList2ItemCommand(object source, DataListCommandEventArgs e)
        {
            // A null event argument would make the FindControl calls below fail, so it returns
            // early.
            if (e == null) return;
            var FileUpload1 = (FileUpload)e.Item.FindControl("FileUpload1");
            var imgbtn = (ImageButton)e.Item.FindControl("imgbtn");
            var btDel = (Button)e.Item.FindControl("btDel");

            switch (e.CommandName)
            {
                case "up":
                    // UploadFile stores the file under the questionnaire's folder and returns the
                    // stored name. An empty result means nothing was stored, so the preview and
                    // delete button are hidden.
                    imgbtn.AlternateText = DcClass1.UploadFile(FileUpload1, lbTitleid.Text);
                    if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                    {
                        btDel.Visible = true;
                        imgbtn.Visible = true;
                        // The preview goes through the image page, which receives the file's full
                        // path built from the storage root, "dc\\items\\", the questionnaire id
                        // and the file name, URL-encoded.
                        imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                    }
                    else
                    {
                        btDel.Visible = false;
                        imgbtn.Visible = false;
                        imgbtn.ImageUrl = "";
                    }
                    break;

                case "del":
                    if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                    {
                        // The file is removed at once and AlternateText is cleared.
                        // ItemsContentPic then skips this row, and AddItemPic refuses to add
                        // another row until it is refilled.
                        DcClass1.DelFile(lbTitleid.Text, imgbtn.AlternateText);
                        btDel.Visible = false;
                        imgbtn.Visible = false;
                        imgbtn.ImageUrl = "";
                        imgbtn.AlternateText = "";
                    }
                    break;
                case "img":
                    {
                        var url = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                        // The viewer page is opened in a new window by script written straight
                        // into the response.
                        Response.Write("<script>window.open('" + url + "','_blank')</script>");
                        break;
                    }
            }
        }

        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // A row bound with an existing file name shows its preview. Rows created blank by
            // CreateDataList or AddItemPic show none.
            var imgbtn = (ImageButton)e.Item.FindControl("imgbtn");
            if (imgbtn != null)
            {
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    imgbtn.Visible = true;
                    imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "dc\\items\\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                }
                else
                {
                    imgbtn.Visible = false;
                    imgbtn.ImageUrl = "";
                }
            }
        }
    }
}
