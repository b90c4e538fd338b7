/*
 * Runs a CMS admin page that manages a tree of channels: it builds the channel tree, shows the
 * selected channel and its child channels, and adds, edits, deletes, reorders and generates files
 * for channels. Page_Load checks the session user and permissions, then on first load builds the
 * tree, shows the "index" channel and fills three template dropdowns. SelectChannel binds
 * GvChannel with the current channel in its first row and, when that channel's flag is "是", lists
 * its children in GridView1 through SelectChannelmanager. Most handlers read ids, codes and
 * ordering values back out of those grids by cell position. They then refresh by calling
 * SelectChannel with GvChannel's first-row code, and CreateTree. Results from the business layer
 * arrive in the shared trinfo and dsinfo fields, and any StrException is shown as a browser alert
 * before the handler returns.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.UI;

namespace Web.cms
{
    public partial class LChannel : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CMSClass CMSClass1 = new CMSClass();
        private readonly CMS.BLL.CMSContent CMSContentBLL = new CMS.BLL.CMSContent();
        private readonly CMS.BLL.CMSChannel CMSChannelBLL = new CMS.BLL.CMSChannel();
        private readonly CMS.BLL.CmsTemplate CmsTemplateBLL = new CMS.BLL.CmsTemplate();
        /// <summary>
        /// Holds the result of the latest insert, update or delete call; every handler checks its
        /// StrException right after the call and before using anything else.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Holds the result of the latest query, and each loader overwrites it, so it must be read
        /// before the next loader runs.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced on every request by the user object stored in Session["mg"].
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user in the session the page redirects;
            // Response.Redirect(string) ends the response, so the cast below is only reached when
            // the session value exists.
            if (Session["mg"]==null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "CMS", mg.MgLogin, mg.MgRank);
            // The tree, the channel grids and the dropdowns are built only on the first GET. On
            // postbacks their contents come back from view state, and handlers refresh them
            // explicitly after a change.
            if (!Page.IsPostBack)
            {
                CreateTree();
                SelectChannel("index");
                // Each dropdown is filled from templates of one type, so the channel and content
                // dropdowns in the edit form and the index dropdown each list only matching
                // templates.
                ViewTemplate("channel", DdlChannelTemplate);
                ViewTemplate("content", DdlContentTemplate);
                ViewTemplate("index", DdlTemplateIndex);
            }
        }
        /// <summary>
        /// Binds a dropdown to the templates of the given type, showing the template name and
        /// posting the file name as the value. On a query error it alerts and leaves the list
        /// unbound.
        /// </summary>
        private void ViewTemplate(string TemplateType, System.Web.UI.WebControls.DropDownList Ddl)
        {
            dsinfo = CmsTemplateBLL.Select(TemplateType);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            Ddl.DataSource = dsinfo.Ds.Tables[0];
            Ddl.DataTextField = "templatename";
            // The file name is the value, which is why GridView1RowCommand selects an item by
            // matching a channel's templatechannel or templatecontent column against it.
            Ddl.DataValueField = "filename";
            Ddl.DataBind();
        }
        /// <summary>
        /// Rebuilds TreeView2 from all channels: rows whose grade is "0" become expanded roots, and
        /// every other row is hung under the node whose code equals its parentmenu.
        /// </summary>
        public void CreateTree()
        {
            TreeView2.Nodes.Clear();
            dsinfo = CMSChannelBLL.SelectChannel();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataTable dtChannel = dsinfo.Ds.Tables[0];
            // Maps channel code to tree node so each child can find its parent. Codes must be
            // unique, because SortedList.Add throws on a duplicate key.
            var nodeList = new SortedList();
            var emptyNode = new System.Web.UI.WebControls.TreeNode();
            if (dtChannel.Rows.Count > 0)
            {
                // Rows are handled in result order, so a parent row has to come before its
                // children. Otherwise IndexOfKey returns -1 and GetByIndex(-1) throws
                // ArgumentOutOfRangeException.
                for (int i=0;i<dtChannel.Rows.Count;i++)
                {
                    if (dtChannel.Rows[i]["grade"].ToString() == "0")
                    {
                        var rootNode = new System.Web.UI.WebControls.TreeNode
                        {
                            Text = dtChannel.Rows[i]["channelname"].ToString(),
                            Value = dtChannel.Rows[i]["channelcode"].ToString(),
                            Expanded = true
                        };
                        nodeList.Add(rootNode.Value, rootNode);
                        TreeView2.Nodes.Add(rootNode);
                    }
                    else
                    {
                        var parentNode = (System.Web.UI.WebControls.TreeNode)nodeList.GetByIndex(nodeList.IndexOfKey(dtChannel.Rows[i]["parentmenu"].ToString()));
                        var childNode = new System.Web.UI.WebControls.TreeNode
                        {
                            Text = dtChannel.Rows[i]["channelname"].ToString(),
                            Value = dtChannel.Rows[i]["channelcode"].ToString(),
                            Expanded = false
                        };
                        // The node whose code is "channel" gets no select action, so clicking it
                        // posts nothing back and never reaches TreeView2SelectedNodeChanged.
                        if (dtChannel.Rows[i]["channelcode"].ToString() == "channel")
                        {
                            childNode.SelectAction = System.Web.UI.WebControls.TreeNodeSelectAction.None;
                        }
                        nodeList.Add(childNode.Value, childNode);
                        parentNode.ChildNodes.Add(childNode);
                    }
                }
            }
            else
            {
                emptyNode.Text =@"空";
                emptyNode.Value = "";
                emptyNode.NavigateUrl = "";
                emptyNode.Target = "";
                emptyNode.Expanded = false;
                emptyNode.SelectAction = System.Web.UI.WebControls.TreeNodeSelectAction.SelectExpand;
            }
        }
        /// <summary>
        /// A tree click shows the clicked channel; the node's Value is the channel code set in
        /// CreateTree.
        /// </summary>
        protected void TreeView2SelectedNodeChanged(object sender, EventArgs e)
        {
            SelectChannel(TreeView2.SelectedNode.Value);
        }
        /// <summary>
        /// Binds GvChannel with the rows returned for the given code. Everything else reads the
        /// first row as the channel being viewed: its name fills both labels, and its flag decides
        /// whether children may be added and listed. With zero rows, GvChannel is emptied and the
        /// labels and child list keep their previous state.
        /// </summary>
        private void SelectChannel(string strParentMenu)
        {
            DataTable dtl = CMSChannelBLL.SelectChannel(strParentMenu);
            GvChannel.DataSource = dtl;
            GvChannel.DataBind();
            if (dtl.Rows.Count > 0)
            {
                LbChannelName.Text = dtl.Rows[0]["channelname"].ToString();
                LbChannelNameManager.Text = dtl.Rows[0]["channelname"].ToString();
                // Only a flag of "是" allows child channels. Any other value hides the add panel
                // and clears GridView1, so later handlers see zero child rows.
                if (dtl.Rows[0]["flag"].ToString() == "是")
                {
                    add.Visible = true;
                    SelectChannelmanager(dtl.Rows[0]["channelcode"].ToString());
                }
                else
                {
                    SpanChildChannel.Visible = false;
                    add.Visible = false;
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
            }
        }
        /// <summary>
        /// Lists the child channels of the given code in GridView1, and shows the list and its
        /// caption only when at least one row came back.
        /// </summary>
        private void SelectChannelmanager(string strParentMenu)
        {
            dsinfo = CMSChannelBLL.SelectChannelManager(strParentMenu);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                SpanChildChannel.Visible = true;
                // keep-all stops the browser from breaking header text inside words, so column
                // captions stay on one line.
                GridView1.HeaderRow.Style.Add("word-break", "keep-all");
                DivList.Visible = true;
            }
            else
            {
                DivList.Visible = false;
                SpanChildChannel.Visible = false;
            }
        }
        /// <summary>
        /// Adds a child under the channel in GvChannel's first row, after checking that the name
        /// and code are non-blank and unused. The new parent code, parent name and the parent's
        /// cell 3 value plus one are taken from that row and label.
        /// </summary>
        protected void BtAddClick(object sender, EventArgs e)
        {
            string strChannelName = TbChannelName.Text.Trim();
            string strChannelCode = TbChannelCode.Text.Trim();
            if (string.IsNullOrWhiteSpace(strChannelName) || string.IsNullOrWhiteSpace(strChannelCode))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('栏目名称及编码均不能为空。')</script>");
                return;
            }
            if (CMSChannelBLL.RowsChannelCode(strChannelCode) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('栏目编码重复。')</script>");
                return;
            }
            if (CMSChannelBLL.RowsChannelName(strChannelName) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('栏目名称重复。')</script>");
                return;
            }
            string strFlag = "否";
            if (CbFlag.Checked)
            {
                strFlag = "是";
            }
            // The ordering value for the new child is one more than the value in cell 1 of the
            // last listed child, or 1 when there are no children. For example, if the last child
            // shows 7, the new one gets 8.
            int intXuhao = 1;
            if (GridView1.Rows.Count > 0)
            {
                intXuhao = Convert.ToInt32(GridView1.Rows[GridView1.Rows.Count - 1].Cells[1].Text.Trim()) + 1;
            }
            string strfile = FileUpload1.FileName;
            if (!string.IsNullOrWhiteSpace(strfile))
            {
                var intpos = strfile.LastIndexOf(".");
                if (intpos >= 0)
                {
                    string StrExt = strfile.Substring(intpos).ToLower(mg.Cu());
                    // The extension is taken from the last dot and lowercased, so "logo.PNG" gives
                    // ".png" and passes, while "a.jpeg" gives ".jpeg" and is rejected.
                    if (!string.Equals(StrExt, ".png")  && !string.Equals(StrExt, ".jpg"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传png或jpg类型的文件。')</script>");
                        return;
                    }
                }
                CMSClass1.UploadFile(FileUpload1);
            }
            // GvChannel's first row must still hold the current channel from the last
            // SelectChannel call, because cells 2 and 3 of that row feed the insert.
            trinfo = CMSChannelBLL.Ins(strChannelCode, strChannelName, GvChannel.Rows[0].Cells[2].Text.Trim(), LbChannelName.Text.Trim(), Convert.ToInt32(GvChannel.Rows[0].Cells[3].Text.Trim()) + 1, strFlag, intXuhao);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The inputs are cleared only after a successful insert, so a failed add leaves the
            // typed values in place for another try.
            TbChannelName.Text = "";
            TbChannelCode.Text = "";
            SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
            CreateTree();
        }
        /// <summary>
        /// In GridView1, cell 0 holds the id and cell 3 holds the channel code of the row being
        /// deleted.
        /// </summary>
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            DelChannel(GridView1.Rows[e.RowIndex].Cells[0].Text, GridView1.Rows[e.RowIndex].Cells[3].Text);
        }
        /// <summary>
        /// Deletes a channel by id only when no channel names it as parent and it has no content.
        /// These checks use the code, while the delete uses the id.
        /// </summary>
        private void DelChannel(string Id,string ChannelCode)
        {
            if (CMSChannelBLL.RowsParentMenu(ChannelCode) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此栏目存在下级栏目，不能删除；须删除所有下级栏目之后才可删除。')</script>");
                return;
            }
            if (CMSContentBLL.Rows(ChannelCode) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此栏目有内容，不能删除；须删除所有内容后才可删除。')</script>");
                return;
            }
            trinfo = CMSChannelBLL.DelId(Id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
            CreateTree();
        }
        /// <summary>
        /// Cells 0 and 1 hold the id and the ordering value; they are hidden on screen, while the
        /// handlers below still read them by index.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }
        /// <summary>
        /// LbOrder stores the move direction, "1" for up and "-1" for down.
        /// GridView1SelectedIndexChanging reads it, and it keeps its last value across postbacks.
        /// </summary>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            LbOrder.Text = "1";
        }
        protected void LinkButton2Click(object sender, EventArgs e)
        {
            LbOrder.Text = "-1";
        }
        /// <summary>
        /// Moves the selected child one place up or down by exchanging ordering values with its
        /// neighbour through two separate updates, then refreshes. Moving the first row up or the
        /// last row down does nothing.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            if (LbOrder.Text == "1")
            {
                if (e.NewSelectedIndex > 0)
                {
                    int intxuhao = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                    int intpreviousxuhao = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[1].Text.Trim());
                    // When both rows have the same value, the code bumps one of them so the swap
                    // still changes their order. Up: values 3 and 5 end as 5 for the row above and
                    // 3 for the selected row; values 4 and 4 give the selected row 4 and the row
                    // above 5.
                    if (intxuhao == intpreviousxuhao)
                    {
                        intxuhao = intxuhao + 1;
                    }
                    trinfo = CMSChannelBLL.UpdateChannelXuhao(intpreviousxuhao, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim()));
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    trinfo = CMSChannelBLL.UpdateChannelXuhao(intxuhao, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[0].Text.Trim()));
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
                    CreateTree();
                }
            }
            if (LbOrder.Text == "-1")
            {
                if (e.NewSelectedIndex < GridView1.Rows.Count - 1)
                {
                    int intxuhao = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                    int intpreviousxuhao = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[1].Text.Trim());
                    // Down: with the selected row at 4 and the row below at 6, the selected row
                    // gets 6 and the row below gets 4. With both at 4, the row below's value is
                    // bumped, so the selected row gets 5 and the row below keeps 4.
                    if (intxuhao == intpreviousxuhao)
                    {
                        intpreviousxuhao = intpreviousxuhao + 1;
                    }
                    trinfo = CMSChannelBLL.UpdateChannelXuhao(intpreviousxuhao, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim()));
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    trinfo = CMSChannelBLL.UpdateChannelXuhao(intxuhao, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[0].Text.Trim()));
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
                    CreateTree();
                }
            }
        }
        /// <summary>
        /// Saves the edit form for the channel whose id is in LbId. A new image is uploaded only
        /// after passing the png/jpg check; with no upload, an empty file name is passed on to Up.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            string strfile=string.Empty;
            string strUploadName = FileUpload1.FileName;
            if (!string.IsNullOrWhiteSpace(strUploadName))
            {
                var intpos = strUploadName.LastIndexOf(".");
                if (intpos >= 0)
                {
                    string StrExt = strUploadName.Substring(intpos).ToLower(mg.Cu());
                    if (!string.Equals(StrExt, ".png") && !string.Equals(StrExt, ".jpg"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传png或jpg类型的文件。')</script>");
                        return;
                    }
                }
                strfile = CMSClass1.UploadFile(FileUpload1);
            }
            // A blank page title falls back to the edited channel name; for example, the name
            // "News" with an empty title saves "News" as the title.
            string strPageTitle = TbChannelNameEdit.Text.Trim();
            if (!String.IsNullOrWhiteSpace(TbPageTitle.Text))
            {
                strPageTitle = TbPageTitle.Text.Trim();
            }
            trinfo = CMSChannelBLL.Up(LbId.Text, TbChannelNameEdit.Text.Trim(), RbtFlag.SelectedValue, DdlChannelTemplate.SelectedValue, DdlContentTemplate.SelectedValue, strPageTitle, TbPageKey.Text.Trim(), strfile, TbSummary.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // On success the page emits a call to the client function btnclose(), then reloads the
            // current channel and the tree so a renamed channel shows at once.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
            CreateTree();
        }
        /// <summary>
        /// Saves only the index channel's template choice. The tree is not rebuilt because names
        /// and structure are unchanged.
        /// </summary>
        protected void BtEditIndexClick(object sender, EventArgs e)
        {
            trinfo = CMSChannelBLL.UpTemplateChannel("index", DdlTemplateIndex.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            SelectChannel(GvChannel.Rows[0].Cells[2].Text.Trim());
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        /// <summary>
        /// Handles both row commands by first loading the channel named by the command argument.
        /// Nothing happens when the lookup returns no row.
        /// </summary>
        protected void GridView1RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            dsinfo = CMSChannelBLL.Select(e.CommandArgument.ToString());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string strchannelcode = dsinfo.Ds.Tables[0].Rows[0]["channelcode"].ToString().Trim();
                switch (e.CommandName)
                {
                    case "xiugai":
                        // "xiugai" emits doSubmit2() and fills the edit form. The index channel
                        // gets its own panel with only the template dropdown, while every other
                        // channel gets the full form.
                        Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                        if (string.Equals(strchannelcode, "index"))
                        {
                            DivIndex.Visible = true;
                            TbChannel.Visible = false;
                            BtEdit.Visible = false;
                            // A stored template that is missing from the dropdown leaves the
                            // current selection unchanged instead of throwing.
                            var liIndex = DdlTemplateIndex.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["templatechannel"].ToString());
                            if (liIndex != null)
                            {
                                DdlTemplateIndex.SelectedIndex = DdlTemplateIndex.Items.IndexOf(liIndex);
                            }
                        }
                        else
                        {
                            DivIndex.Visible = false;
                            TbChannel.Visible = true;
                            BtEdit.Visible = true;
                            LbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                            TbChannelNameEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["channelname"].ToString();
                            RbtFlag.ClearSelection();
                            // RbtFlag is assumed to list the "是" choice first and the other choice
                            // second.
                            if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["flag"].ToString(), "是"))
                            {
                                RbtFlag.Items[0].Selected = true;
                            }
                            else
                            {
                                RbtFlag.Items[1].Selected = true;
                            }
                            var liChannel = DdlChannelTemplate.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["templatechannel"].ToString());
                            if (liChannel != null)
                            {
                                DdlChannelTemplate.SelectedIndex = DdlChannelTemplate.Items.IndexOf(liChannel);
                            }

                            var liContent = DdlContentTemplate.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["templatecontent"].ToString());
                            if (liContent != null)
                            {
                                DdlContentTemplate.SelectedIndex = DdlContentTemplate.Items.IndexOf(liContent);
                            }
                            TbPageKey.Text= dsinfo.Ds.Tables[0].Rows[0]["tags"].ToString();
                            TbSummary.Text = dsinfo.Ds.Tables[0].Rows[0]["summary"].ToString();
                            TbPageTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetitle"].ToString();
                        }
                        break;
                    // "shengcheng" generates the index file or the channel's file; a success alert
                    // is shown only when the result is exactly "OK", and any other result shows
                    // nothing.
                    case "shengcheng":
                        string strResult;
                        if (string.Equals(strchannelcode, "index"))
                        {
                            strResult = CMSClass1.GenerateFileIndex();
                        }
                        else
                        {
                            strResult = CMSClass1.GenerateFileChannel(strchannelcode);
                        }
                        if (string.Equals(strResult, "OK"))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件生成成功')</script>");
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// GvChannel's first row is the channel being viewed; its code in cell 2 is checked so the
        /// "index" channel can never be deleted, and other channels go through the same child and
        /// content checks in DelChannel.
        /// </summary>
        protected void GvChannelRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            if (string.Equals(GvChannel.Rows[e.RowIndex].Cells[2].Text, "index"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('首页不能删除')</script>");
                return;
            }
            DelChannel(GvChannel.Rows[e.RowIndex].Cells[0].Text, GvChannel.Rows[e.RowIndex].Cells[2].Text);
        }
        protected void GvChannelRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 0 holds the id used by GvChannelRowDeleting and is only hidden from display.
            e.Row.Cells[0].Visible = false;
        }
    }
}
