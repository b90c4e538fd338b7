/*
 * Lets a signed-in CMS administrator browse channels as a tree and manage a channel's content
 * items: list, add, edit, delete, reorder and generate each item's page. Page_Load checks the
 * session and permission, and on the first request builds the tree with CreateTree and lists the
 * "index" channel through Select. Select is the shared refresh, and each change handler ends by
 * calling it with the channel code kept in LbChannelValue, so that label carries the current
 * channel across postbacks. The editor form is filled by the xiugai command, cleared by RestAdd
 * and submitted by BtSaveClick. The editor text travels in HiddenField1 and goes back out through
 * InitialContent.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using CMS.BLL;
using GARTATRO.Model;

namespace Web.cms
{
    public partial class LContent : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly CMSClass CMSClass = new CMSClass();
        private readonly CMSContent CMSContentBLL = new CMSContent();
        private readonly CMSChannel CMSChannelBLL = new CMSChannel();
        /// <summary>
        /// Scratch results of the latest data call; each handler overwrites them before reading
        /// StrException.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Editor text exposed to the page; handlers set it from HiddenField1, from the stored
        /// record, or to empty.
        /// </summary>
        public string InitialContent { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is sent to default.aspx; the permission check
            // below needs the user's login and rank.
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            // Postbacks keep the tree and grid from view state, so only the first request builds
            // them and opens the index channel.
            if (Page.IsPostBack) return;
            CreateTree();
            Select("index");
        }

        /// <summary>
        /// Rebuilds the channel tree from the flat channel table in one pass. Every node is kept in
        /// a SortedList keyed by channel code, so a child row can find its parent through the
        /// parentmenu column.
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
            SortedList nodeList = new SortedList();
            TreeNode emptyNode = new TreeNode();
            if (dtChannel.Rows.Count > 0)
            {
                for (int i = 0; i < dtChannel.Rows.Count; i++)
                {
                    // Rows with grade 0 become expanded roots; every other row is attached under
                    // its parent and starts collapsed.
                    if (dtChannel.Rows[i]["grade"].ToString() == "0")
                    {
                        TreeNode rootNode = new TreeNode
                        {
                            Text = dtChannel.Rows[i]["channelname"].ToString(),
                            Value = dtChannel.Rows[i]["channelcode"].ToString(),
                            Expanded = true
                        };
                        // Channel codes must be unique, since SortedList.Add throws on a repeated
                        // key.
                        nodeList.Add(rootNode.Value, rootNode);
                        TreeView2.Nodes.Add(rootNode);
                    }
                    else
                    {
                        // The parent must already be in nodeList, so the table has to list each
                        // parent row before its children; otherwise IndexOfKey gives -1 and
                        // GetByIndex throws.
                        TreeNode parentNode = (TreeNode)nodeList.GetByIndex(nodeList.IndexOfKey(dtChannel.Rows[i]["parentmenu"].ToString()));
                        TreeNode childNode = new TreeNode
                        {
                            Text = dtChannel.Rows[i]["channelname"].ToString(),
                            Value = dtChannel.Rows[i]["channelcode"].ToString(),
                            Expanded = false
                        };
                        // The node coded channel cannot be selected, so clicking it raises no
                        // selection change.
                        if (dtChannel.Rows[i]["channelcode"].ToString() == "channel")
                        {
                            childNode.SelectAction = TreeNodeSelectAction.None;
                        }
                        nodeList.Add(childNode.Value, childNode);
                        parentNode.ChildNodes.Add(childNode);
                    }
                }
                return;
            }

            // With no channel rows the tree shows one node labelled 空 with an empty value;
            // selecting it passes an empty code to Select.
            emptyNode.Text = "空";
            emptyNode.Value = "";
            emptyNode.NavigateUrl = "";
            emptyNode.Target = "";
            emptyNode.Expanded = false;
            emptyNode.SelectAction = TreeNodeSelectAction.SelectExpand;
            TreeView2.Nodes.Add(emptyNode);
        }

        protected void TreeView2SelectedNodeChanged(object sender, EventArgs e)
        {
            Select(TreeView2.SelectedNode.Value);
        }

        /// <summary>
        /// Shows the content list for one channel code. It returns early when the code matches no
        /// channel, and a channel whose flag is anything but 否 only hides the list. Otherwise it
        /// records the channel name and code in the labels that later handlers read, then binds the
        /// channel's items.
        /// </summary>
        private void Select(string NodeValue)
        {
            DataTable dtChannel = CMSChannelBLL.SelectChannel(NodeValue);
            if (dtChannel.Rows.Count <= 0) return;
            if (!string.Equals(dtChannel.Rows[0]["flag"].ToString(), "否"))
            {
                DivList.Visible = false;
                return;
            }

            LbChannelNameManager.Text = dtChannel.Rows[0]["channelname"].ToString();
            LbChannelValue.Text = dtChannel.Rows[0]["channelcode"].ToString();
            dsinfo = CMSContentBLL.SelectList(LbChannelValue.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            // A non-empty grid shows the list with unbroken header words. An empty one hides the
            // list and emits the same doSubmit2 client call that the add and edit actions emit.
            if (GridView1.Rows.Count > 0)
            {
                GridView1.HeaderRow.Style.Add("word-break", "keep-all");
                DivList.Visible = true;
                return;
            }

            DivList.Visible = false;
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
        }

        /// <summary>
        /// Deletes one item. The generated HTML file is removed first, because its directory and
        /// page name are read from the record that DelId then removes. A failed lookup only skips
        /// the file step.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the item id; GridView1RowCreated hides it, but the cell still carries
            // its text.
            string strId = GridView1.Rows[e.RowIndex].Cells[0].Text;
            dsinfo = CMSContentBLL.SelectPageName(strId);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Example: directory news and page name a1 remove news/a1.html under the content
                // root.
                CMSClass.DelFile("content", dsinfo.Ds.Tables[0].Rows[0]["directory"].ToString().Trim(), dsinfo.Ds.Tables[0].Rows[0]["pagename"].ToString().Trim() + ".html");
            }

            trinfo = CMSContentBLL.DelId(strId);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            Select(LbChannelValue.Text.Trim());
        }

        /// <summary>
        /// Hides the id (cell 0) and order value (cell 1) on every row, header included; the delete
        /// and reorder handlers still read both.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }

        /// <summary>
        /// Marks the next row selection as a move up; GridView1SelectedIndexChanging reads this
        /// label.
        /// </summary>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            LbOrder.Text = "1";
        }

        /// <summary>
        /// Marks the next row selection as a move down.
        /// </summary>
        protected void LinkButton2Click(object sender, EventArgs e)
        {
            LbOrder.Text = "-1";
        }

        /// <summary>
        /// Reorders by swapping the order values of the selected row and one neighbour, chosen by
        /// LbOrder: 1 uses the row above, -1 the row below, and the first or last row is left
        /// alone. Each swap takes two UpXuhao calls; if the second fails, the first is already
        /// stored.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (LbOrder.Text == "1" && e.NewSelectedIndex > 0)
            {
                int currentOrder = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int previousOrder = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[1].Text.Trim());
                // Equal values would swap to no change, so the value written to the upper row is
                // raised by one. Example: 5 and 3 give the selected row 3 and the row above 5; 4
                // and 4 give the selected row 4 and the row above 5.
                if (currentOrder == previousOrder)
                {
                    currentOrder++;
                }

                trinfo = CMSContentBLL.UpXuhao(previousOrder, GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                trinfo = CMSContentBLL.UpXuhao(currentOrder, GridView1.Rows[e.NewSelectedIndex - 1].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // After a successful swap both the list and the tree are rebuilt.
                Select(LbChannelValue.Text.Trim());
                CreateTree();
            }

            if (LbOrder.Text == "-1" && e.NewSelectedIndex < GridView1.Rows.Count - 1)
            {
                int currentOrder = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int nextOrder = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[1].Text.Trim());
                // Example: 4 and 4 give the selected row 5 and the next row 4; 2 and 6 give the
                // selected row 6 and the next row 2.
                if (currentOrder == nextOrder)
                {
                    nextOrder++;
                }

                trinfo = CMSContentBLL.UpXuhao(nextOrder, GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                trinfo = CMSContentBLL.UpXuhao(currentOrder, GridView1.Rows[e.NewSelectedIndex + 1].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                Select(LbChannelValue.Text.Trim());
                CreateTree();
            }
        }

        /// <summary>
        /// Emits the btnclose client call without saving anything.
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        /// Saves the editor form as a content item of the current channel. The session is checked
        /// again because the user's id and name are stored with the item. On a rejected upload or a
        /// failed save, InitialContent is refilled from HiddenField1 so the typed text comes back
        /// on the page.
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (Mg)Session["mg"];
            string strImage = string.Empty;
            string strUploadName = FileUpload1.FileName;
            if (!string.IsNullOrWhiteSpace(strUploadName))
            {
                // The extension is the text from the last dot, lowered with the culture from
                // mg.Cu(), and only .png and .jpg pass. Example: photo.JPG passes, while
                // photo.jpeg and a name with no dot are refused.
                int dotIndex = strUploadName.LastIndexOf(".");
                if (dotIndex < 0 || (!string.Equals(strUploadName.Substring(dotIndex).ToLower(mg.Cu()), ".png", StringComparison.Ordinal) && !string.Equals(strUploadName.Substring(dotIndex).ToLower(mg.Cu()), ".jpg", StringComparison.Ordinal)))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传png或jpg类型的文件。')</script>");
                    InitialContent = HiddenField1.Value;
                    return;
                }
                // strImage stays empty when no file was chosen.
                strImage = CMSClass.UploadFile(FileUpload1);
            }

            // Flags are stored as T or F, the same values the xiugai command reads back.
            string strIsTop = CbIsTop.Checked ? "T" : "F";
            string strIsRecommend = CbIsRecommend.Checked ? "T" : "F";
            string strIsHot = CbIsHot.Checked ? "T" : "F";
            // The page title falls back to the untrimmed title when TbPageTitle is blank.
            string strPageTitle = TbTitle.Text;
            if (!string.IsNullOrWhiteSpace(TbPageTitle.Text))
            {
                strPageTitle = TbPageTitle.Text.Trim();
            }

            // LbId is blank after RestAdd and holds the record id after the xiugai command; Ins
            // receives it as it is.
            trinfo = CMSContentBLL.Ins(LbId.Text.Trim(), LbChannelValue.Text, mg.MgId, mg.MgName, TbPageKey.Text.Trim(), TbTitle.Text.Trim(), strIsTop, strIsRecommend, strIsHot, strImage, HiddenField1.Value, strPageTitle, TbSummary.Text.Trim());
            // Zero affected rows counts as a failure even without an exception, and then a generic
            // message is shown.
            if (trinfo.StrException != null || trinfo.SuccessRows < 1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + (trinfo.StrException ?? "保存内容异常。") + "')</script>");
                InitialContent = HiddenField1.Value;
                return;
            }
            // On success the close script is emitted, the form is cleared and the list is
            // refreshed.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            RestAdd();
            Select(LbChannelValue.Text.Trim());
        }

        /// <summary>
        /// Handles the grid's custom commands, whose argument is a content id that is looked up
        /// first; an unknown id does nothing. xiugai fills the editor form and emits doSubmit2, and
        /// shengcheng generates the item's page and alerts only on OK. Any other command name does
        /// nothing here.
        /// </summary>
        protected void GridView1RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e == null) return;
            DataTable dtContent = CMSContentBLL.Select(e.CommandArgument.ToString());
            if (dtContent.Rows.Count <= 0) return;

            switch (e.CommandName)
            {
                case "xiugai":
                    Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    LbId.Text = dtContent.Rows[0]["id"].ToString();
                    TbTitle.Text = dtContent.Rows[0]["title"].ToString();
                    TbPageKey.Text = dtContent.Rows[0]["tags"].ToString();
                    TbSummary.Text = dtContent.Rows[0]["summary"].ToString();
                    TbPageTitle.Text = dtContent.Rows[0]["pagetitle"].ToString();
                    // A checkbox is ticked only when the stored value is exactly T.
                    CbIsTop.Checked = string.Equals(dtContent.Rows[0]["istop"].ToString(), "T");
                    CbIsRecommend.Checked = string.Equals(dtContent.Rows[0]["isrecommend"].ToString(), "T");
                    CbIsHot.Checked = string.Equals(dtContent.Rows[0]["ishot"].ToString(), "T");
                    InitialContent = dtContent.Rows[0]["content"].ToString();
                    break;
                case "shengcheng":
                    if (string.Equals(CMSClass.GenerateFileContent(e.CommandArgument.ToString()), "OK"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件生成成功')</script>");
                    }
                    break;
            }
        }

        protected void LbtAddClick(object sender, EventArgs e)
        {
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            RestAdd();
        }

        /// <summary>
        /// Clears the editor form for a new item; LbId is emptied so a later save passes no id.
        /// </summary>
        private void RestAdd()
        {
            LbId.Text = string.Empty;
            TbTitle.Text = string.Empty;
            TbPageKey.Text = string.Empty;
            TbSummary.Text = string.Empty;
            CbIsTop.Checked = false;
            CbIsRecommend.Checked = false;
            CbIsHot.Checked = false;
            InitialContent = string.Empty;
        }
    }
}
