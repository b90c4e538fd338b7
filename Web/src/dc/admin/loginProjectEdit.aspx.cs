/*
 * Edits one question of a survey. Page_Load first requires a session object whose rank text names
 * a super or survey administrator. On the first request it copies the title id and question id
 * from the query string into labels, loads the survey title and the question's stem, flags,
 * remarks and type, and shows the option editor that matches the type. The labels lbTitleid,
 * lbProjectid and lbType carry that state across postbacks, and every later handler reads its ids
 * from them. Saving the question or editing an option row ends with a call to viewRbl1, which
 * re-reads the options from the business layer and rebinds the matching list.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public class loginProjectEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Controls declared in the page markup. The handlers look up controls inside the DataList
        /// item templates by name: lbItemId, lbItem and tbItem in the text option lists, and
        /// imgbtn, lbItemId, lbPid and FileUpload1 in DataList2.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Label lbTitle;
        protected Label lbTitleid;
        protected Label lbProjectid;
        protected TextBox tbAddField;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RadioButtonList rblNecessary;
        protected RadioButtonList rblRepeat;
        protected TextBox tbRemarks;
        protected Label lbType;
        protected Button btAddProject;
        protected Label lbAddMessage;
        protected Panel PlItems;
        protected DataList DataList1;
        protected Button btAddItem;
        protected Panel plMatrix;
        protected DataList DataListRows;
        protected Button btMatrixRows;
        protected DataList DataListColumns;
        protected Button btMatrixColumns;
        protected Panel plPic;
        protected DataList DataList2;
        protected Button btAddItemPic;
        protected Button back;

        /// <summary>
        /// 应用程序的公共函数
        /// </summary>
        private readonly lspublic lspub = new lspublic();

        /// <summary>
        /// 问卷文件操作自定义类
        /// </summary>
        private readonly DcClass DcClass1 = new DcClass();

        /// <summary>
        /// 访问标题表的接口
        /// </summary>
        private readonly DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        /// <summary>
        /// Used by the three text option command handlers to add, link, delete and update items.
        /// List loading and picture handling use the separate dcItemsBLL instance.
        /// </summary>
        private readonly DC.BLL.DCItems itemBLL = new DC.BLL.DCItems();
        /// <summary>
        /// 错误操作时，返回的数据集结果。
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();

        /// <summary>
        /// 操作完成返回内容
        /// </summary>
        private transitinfo trinfo = new transitinfo();

        /// <summary>
        /// 管理员实体类
        /// </summary>
        private mg mg = new mg();

        /// <summary>
        /// Reads and saves the question record itself, and links an uploaded picture to its option
        /// record through updateItem.
        /// </summary>
        private DC.BLL.DC_Project projectBLL = new DC.BLL.DC_Project();

        private DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();
        /// <summary>
        /// Runs the permission check on every request, including postbacks, before any handler
        /// runs. Initialisation happens only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检测管理权限
            if (Session["mg"] == null)
            {
                // With no session object the request is sent back to the admin login page.
                Response.Redirect("/admin/default.aspx");
            }

            mg = (mg)Session["mg"];

            // The check uses containment, not equality, so a rank string that holds either 超级管理员
            // (super administrator) or 问卷管理员 (survey administrator) among other text passes.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response stops the rest of the page from rendering after the alert
                // script, which moves the parent frame to the main page.
                Response.End();
                return;
            }

            #endregion
            // On postback the ids and type come back from the labels' view state, so they are not
            // read from the query string again.
            if (!Page.IsPostBack)
            {
                #region 检查从URL post过来的编号是否正确
                // Both dcid and projectid must be present and non-blank. If either is missing, an
                // alert is registered and the page is left uninitialised.
                if (string.IsNullOrWhiteSpace(Request.QueryString["dcid"]) || string.IsNullOrWhiteSpace(Request.QueryString["projectid"]))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('获取问卷标题错误。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }
                // The ids are kept in labels so that postback handlers can read them without the
                // query string.
                lbTitleid.Text = Request.QueryString["dcid"];
                lbProjectid.Text = Request.QueryString["projectid"];
                #endregion

                // Order matters: projectView fills lbType, and viewRbl1 reads it to choose which
                // option panel to bind.
                showTitle();
                projectView();
                viewRbl1(lbType.Text);

            }
        }
        #region 显示问卷题名表
        /// <summary>
        /// 显示问卷题名表，以便编写问卷的问题。
        /// </summary>
        private void showTitle()
        {

            // Looks up the survey title by the id in lbTitleid. A non-null strException marks a
            // failed read; the message is shown in an alert and lbTitle stays unset.
            dsinfo = titleBLL.selectTitle_id(lbTitleid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // No matching row means the survey is gone, so the parent frame is sent to the title
            // list.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('读取问卷异常。');window.parent.location.href='login_title.aspx'</script>");
                return;
            }

            lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
        }
        #endregion

        #region 根据ID显示题目
        /// <summary>
        /// Fills the question editor from the first row returned for lbProjectid: stem, required
        /// flag, repeat flag, remarks and type.
        /// </summary>
        private void projectView()
        {
            // Selections are cleared first because the code below selects exactly one item in each
            // list.
            rblNecessary.ClearSelection();
            rblRepeat.ClearSelection();

            dsinfo = projectBLL.selectProjectContent(lbProjectid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                // Redirect ends the request, so an unknown question id returns to the question
                // list of the same survey.
                Response.Redirect("login_project.aspx?dcid=" + lbTitleid.Text);
            }
            else
            {
                tbAddField.Text = dsinfo.ds.Tables[0].Rows[0]["projectname"].ToString();
                // The flags are stored as the text 是 (yes). That value selects the first list
                // item; anything else, including an empty value, selects the second.
                if (dsinfo.ds.Tables[0].Rows[0]["necessary"].ToString() == "是")
                {
                    rblNecessary.Items[0].Selected = true;
                }
                else
                {
                    rblNecessary.Items[1].Selected = true;
                }
                if (dsinfo.ds.Tables[0].Rows[0]["repeat"].ToString() == "是")
                {
                    rblRepeat.Items[0].Selected = true;
                }
                else
                {
                    rblRepeat.Items[1].Selected = true;
                }
                tbRemarks.Text = dsinfo.ds.Tables[0].Rows[0]["remarks"].ToString();
                // A remark stored as the HTML non-breaking-space entity is shown as an empty box.
                if (tbRemarks.Text == "&nbsp;") { tbRemarks.Text = ""; }

                // The stored type text drives viewRbl1 and is sent back unchanged when the
                // question is saved.
                lbType.Text = dsinfo.ds.Tables[0].Rows[0]["columntype"].ToString();
            }
        }
        #endregion

        #region 返回按钮

        protected void back_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_project.aspx?dcid=" + lbTitleid.Text);
        }

        #endregion
        /// <summary>
        /// Validates the stem, saves the question, then rebinds the option panel for the current
        /// type.
        /// </summary>
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            // The stems 人员编号 (staff number) and 人员姓名 (staff name) are refused, and the comparison
            // is made after trimming.
            if (tbAddField.Text.Trim() == "人员编号" || tbAddField.Text.Trim() == "人员姓名")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('题干不能为“人员编号”或“人员姓名”。')</script>");
                return;
            }
            // Length is measured after trimming: 990 characters pass and 991 are rejected.
            if (tbAddField.Text.Trim().Length > 990)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('题干字数不要超过1000。')</script>");
                return;
            }
            // Sends the selected values of both radio lists and the type read from lbType, so the
            // question type cannot be changed on this page.
            trinfo = projectBLL.updateField(lbProjectid.Text, rblNecessary.SelectedValue, rblRepeat.SelectedValue, lbType.Text, tbRemarks.Text.Trim(), tbAddField.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewRbl1(lbType.Text);
        }

        /// <summary>
        /// Shows one option panel by question type and binds it. Single, multiple and drop-down
        /// choices use PlItems with DataList1. Both matrix types use plMatrix with separate row and
        /// column lists. Both picture types use plPic with DataList2. Text and date show no panel.
        /// </summary>
        private void viewRbl1(string strType)
        {

            // Only these two panels are reset before the switch, so an unrecognised type leaves
            // plPic as it already was.
            PlItems.Visible = false;
            plMatrix.Visible = false;

            switch (strType)
            {
                case "文本":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = false;
                        plMatrix.Visible = false;
                        break;
                    }
                case "单选":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = true;
                        plMatrix.Visible = false;
                        setItem1(DataList1);
                        break;
                    }
                case "复选":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = true;
                        plMatrix.Visible = false;
                        setItem1(DataList1);
                        break;
                    }
                case "下拉菜单":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = true;
                        plMatrix.Visible = false;
                        setItem1(DataList1);
                        break;
                    }
                case "矩阵单选":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = false;
                        plMatrix.Visible = true;
                        // Rows and columns are fetched separately by the dimension text passed to
                        // the business layer, and each list is bound on its own.
                        setItem1(DataListRows, "Row");
                        setItem1(DataListColumns, "Column");
                        break;
                    }
                case "矩阵复选":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = false;
                        plMatrix.Visible = true;
                        setItem1(DataListRows, "Row");
                        setItem1(DataListColumns, "Column");
                        break;
                    }
                case "图片单选":
                    {
                        plPic.Visible = true;
                        PlItems.Visible = false;
                        plMatrix.Visible = false;
                        setItemPic(DataList2);
                        break;
                    }
                case "图片复选":
                    {
                        plPic.Visible = true;
                        PlItems.Visible = false;
                        plMatrix.Visible = false;
                        setItemPic(DataList2);
                        break;
                    }
                case "日期":
                    {
                        plPic.Visible = false;
                        PlItems.Visible = false;
                        plMatrix.Visible = false;
                        break;
                    }
            }
        }
        #region 显示项目的DataList
        /// <summary>
        /// Loads the current question's options for one matrix dimension into a table of letter,
        /// item id, stored text and editable text. lbItem and tbItem start equal, so the command
        /// handlers can detect an edit by comparing them.
        /// </summary>
        private void setItem1(DataList dl, string dimensional)
        {
            dsinfo = dcItemsBLL.selectProjectItems(lbProjectid.Text, dimensional);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("tbItem");
            // Both arrays are projected from the same table in the same row order, so index i
            // pairs each item id with its content.
            var itemcontent = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
            var itemid = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

            for (int i = 0; i < itemid.Length; i++)
            {
                DataRow dr = dt.NewRow();
                // The letter is 65 plus the number of rows already added: the first option gets
                // 'A' and the third gets 'C'.
                dr[0] = (char)(65 + dt.Rows.Count);
                dr[1] = itemid[i];
                dr[2] = itemcontent[i];
                dr[3] = itemcontent[i];
                dt.Rows.Add(dr);
            }

            dl.DataSource = dt;
            dl.DataBind();
        }
        /// <summary>
        /// Same table shape as the matrix overload, but it asks for the question's items without a
        /// dimension. Single, multiple and drop-down questions use it.
        /// </summary>
        private void setItem1(DataList dl)
        {
            dsinfo = dcItemsBLL.selectProjectItems(lbProjectid.Text);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("tbItem");
            var itemcontent = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
            var itemid = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();

            for (int i = 0; i < itemid.Length; i++)
            {
                DataRow dr = dt.NewRow();
                dr[0] = (char)(65 + dt.Rows.Count);
                dr[1] = itemid[i];
                dr[2] = itemcontent[i];
                dr[3] = itemcontent[i];
                dt.Rows.Add(dr);
            }

            dl.DataSource = dt;
            dl.DataBind();
        }

        /// <summary>
        /// Binds picture options. The content column holds the stored image file name, which
        /// DataList2_ItemDataBound turns into a preview, and the fourth column carries each item
        /// row's id as the row's pid.
        /// </summary>
        private void setItemPic(DataList dl)
        {
            dsinfo = dcItemsBLL.selectProjectItems(lbProjectid.Text);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("pId");
            var itemcontent = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemcontent")).ToArray();
            var itemid = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("itemid")).ToArray();
            // Field<int> requires the id column to hold integers with no nulls.
            var id = dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<int>("id")).ToArray();

            for (int i = 0; i < itemid.Length; i++)
            {
                DataRow dr = dt.NewRow();
                dr[0] = (char)(65 + dt.Rows.Count);
                dr[1] = itemid[i];
                dr[2] = itemcontent[i];
                dr[3] = id[i];
                dt.Rows.Add(dr);
            }

            dl.DataSource = dt;
            dl.DataBind();
        }
        #endregion
        #region 公差选项操作
        /// <summary>
        /// Acts on the row that raised the command by comparing its stored id and texts. A row with
        /// no id and non-blank text creates an item and links it to the question. A row with an id
        /// and blank text deletes the item. A row whose trimmed text differs from the loaded text
        /// is updated. Otherwise nothing is written. The list is then rebound from storage, so
        /// blank rows added by AddItem and never filled disappear.
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label lbItemId = (Label)e.Item.FindControl("lbItemId");
            Label lbItem = (Label)e.Item.FindControl("lbItem");
            TextBox tbItem = (TextBox)e.Item.FindControl("tbItem");
            #region 1
            if (string.IsNullOrWhiteSpace(lbItemId.Text))
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    // The result of AddItems is passed through OlderInfo.Old. Its strTable becomes
                    // the new item's key for AddProjectItems, which is given an empty dimension
                    // for plain lists.
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddItems(tbItem.Text.Trim()));
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddProjectItems(lbProjectid.Text, "", trinfo.strTable));
                }
            }
            else if (string.IsNullOrWhiteSpace(tbItem.Text))
            {
                trinfo = itemBLL.delItem(lbItemId.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // Comparing the loaded text with the trimmed box text means that pressing the
                // command on an unchanged row writes nothing.
                if (lbItem.Text != tbItem.Text.Trim())
                {
                    trinfo = itemBLL.updateItem(lbItemId.Text, tbItem.Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            #endregion
            viewRbl1(lbType.Text);
        }

        /// <summary>
        /// Same create, delete and update rules as DataList1_ItemCommand, but new items are linked
        /// with the Row dimension.
        /// </summary>
        protected void DataListRows_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label lbItemId = (Label)e.Item.FindControl("lbItemId");
            Label lbItem = (Label)e.Item.FindControl("lbItem");
            TextBox tbItem = (TextBox)e.Item.FindControl("tbItem");
            #region 1
            if (string.IsNullOrWhiteSpace(lbItemId.Text))
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddItems(tbItem.Text.Trim()));
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddProjectItems(lbProjectid.Text, "Row", trinfo.strTable));
                }
            }
            else if (string.IsNullOrWhiteSpace(tbItem.Text))
            {
                trinfo = itemBLL.delItem(lbItemId.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                if (lbItem.Text != tbItem.Text.Trim())
                {
                    trinfo = itemBLL.updateItem(lbItemId.Text, tbItem.Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            #endregion
            viewRbl1(lbType.Text);
        }

        /// <summary>
        /// Same rules again, with new items linked under the Column dimension.
        /// </summary>
        protected void DataListColumns_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label lbItemId = (Label)e.Item.FindControl("lbItemId");
            Label lbItem = (Label)e.Item.FindControl("lbItem");
            TextBox tbItem = (TextBox)e.Item.FindControl("tbItem");
            #region 1
            if (string.IsNullOrWhiteSpace(lbItemId.Text))
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddItems(tbItem.Text.Trim()));
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(itemBLL.AddProjectItems(lbProjectid.Text, "Column", trinfo.strTable));
                }
            }
            else if (string.IsNullOrWhiteSpace(tbItem.Text))
            {
                trinfo = itemBLL.delItem(lbItemId.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                if (lbItem.Text != tbItem.Text.Trim())
                {
                    trinfo = itemBLL.updateItem(lbItemId.Text, tbItem.Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            #endregion
            viewRbl1(lbType.Text);
        }
        #endregion

        #region 增加选项
        protected void btAddItem_Click(object sender, EventArgs e)
        {
            AddItem(DataList1);
        }

        protected void btMatrixRows_Click(object sender, EventArgs e)
        {
            AddItem(DataListRows);
        }

        protected void btMatrixColumns_Click(object sender, EventArgs e)
        {
            AddItem(DataListColumns);
        }

        /// <summary>
        /// Rebinds the list from storage first, then copies each bound row's id, loaded text and
        /// text-box text into a new table and appends one blank row to type into. Because of that
        /// rebind, the copied rows hold the stored texts, and unsaved edits in other rows are not
        /// carried over.
        /// </summary>
        private void AddItem(DataList dl)
        {

            viewRbl1(lbType.Text);


            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("tbItem");
            bool result = true;
            for (int i = 0; i < dl.Items.Count; i++)
            {
                Label _lbItemId = (Label)dl.Items[i].FindControl("lbItemId");
                Label _lbItem = (Label)dl.Items[i].FindControl("lbItem");
                TextBox _tbItem = (TextBox)dl.Items[i].FindControl("tbItem");
                // A row with an empty text box stops the copy. The list is then left as viewRbl1
                // bound it, with no blank row added.
                if (!string.IsNullOrWhiteSpace(_tbItem.Text))
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = (char)(65 + dt.Rows.Count);
                    dr[1] = _lbItemId.Text.Trim();
                    dr[2] = _lbItem.Text.Trim();
                    dr[3] = _tbItem.Text.Trim();
                    dt.Rows.Add(dr);
                }
                else
                {
                    result = false;
                    break;
                }
            }
            if (result)
            {
                DataRow dr = dt.NewRow();
                // The blank row takes the next letter: with options A, B and C already present it
                // gets 'D'.
                dr[0] = (char)(65 + dt.Rows.Count);
                // An empty id marks the row as new, so the item command handler creates an item
                // instead of updating one.
                dr[1] = "";
                dt.Rows.Add(dr);
                dl.DataSource = dt;
                dl.DataBind();
            }
        }
        #endregion
        #region 图片选项
        private string ItemsContentPic(DataList dl)
        {
            string str = "";
            System.Text.StringBuilder items = new System.Text.StringBuilder();
            for (int i = 0; i < dl.Items.Count; i++)
            {
                ImageButton img = (ImageButton)dl.Items[i].FindControl("imgbtn");
                //获取内容不为空的项
                if (!string.IsNullOrWhiteSpace(img.AlternateText))
                {
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(dcItemsBLL.AddItems(img.AlternateText));
                    if (trinfo.strException != null)
                    {
                        return str;
                    }

                    items.Append(trinfo.strTable + "|");
                }
            }
            if (items.Length == 0)
            {
                return str;
            }
            str = items.ToString().TrimEnd('|');
            return str;
        }

        /// <summary>
        /// Dispatches on the command name of a picture row. "up" stores an uploaded file and links
        /// it to the row's option record, and "img" opens the stored picture in a new window.
        /// </summary>
        protected void DataList2_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (e != null)
            {
                Label lbPid = (Label)e.Item.FindControl("lbPid");
                FileUpload uploadFile = (FileUpload)e.Item.FindControl("FileUpload1");
                ImageButton img = (ImageButton)e.Item.FindControl("imgbtn");
                switch (e.CommandName)
                {
                    case "up":
                        {
                            // The returned file name is kept in the image button's AlternateText,
                            // which DataList2_ItemDataBound and AddItemPic later read. A blank
                            // result hides the button.
                            img.AlternateText = DcClass1.UploadFile(uploadFile, lbTitleid.Text);
                            if (!string.IsNullOrWhiteSpace(img.AlternateText))
                            {
                                img.Visible = true;
                                // The preview URL hands the URL-encoded server path to
                                // /share/img.aspx. The path is built from filemappath, the
                                // dc\items folder, the survey id and the file name.
                                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + img.AlternateText);
                                // The file name is saved as a new item, and updateItem then points
                                // the record named by lbPid at the new item key taken from
                                // strTable.
                                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(dcItemsBLL.AddItems(img.AlternateText));
                                if (trinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                    return;
                                }
                                trinfo = projectBLL.updateItem(lbPid.Text, trinfo.strTable);
                                if (trinfo.strException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                    return;
                                }
                            }
                            else
                            {
                                img.Visible = false;
                                img.ImageUrl = "";
                            }
                            break;
                        }
                    case "del":
                        {
                            break;
                        }
                    case "img":
                        {
                            // Builds the same encoded path as the preview and opens it through
                            // /share/imgshow.aspx with a script written into the response.
                            string picpath = Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + img.AlternateText);
                            string imgshow = "/share/imgshow.aspx?imgurl=" + picpath;
                            Response.Write("<script>window.open('" + imgshow + "','_blank')</script>");
                            break;
                        }
                }

            }
        }
        /// <summary>
        /// Runs for each bound picture row. A row whose image button has a file name in
        /// AlternateText shows a preview from the survey's item folder; a row without one, such as
        /// the blank row from AddItemPic, hides the button.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {


            ImageButton img = (ImageButton)e.Item.FindControl("imgbtn");
            // Items whose template has no imgbtn are skipped.
            if (img != null)
            {
                if (!string.IsNullOrWhiteSpace(img.AlternateText))
                {
                    img.Visible = true;
                    img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "dc\\items\\" + lbTitleid.Text + "\\" + img.AlternateText);
                }
                else
                {
                    img.Visible = false;
                    img.ImageUrl = "";
                }
            }
        }

        protected void DataList2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        protected void btAddItemPic_Click(object sender, EventArgs e)
        {
            AddItemPic(DataList2);
        }

        /// <summary>
        /// Copies the displayed picture rows (letter, item id, file name, pid) into a new table and
        /// appends one blank row for a new upload. Unlike AddItem it does not reload from storage
        /// first, so it works from the control values restored on postback.
        /// </summary>
        private void AddItemPic(DataList dl)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("pId");
            bool result = true;
            for (int i = 0; i < dl.Items.Count; i++)
            {
                ImageButton img = (ImageButton)dl.Items[i].FindControl("imgbtn");
                // The as casts leave missing labels null, and these become empty strings in the
                // row below.
                Label _lbItemId = dl.Items[i].FindControl("lbItemId") as Label;
                Label _lbPid = dl.Items[i].FindControl("lbPid") as Label;

                // A row with no picture stops the copy and leaves the list unchanged, so a second
                // blank row is not added while one is still unused.
                if (!string.IsNullOrWhiteSpace(img.AlternateText))
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = (char)(65 + dt.Rows.Count);
                    dr[1] = _lbItemId == null ? "" : _lbItemId.Text;
                    dr[2] = img.AlternateText;
                    dr[3] = _lbPid == null ? "" : _lbPid.Text;
                    dt.Rows.Add(dr);
                }
                else
                {
                    result = false;
                    break;
                }
            }
            if (result)
            {
                DataRow dr = dt.NewRow();
                // With pictures A and B bound, the new row gets 'C' and an empty id.
                dr[0] = (char)(65 + dt.Rows.Count);
                dr[1] = "";
                dt.Rows.Add(dr);
                dl.DataSource = dt;
                dl.DataBind();
            }
        }
        #endregion
    }
}
