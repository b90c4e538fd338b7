/*
 * Lists and edits the class records that belong to one project node of a tree. Selecting a grade 2
 * tree node stores its id in LbProjectId. Select reads that label, loads the records through
 * DEVClassBLL, binds them to GridView1 and keeps the table in Session["dt1"] for the search box.
 * The grid's two hidden columns carry each record's id and order number, which deletion,
 * reordering and new-record numbering read back. One form serves adding and editing: LbId is empty
 * for a new record and holds the record id when editing, and BtSaveClick picks insert or update
 * from it.
 */
using DEV.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.dev
{
    public partial class LClass : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly DEVClass DevC = new DEVClass();
        private readonly DEV.BLL.DEVClass DEVClassBLL = new DEV.BLL.DEVClass();
        private readonly DEV.BLL.DEVProject DEVProjectBLL = new DEV.BLL.DEVProject();
        /// <summary>
        /// A page instance is created per request, so trinfo starts each postback with a null
        /// StrException; the insert path in BtSaveClick treats that as no error.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LSPublic PubBLL = new LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every request checks the session and rights; only the first builds the tree, and
            // postbacks rely on view state for the tree and grid.
            if (Session["mg"] == null)
            {
                // Response.Redirect with one argument ends the response, so nothing below runs for
                // a request without a session user.
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "DEV", mg.MgLogin, mg.MgRank);
            }
            if (!Page.IsPostBack)
            {
                DevC.CreateTree(TreeView2);
                // LProject also writes Session["dt1"], so clearing it here keeps a search on this
                // page from filtering that page's table before a project is chosen.
                Session.Remove("dt1");
            }
        }
        protected void BtSearchClick(object sender, EventArgs e)
        {
            {
                // Filters the table saved by the last load, so each search runs on the full list.
                var dt = PubBLL.DtSearch((System.Data.DataTable)Session["dt1"], tbSearch.Text.Trim());
                GridView1.DataSource = dt;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
        }

        protected void TreeView2SelectedNodeChanged(object sender, EventArgs e)
        {
            // Only grade 2 nodes count as projects, the deepest grade LProject lets a node be
            // added at. Choosing any other node clears the project labels and hides the add link,
            // so Select then empties the grid.
            if (DEVProjectBLL.GetGrade(TreeView2.SelectedNode.Value) == 2)
            {
                LbProjectId.Text = TreeView2.SelectedNode.Value;
                LbProjectName.Text = TreeView2.SelectedNode.Text;
                LbtAdd.Visible = true;
            }
            else
            {
                LbProjectId.Text = string.Empty;
                LbProjectName.Text = string.Empty;
                LbtAdd.Visible = false;
            }
            Select();
        }
        /// <summary>
        /// Reloads GridView1 for the project in LbProjectId, a label that keeps its value across
        /// postbacks, and runs after every change so the grid and Session["dt1"] match the stored
        /// records. An empty project clears both; a load error shows an alert and returns, leaving
        /// the grid and panels as they were.
        /// </summary>
        private void Select()
        {
            if (string.IsNullOrWhiteSpace(LbProjectId.Text))
            {
                Session.Remove("dt1");
                GridView1.DataSource = null;
                GridView1.DataBind();
            }
            else
            {
                dsinfo = DEVClassBLL.SelectList(LbProjectId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                else
                {
                    Session["dt1"] = dsinfo.Ds.Tables[0];
                    GridView1.DataSource = dsinfo.Ds.Tables[0];
                    GridView1.DataBind();
                }
            }
            // HeaderRow is touched only when rows were bound; with no rows the list and search
            // panels are hidden instead.
            if (GridView1.Rows.Count > 0)
            {
                // 表头强制不换行
                GridView1.HeaderRow.Style.Add("word-break", "keep-all");
                DivList.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                DivList.Visible = false;
                divSearch.Visible = false;
            }
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 is the hidden id column; when the delete reports an error the grid is not
            // reloaded.
            string Id = GridView1.Rows[e.RowIndex].Cells[0].Text;

            trinfo = DEVClassBLL.DelId(Id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                Select();
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first two columns in every row, header included: cell 0 holds the record
            // id and cell 1 its order number, and the other handlers still read both back.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }

        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // LbOrder holds the move direction, "1" for up and "-1" for down, which
            // GridView1SelectedIndexChanging reads when a row is selected, so it has to be set
            // before that handler runs.
            LbOrder.Text = "1";
        }

        protected void LinkButton2Click(object sender, EventArgs e)
        {
            LbOrder.Text = "-1";
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Moving up swaps the order numbers of the selected row and the row above, and the
            // first row cannot move up. Example: selected 5, above 3 gives selected 3 and above 5.
            // When both are equal, say 4, the row above gets 5, so the two numbers still differ
            // after the swap.
            if (LbOrder.Text == "1" && e.NewSelectedIndex > 0)
            {
                int b1 = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int b2 = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[1].Text.Trim());
                if (b1 == b2) {
                    b1 = b1 + 1;
                }

                trinfo = DEVClassBLL.Up(b2, GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                // If this second write fails, the first one is already stored and the grid is not
                // reloaded.
                trinfo = DEVClassBLL.Up(b1, GridView1.Rows[e.NewSelectedIndex - 1].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                Select();
            }
            // Moving down mirrors moving up with the row below, and the last row cannot move down.
            // Example: selected 2, below 2 gives selected 3 and below 2.
            if (LbOrder.Text == "-1" && e.NewSelectedIndex < GridView1.Rows.Count - 1)
            {
                int b1 = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int b2 = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[1].Text.Trim());
                if (b1 == b2) {
                    b2 = b2 + 1;
                }

                trinfo = DEVClassBLL.Up(b2, GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                trinfo = DEVClassBLL.Up(b1, GridView1.Rows[e.NewSelectedIndex + 1].Cells[0].Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                Select();
            }
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            // Writes a client call to btnclose into Literal1, which is rendered with this
            // response.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void BtSaveClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
                // An empty LbId means the form is adding a new record.
                if (string.IsNullOrWhiteSpace(LbId.Text))
                {
                    // The new order number is one past the last row shown in the grid, or 1 when
                    // the grid is empty. Example: last row 7 gives 8. After a search the grid
                    // holds only matches, so the last match is used.
                    int Xuhao = 1;
                    if (GridView1.Rows.Count > 0)
                    {
                        Xuhao = Convert.ToInt32(GridView1.Rows[GridView1.Rows.Count - 1].Cells[1].Text.Trim()) + 1;
                    }
                    if (string.IsNullOrWhiteSpace(LbProjectId.Text)) {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择节点')</script>");
                        return;
                    }
                    // Ins returns a string; a null or empty result counts as failure and becomes
                    // the error shown below.
                    if (string.IsNullOrEmpty(DEVClassBLL.Ins(LbProjectId.Text, Xuhao, TbClassName.Text.Trim(), TbClassFunction.Text.Trim(), TbClassInput.Text.Trim(), DdlClassOutputType.SelectedItem.Value, TbClassOutput.Text.Trim(), TbErr.Text.Trim())))
                    {
                        trinfo.StrException = "添加内容异常。";
                    }
                }
                else
                {
                    // Updating passes neither project nor order number, and only a successful
                    // update writes the client close call; after an add the form stays open with
                    // its fields cleared by RestAdd.
                    trinfo = DEVClassBLL.Up(LbId.Text, TbClassName.Text.Trim(), TbClassFunction.Text.Trim(), TbClassInput.Text.Trim(), DdlClassOutputType.SelectedItem.Value, TbClassOutput.Text.Trim(), TbErr.Text.Trim());
                    if (trinfo.StrException == null)
                    {
                        Literal1.Text = "<script language='javascript'>btnclose();</script>";
                    }
                }
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                RestAdd();
            }
            // Runs on every successful save; the save stops early when no project is chosen or
            // the write fails.
            Select();
        }

        protected void GridView1RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e != null)
            {
                if (string.Equals(e.CommandName, "xiugai", StringComparison.Ordinal))
                {
                    // The command argument is the record id. The loaded record fills the form and
                    // LbId, so the next save updates that record.
                    dsinfo = DEVClassBLL.Select(e.CommandArgument.ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    }
                    else
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                            LbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                            TbClassName.Text = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString();
                            TbClassFunction.Text = dsinfo.Ds.Tables[0].Rows[0]["classfunction"].ToString();
                            TbClassInput.Text = dsinfo.Ds.Tables[0].Rows[0]["classinput"].ToString();
                            TbClassOutput.Text = dsinfo.Ds.Tables[0].Rows[0]["classoutput"].ToString();
                            TbErr.Text = dsinfo.Ds.Tables[0].Rows[0]["err"].ToString();

                            // The output type is matched by its display text; when no item has
                            // that text, the dropdown keeps its current selection.
                            ListItem li = DdlClassOutputType.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["classoutputtype"].ToString());
                            if (li != null)
                            {
                                DdlClassOutputType.SelectedIndex = DdlClassOutputType.Items.IndexOf(li);
                            }
                        }
                    }
                }
            }
        }
        // 新增
        protected void LbtAddClick(object sender, EventArgs e)
        {
            // Opens the form through doSubmit2 and clears it, emptying LbId so the next save
            // inserts.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            RestAdd();
        }

        private void RestAdd()
        {
            // Clearing LbId switches BtSaveClick to insert; the output type dropdown is not reset.
            LbId.Text = string.Empty;
            TbClassName.Text = string.Empty;
            TbClassFunction.Text = string.Empty;
            TbClassInput.Text = string.Empty;
            TbClassOutput.Text = string.Empty;
            TbErr.Text = string.Empty;
        }
    }
}
