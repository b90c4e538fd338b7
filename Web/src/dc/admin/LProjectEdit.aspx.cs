/*
 * Lets a signed-in administrator edit one survey question and its answer options. On the first
 * request, the survey and question ids from the query string are HTML-encoded into labels.
 * ProjectView then fills the stem, the two flags, the remarks and lbType from the stored row, and
 * ViewRbl1 uses lbType to choose which panel shows and which DataLists are bound. Later postbacks
 * read those labels as shared state. The item-command handlers add, delete or rename one option
 * and then call ViewRbl1 to rebind, while AddItem and AddItemPic only append a blank row on the
 * page that the row's own command later stores.
 */
using System;
using System.Data;
using System.Linq;

namespace Web.dc.admin
{
    public partial class LProjectEdit : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSManager ManagerBLL = new GARTATRO.BLL.LSManager();
        readonly LsClass LsC = new LsClass();
        readonly DcClass DcClass1 = new DcClass();
        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        readonly DC.BLL.DCItems itemBLL = new DC.BLL.DCItems();

        /// <summary>
        /// dsinfo, trinfo and mg are shared per-request holders: each query or update call
        /// overwrites dsinfo or trinfo, so every caller checks StrException right after its own
        /// call before reading Ds or RowId.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();
        /// <summary>
        /// itemBLL and dcItemsBLL are two separate DCItems instances; the item-command handlers use
        /// itemBLL, while the list loaders and the picture upload use dcItemsBLL.
        /// </summary>
        readonly DC.BLL.DCItems dcItemsBLL = new DC.BLL.DCItems();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so the cast and the
            // calls below run only when the session holds a manager object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            ManagerBLL.SelectRankArr(mg.MgLogin);
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            // The ids are read only on the first request; postbacks rely on lbTitleid, lbProjectid
            // and lbType keeping their text in view state.
            if (!IsPostBack)
            {
                string strTitleid = Request.QueryString["dcid"];
                string strProjectid = Request.QueryString["projectid"];
                // Both ids are required; if either is missing or blank, an alert is queued and the
                // method returns before any label is filled, so nothing is loaded.
                if (string.IsNullOrWhiteSpace(strTitleid) || string.IsNullOrWhiteSpace(strProjectid))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('获取问卷标题错误。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }
                // The encoded values are what every later query, redirect and image path uses, so
                // query-string text reaches the data layer in its HTML-encoded form.
                lbTitleid.Text = Server.HtmlEncode(strTitleid);
                lbProjectid.Text = Server.HtmlEncode(strProjectid);
                lbTitle.Text = titleBLL.GetTitle(lbTitleid.Text);
                // ProjectView must run first because it sets lbType, which ViewRbl1 reads to pick
                // the panels and lists.
                ProjectView();
                ViewRbl1(lbType.Text);
            }
        }

        /// <summary>
        /// 查看题目
        /// </summary>
        private void ProjectView()
        {
            // Selections are cleared first so that setting Selected on one item below leaves it
            // the only selection; each list is expected to hold at least two items, index 0
            // standing for "是".
            rblNecessary.ClearSelection();
            rblRepeat.ClearSelection();

            //显示题目
            dsinfo = projectBLL.SelecttContent(lbProjectid.Text);
            // On a data-layer error the message is shown as an alert, and the text boxes, labels
            // and lbType keep what they had.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // An unknown question id yields no rows and sends the user back to the question list
            // of the survey; only the first row is read below.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Redirect("LProject.aspx?dcid=" + lbTitleid.Text);
            }
            tbAddField.Text = dsinfo.Ds.Tables[0].Rows[0]["projectname"].ToString();
            // A stored flag of "是" selects the first item, and any other value, including an empty
            // one, selects the second. For example, necessary = "否" selects Items[1].
            if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["necessary"].ToString(), "是", StringComparison.Ordinal))
            {
                rblNecessary.Items[0].Selected = true;
            }
            else
            {
                rblNecessary.Items[1].Selected = true;
            }
            if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["repeat"].ToString(), "是", StringComparison.Ordinal))
            {
                rblRepeat.Items[0].Selected = true;
            }
            else
            {
                rblRepeat.Items[1].Selected = true;
            }
            tbRemarks.Text = dsinfo.Ds.Tables[0].Rows[0]["remarks"].ToString();
            // A remarks value stored as the literal "&nbsp;" shows as an empty box, so saving the
            // question again without editing writes "" in its place.
            if (string.Equals(tbRemarks.Text, "&nbsp;", StringComparison.Ordinal))
            {
                tbRemarks.Text = "";
            }
            // lbType holds the question type string that ViewRbl1 switches on and that
            // BtAddProjectClick writes back unchanged.
            lbType.Text = dsinfo.Ds.Tables[0].Rows[0]["columntype"].ToString();
        }

        /// <summary>
        /// 返回题目管理
        /// </summary>
        protected void BackClick(object sender, EventArgs e)
        {
            // Returns to the question list of the same survey, using the encoded survey id kept in
            // lbTitleid.
            Response.Redirect("LProject.aspx?dcid=" + lbTitleid.Text);
        }

        /// <summary>
        /// 修改题干
        /// </summary>
        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            // Both reserved stems are compared after trimming, so a stem of " 人员姓名 " with
            // surrounding spaces is rejected as well.
            if (string.Equals(tbAddField.Text.Trim(), "人员编号", StringComparison.Ordinal) || string.Equals(tbAddField.Text.Trim(), "人员姓名", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('题干不能为“人员编号”或“人员姓名”。')</script>");
                return;
            }
            // Length is counted after trimming: a 990-character stem passes and a 991-character
            // stem is rejected.
            if (tbAddField.Text.Trim().Length > 990)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('题干字数不要超过1000。')</script>");
                return;
            }

            // The update sends the selected values of both radio lists, the unchanged type from
            // lbType, and the trimmed remarks and stem.
            trinfo = projectBLL.Up(lbProjectid.Text, rblNecessary.SelectedValue, rblRepeat.SelectedValue, lbType.Text, tbRemarks.Text.Trim(), tbAddField.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Only the option lists are rebound after saving, which also drops any blank row added
            // by AddItem or AddItemPic that was not yet stored.
            ViewRbl1(lbType.Text);
        }

        #region       Rbl

        /// <summary>
        /// 展示当前类型数据
        /// </summary>
        private void ViewRbl1(string strType)
        {
            // PlItems and plMatrix are hidden before the switch, so a type string that matches no
            // case shows neither list; plPic is not touched in that case and keeps whatever
            // visibility it had.
            PlItems.Visible = false;
            plMatrix.Visible = false;

            switch (strType)
            {
                // Text and date questions have no options, so every panel stays hidden and no list
                // is bound.
                case "文本":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    break;
                // The three plain choice types share DataList1, bound through the overload that
                // passes no dimension.
                case "单选":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;

                    SetItem1(DataList1);
                    break;
                case "复选":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;

                    SetItem1(DataList1);
                    break;
                case "下拉菜单":
                    plPic.Visible = false;
                    PlItems.Visible = true;
                    plMatrix.Visible = false;

                    SetItem1(DataList1);
                    break;
                // Both matrix types bind two lists for the same question: rows are read with
                // dimension "Row" and columns with "Column", the same strings the row and column
                // command handlers store with new options.
                case "矩阵单选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;

                    SetItem1(DataListRows, "Row");
                    SetItem1(DataListColumns, "Column");
                    break;
                case "矩阵复选":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = true;

                    SetItem1(DataListRows, "Row");
                    SetItem1(DataListColumns, "Column");
                    break;
                // Both picture types bind DataList2 through SetItemPic, whose rows carry the id
                // the upload command needs.
                case "图片单选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;

                    SetItemPic(DataList2);
                    break;
                case "图片复选":
                    plPic.Visible = true;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;

                    SetItemPic(DataList2);
                    break;
                case "日期":
                    plPic.Visible = false;
                    PlItems.Visible = false;
                    plMatrix.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// 设置题目项目 单选，复选 下拉菜单
        /// </summary>
        private void SetItem1(System.Web.UI.WebControls.DataList dl, string dimensional)
        {
            // Reads the options of this question for one dimension; on error the alert is queued
            // and the list keeps its previous binding.
            dsinfo = dcItemsBLL.SelectProjectItems(lbProjectid.Text, dimensional);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            System.Data.DataTable dt = new System.Data.DataTable();

            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("tbItem");

            // Both projections walk the same table in the same row order, so index i in the two
            // arrays refers to the same option.
            var itemContents = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                               select d.Field<string>("itemcontent");
            var itemId = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                         select d.Field<string>("itemid");

            string[] strItemContent = itemContents.ToArray();
            string[] strItemId = itemId.ToArray();
            for (var i = 0; i < strItemId.Length; i++)
            {
                var item = dt.NewRow();
                // The display id is a letter taken from the running row count: 65 is 'A', so the
                // first option gets 'A', the second 'B' and the third 'C'.
                item[0] = (char)(65 + dt.Rows.Count);
                item[1] = strItemId[i];
                item[2] = strItemContent[i];
                // The content is stored twice: lbItem keeps the saved text and tbItem is the
                // editable copy, so the command handlers can tell a rename from an unchanged row
                // by comparing the two.
                item[3] = strItemContent[i];
                dt.Rows.Add(item);
            }
            dl.DataSource = dt;
            dl.DataBind();
        }
        /// <summary>
        /// Builds the same table shape as the overload above, but the query is given only the
        /// question id, with no dimension; it serves the single, multiple and dropdown types.
        /// </summary>
        private void SetItem1(System.Web.UI.WebControls.DataList dl)
        {
            dsinfo = dcItemsBLL.SelectProjectItems(lbProjectid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            System.Data.DataTable dt = new System.Data.DataTable();

            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("tbItem");

            var itemContents = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                               select d.Field<string>("itemcontent");
            var itemId = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                         select d.Field<string>("itemid");

            string[] strItemContent = itemContents.ToArray();
            string[] strItemId = itemId.ToArray();
            for (var i = 0; i < strItemId.Length; i++)
            {
                var item = dt.NewRow();
                item[0] = (char)(65 + dt.Rows.Count);
                item[1] = strItemId[i];
                item[2] = strItemContent[i];
                item[3] = strItemContent[i];
                dt.Rows.Add(item);
            }
            dl.DataSource = dt;
            dl.DataBind();
        }
        /// <summary>
        /// 设置题目 图片选项
        /// </summary>
        private void SetItemPic(System.Web.UI.WebControls.DataList dl)
        {
            // Picture options use the same query as the plain options; here itemcontent is the
            // stored image file name.
            dsinfo = dcItemsBLL.SelectProjectItems(lbProjectid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            System.Data.DataTable dt = new System.Data.DataTable();

            dt.Columns.Add("id");
            dt.Columns.Add("lbItemId");
            dt.Columns.Add("lbItem");
            dt.Columns.Add("pId");

            var itemContents = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                               select d.Field<string>("itemcontent");
            var itemId = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                         select d.Field<string>("itemid");
            // The integer id column is kept per row as pId; AddItemPic reads it back from lbPid,
            // and the upload command passes lbPid's text to projectBLL.UpdateItem to attach a new
            // image.
            var Ids = from d in dsinfo.Ds.Tables[0].AsEnumerable()
                      select d.Field<int>("id");

            string[] strItemContent = itemContents.ToArray();
            string[] strItemId = itemId.ToArray();
            int[] id = Ids.ToArray();
            for (var i = 0; i < strItemId.Length; i++)
            {
                var item = dt.NewRow();
                item[0] = (char)(65 + dt.Rows.Count);
                item[1] = strItemId[i];
                item[2] = strItemContent[i];
                item[3] = id[i];
                dt.Rows.Add(item);
            }
            dl.DataSource = dt;
            dl.DataBind();
        }
        #endregion

        #region  删除跟修改选项内容

        protected void DataList1ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // The three controls come from the clicked row's template; a row appended by AddItem
            // has an empty lbItemId.
            System.Web.UI.WebControls.Label LbItemId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItemId");
            System.Web.UI.WebControls.Label lbItem = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItem");
            System.Web.UI.WebControls.TextBox tbItem = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbItem");


            // Dispatch on row state: no id with text adds an option, an id with blank text deletes
            // it, and an id with changed text renames it; a blank new row or an unchanged existing
            // row writes nothing and is only rebound.
            if (string.IsNullOrWhiteSpace(LbItemId.Text))//增加选项
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = itemBLL.AddItems(tbItem.Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // The option is first created on its own and then linked to this question by
                    // the returned RowId; the empty dimension string sets these links apart from
                    // the "Row" and "Column" links the matrix handlers add.
                    trinfo = itemBLL.AddProjectItems(lbProjectid.Text, "", trinfo.RowId);
                }
            }
            else
            {
                // Clearing an existing option's box is how the user deletes it; DelItem receives
                // only the option id.
                if (string.IsNullOrWhiteSpace(tbItem.Text))//删除选项
                {
                    trinfo = itemBLL.DelItem(LbItemId.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else//修改
                {
                    // lbItem still holds the text as bound, so comparing it with the trimmed box
                    // skips the update when only surrounding whitespace changed.
                    if (!string.Equals(lbItem.Text, tbItem.Text.Trim(), StringComparison.Ordinal))
                    {
                        trinfo = itemBLL.UpdateItem(LbItemId.Text, tbItem.Text.Trim());
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            // Rebinding after every command shows the stored state and drops any other blank row
            // that was not saved.
            ViewRbl1(lbType.Text);
        }

        protected void DataListRows_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // Same add, delete and rename rules as DataList1ItemCommand, applied to the matrix
            // rows list.
            System.Web.UI.WebControls.Label LbItemId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItemId");
            System.Web.UI.WebControls.Label lbItem = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItem");
            System.Web.UI.WebControls.TextBox tbItem = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbItem");

            if (string.IsNullOrWhiteSpace(LbItemId.Text))//增加选项
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = itemBLL.AddItems(tbItem.Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // New row options are linked with dimension "Row", matching what
                    // SetItem1(DataListRows, "Row") reads back.
                    trinfo = itemBLL.AddProjectItems(lbProjectid.Text, "Row", trinfo.RowId);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tbItem.Text))//删除选项
                {
                    trinfo = itemBLL.DelItem(LbItemId.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else//修改
                {
                    if (!string.Equals(lbItem.Text, tbItem.Text.Trim(), StringComparison.Ordinal))
                    {
                        trinfo = itemBLL.UpdateItem(LbItemId.Text, tbItem.Text.Trim());
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            ViewRbl1(lbType.Text);
        }
        protected void DataListColumns_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // Same rules again, applied to the matrix columns list.
            System.Web.UI.WebControls.Label LbItemId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItemId");
            System.Web.UI.WebControls.Label lbItem = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItem");
            System.Web.UI.WebControls.TextBox tbItem = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbItem");

            if (string.IsNullOrWhiteSpace(LbItemId.Text))//增加选项
            {
                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    trinfo = itemBLL.AddItems(tbItem.Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // Linked with "Column" so that SetItem1(DataListColumns, "Column") lists the
                    // new option.
                    trinfo = itemBLL.AddProjectItems(lbProjectid.Text, "Column", trinfo.RowId);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tbItem.Text))//删除选项
                {
                    trinfo = itemBLL.DelItem(LbItemId.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else//修改
                {
                    if (!string.Equals(lbItem.Text, tbItem.Text.Trim(), StringComparison.Ordinal))
                    {
                        trinfo = itemBLL.UpdateItem(LbItemId.Text, tbItem.Text.Trim());
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            ViewRbl1(lbType.Text);
        }

        #endregion 

        #region  增加选项项目 单行

        /// <summary>
        /// 增加选项 项目
        /// </summary>
        protected void BtAddItemClick(object sender, EventArgs e)
        {
            // The three add buttons differ only in which list receives the extra row.
            AddItem(DataList1);
        }

        /// <summary>
        /// 增加选项 矩阵行项目
        /// </summary>
        protected void BtMatrixRowsClick(object sender, EventArgs e)
        {
            AddItem(DataListRows);
        }

        /// <summary>
        /// 增加选项 矩阵列项目
        /// </summary>
        protected void BtMatrixColumnsClick(object sender, EventArgs e)
        {
            AddItem(DataListColumns);
        }
        private void AddItem(System.Web.UI.WebControls.DataList dl)
        {
            // ViewRbl1 rebinds every list for the current type first, so the loop below reads the
            // rows as just rebound rather than as they were posted.
            ViewRbl1(lbType.Text);


            System.Data.DataTable tables = new System.Data.DataTable();

            tables.Columns.Add("id");
            tables.Columns.Add("lbItemId");
            tables.Columns.Add("lbItem");
            tables.Columns.Add("tbItem");

            bool isConformity = true;//判断是否符合条件
            // The rows are copied into a new table with the same four columns SetItem1 builds,
            // relettered from 'A'.
            for (var i = 0; i < dl.Items.Count; i++)
            {
                System.Web.UI.WebControls.Label LbItemId = (System.Web.UI.WebControls.Label)dl.Items[i].FindControl("lbItemId");
                System.Web.UI.WebControls.Label lbItem = (System.Web.UI.WebControls.Label)dl.Items[i].FindControl("lbItem");
                System.Web.UI.WebControls.TextBox tbItem = (System.Web.UI.WebControls.TextBox)dl.Items[i].FindControl("tbItem");

                if (!string.IsNullOrWhiteSpace(tbItem.Text))
                {
                    var item = tables.NewRow();
                    item[0] = (char)(65 + tables.Rows.Count);
                    item[1] = LbItemId.Text.Trim();
                    item[2] = lbItem.Text.Trim();
                    item[3] = tbItem.Text.Trim();
                    tables.Rows.Add(item);
                }
                else
                {
                    // A row with a blank box means an empty entry is already present; the loop
                    // stops, no row is added, and the list stays as ViewRbl1 bound it.
                    isConformity = false;//如果项目标题中空一行就不符合要求
                    break;
                }
            }
            if (isConformity)//符合要求显示增加条信息
            {
                //增加一条
                var item = tables.NewRow();
                // Example: with two saved options A and B, the appended row gets the letter 'C'.
                item[0] = (char)(65 + tables.Rows.Count);
                // The empty lbItemId marks the row as new, which the item-command handlers treat
                // as an add once its box is filled; lbItem and tbItem are left null and show as
                // empty.
                item[1] = "";
                tables.Rows.Add(item);

                dl.DataSource = tables;
                dl.DataBind();
            }
        }
        #endregion

        #region   增加选项项目  多条
        protected void DataList2ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // Every branch below acts only on the controls of the clicked row.
            if (e != null)
            {
                System.Web.UI.WebControls.Label LbItemId = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbItemId");
                System.Web.UI.WebControls.Label lbPid = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbPid");
                System.Web.UI.WebControls.FileUpload FileUpload1 = (System.Web.UI.WebControls.FileUpload)e.Item.FindControl("FileUpload1");
                System.Web.UI.WebControls.ImageButton imgbtn = (System.Web.UI.WebControls.ImageButton)e.Item.FindControl("imgbtn");

                switch (e.CommandName)
                {
                    case "up":
                        // UploadFile receives the row's FileUpload and the survey id and returns a
                        // file name; that name is kept in the image button's AlternateText, which
                        // AddItemPic and DataList2_ItemDataBound read as the option's content.
                        imgbtn.AlternateText = DcClass1.UploadFile(FileUpload1, lbTitleid.Text);
                        if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                        {
                            imgbtn.Visible = true;
                            // The preview URL carries the full server path, built from
                            // FileMappath, the dc\items folder, the survey id and the file name,
                            // URL-encoded as one query value.
                            imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"dc\items\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);

                            // A non-empty name is stored as a new option, and its RowId is written
                            // through the id held in lbPid; each failure alerts and stops before
                            // the next call.
                            trinfo = dcItemsBLL.AddItems(imgbtn.AlternateText);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                            trinfo = projectBLL.UpdateItem(lbPid.Text, trinfo.RowId);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                        else
                        {
                            // An empty name hides the button and clears its URL, and nothing is
                            // stored.
                            imgbtn.Visible = false;
                            imgbtn.ImageUrl = "";
                        }
                        break;
                    case "del":

                        break;
                    case "img":
                        // The same path as the upload preview is handed to imgshow.aspx, and a
                        // script written into the response opens it in a new window.
                        string goView = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"dc\items\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                        Response.Write("<script>window.open('" + goView + "','_blank')</script>");
                        break;
                }
            }
        }
        protected void DataList2_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton imgbtn = (System.Web.UI.WebControls.ImageButton)e.Item.FindControl("imgbtn");
            // The null check skips list items whose template has no image button.
            if (imgbtn != null)
            {
                // This runs on every bind, so a row with a file name shows its image and a blank
                // row appended by AddItemPic stays hidden.
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    imgbtn.Visible = true;
                    imgbtn.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"dc\items\" + lbTitleid.Text + "\\" + imgbtn.AlternateText);
                }
                else
                {
                    imgbtn.Visible = false;
                    imgbtn.ImageUrl = "";
                }
            }
        }
        protected void DataList2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 增加图片选项
        /// </summary>
        protected void BtAddItemPicClick(object sender, EventArgs e)
        {
            AddItemPic(DataList2);
        }
        /// <summary>
        /// Unlike AddItem, this does not rebind first; it copies the rows as they are on the posted
        /// page.
        /// </summary>
        private void AddItemPic(System.Web.UI.WebControls.DataList dl)
        {
            System.Data.DataTable tables = new System.Data.DataTable();

            tables.Columns.Add("id");
            tables.Columns.Add("lbItemId");
            tables.Columns.Add("lbItem");
            tables.Columns.Add("pId");

            bool isConformity = true;//判断是否符合条件
            for (var i = 0; i < dl.Items.Count; i++)
            {
                System.Web.UI.WebControls.ImageButton imgbtn = (System.Web.UI.WebControls.ImageButton)dl.Items[i].FindControl("imgbtn");

                // A row counts as filled once its image button holds a file name; the first row
                // without one stops the copy, and no row is added.
                if (!string.IsNullOrWhiteSpace(imgbtn.AlternateText))
                {
                    var item = tables.NewRow();
                    item[0] = (char)(65 + tables.Rows.Count);
                    // lbItemId and lbPid are carried over so the copied rows keep their ids after
                    // the list is rebound.
                    item[1] = ((System.Web.UI.WebControls.Label)dl.Items[i].FindControl("lbItemId")).Text;
                    item[2] = imgbtn.AlternateText;
                    item[3] = ((System.Web.UI.WebControls.Label)dl.Items[i].FindControl("lbPid")).Text;
                    tables.Rows.Add(item);
                }
                else
                {
                    isConformity = false;//如果项目标题中空一行就不符合要求
                    break;
                }
            }
            if (isConformity)//符合要求显示增加条信息
            {
                //增加一条
                var item = tables.NewRow();
                item[0] = (char)(65 + tables.Rows.Count);
                // The new row has an empty file name, so DataList2_ItemDataBound hides its image;
                // its lbItemId and pId stay null.
                item[2] = "";
                tables.Rows.Add(item);

                dl.DataSource = tables;
                dl.DataBind();
            }
        }
        #endregion
    }
}
