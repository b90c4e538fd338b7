/*
 * Maintains the project tree itself: the grid lists the children of the chosen node, and rows can
 * be added, renamed, deleted and reordered. SelectChannel is the shared refresh: it stores the
 * parent id and name in labels that survive postbacks, loads the children through
 * DEVProjectBLL.SelectlManager and keeps the table in Session for the search box. Every change
 * reloads the grid through SelectChannel. Adding, deleting and moving also rebuild TreeView2 with
 * DevC.CreateTree. Deletion is refused while either BLL's Rows count for the node is above zero.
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
    public partial class LProject : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly DEV.BLL.DEVClass DEVClassBLL = new DEV.BLL.DEVClass();
        private readonly DEV.BLL.DEVProject DEVProjectBLL = new DEV.BLL.DEVProject();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly DEVClass DevC = new DEVClass();
        private readonly LSPublic PubBLL = new LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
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
                Session.Remove("dt1");
                // The first request opens on the node whose id GetId returns for "root", labelled
                // with that same text.
                SelectChannel(DEVProjectBLL.GetId("root"), "root");
            }
        }
        protected void BtSearchClick(object sender, EventArgs e)
        {
            {
                // Filters dt1All, the full list from the last SelectChannel, so each search starts
                // from every child; only the filtered result goes into dt1.
                var dt = PubBLL.DtSearch((System.Data.DataTable)Session["dt1All"], tbSearch.Text.Trim());
                Session["dt1"] = dt;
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
            SelectChannel(TreeView2.SelectedNode.Value, TreeView2.SelectedNode.Text);
        }
        private void SelectChannel(string ParentId, string ParentName)
        {
            LbProjectName.Text = ParentName;
            LbProjectNameManager.Text = ParentName;
            LbProjectId.Text = ParentId;

            // The add panel shows only for nodes of grade 1 or less, and a new node takes its
            // parent's grade plus 1. Nodes added here therefore reach grade 2 at most, the grade
            // LClass accepts as a project.
            if (DEVProjectBLL.GetGrade(ParentId) > 1)
            {
                DivAdd.Visible = false;
            }
            else
            {
                DivAdd.Visible = true;
            }

            dsinfo = DEVProjectBLL.SelectlManager(ParentId);
            // On a load error the labels already name the new parent while the grid still shows
            // the old list.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            else
            {
                Session["dt1"] = dsinfo.Ds.Tables[0];
                Session["dt1All"] = dsinfo.Ds.Tables[0];
                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();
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
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // A name must be non-empty and pass DuplicateName under the current parent, which gets
            // an empty id here and the edited row's id in GridView1RowUpdating.
            string Name = TbName.Text.Trim();
            if (string.IsNullOrWhiteSpace(Name))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('名称不能为空。')</script>");
                return;
            }
            else if (DEVProjectBLL.DuplicateName(string.Empty, LbProjectId.Text, TbName.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已存在相同名称')</script>");
                return;
            }
            // The order number is one past the last row shown, or 1 for a parent with no rows;
            // after a search it follows the last match.
            int Xuhao = 1;
            if (GridView1.Rows.Count > 0)
            {
                Xuhao = Convert.ToInt32(GridView1.Rows[GridView1.Rows.Count - 1].Cells[1].Text.Trim()) + 1;
            }
            trinfo = DEVProjectBLL.Ins(Name, LbProjectId.Text.Trim(), DEVProjectBLL.GetGrade(LbProjectId.Text.Trim()) + 1, Xuhao);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            TbName.Text = "";
            // Reloads the list and rebuilds TreeView2 so the new node appears in both.
            SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
            DevC.CreateTree(TreeView2);
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string Id = GridView1.Rows[e.RowIndex].Cells[0].Text;

            // Deletion stops with an alert when DEVProjectBLL.Rows or DEVClassBLL.Rows returns a
            // count above zero for the id; only when both return zero is DelId called.
            int t = DEVProjectBLL.Rows(Id);
            if (t > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('存在下级对象，不能删除。')</script>");
                return;
            }
            else if (DEVClassBLL.Rows(Id) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有内容，不能删除。')</script>");
                return;
            }
            trinfo = DEVProjectBLL.DelId(Id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
            }
            else
            {
                SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
                DevC.CreateTree(TreeView2);
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cell 0, the node id, and cell 1, its order number, in every row; the delete,
            // move and rename handlers read them back.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }

        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // Move direction flag read by GridView1SelectedIndexChanging: "1" for up, "-1" for
            // down.
            LbOrder.Text = "1";
        }

        protected void LinkButton2Click(object sender, EventArgs e)
        {
            LbOrder.Text = "-1";
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Swaps order numbers with the row above as LClass does, here converting the hidden id
            // to int for DEVProjectBLL.Up. Example: selected 6, above 6 gives selected 6 and above
            // 7.
            if (LbOrder.Text == "1" && e.NewSelectedIndex > 0)
            {
                int i = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int j = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[1].Text.Trim());
                if (i == j)
                {
                    i = i + 1;
                }

                trinfo = DEVProjectBLL.Up(j, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim()));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                // A failure here leaves the first write stored and the list and tree not
                // refreshed.
                trinfo = DEVProjectBLL.Up(i, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex - 1].Cells[0].Text.Trim()));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
                DevC.CreateTree(TreeView2);
            }
            // Swaps with the row below in the same way; the last row cannot move down.
            if (LbOrder.Text == "-1" && e.NewSelectedIndex < GridView1.Rows.Count - 1)
            {
                int i = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
                int j = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[1].Text.Trim());
                if (i == j)
                {
                    j = j + 1;
                }

                trinfo = DEVProjectBLL.Up(j, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim()));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                trinfo =
                    DEVProjectBLL.Up(i, Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex + 1].Cells[0].Text.Trim()));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
                DevC.CreateTree(TreeView2);
            }
        }

        protected void GridView1RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex takes effect only on the rebind, which SelectChannel performs.
            GridView1.EditIndex = e.NewEditIndex;
            SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
        }

        protected void GridView1RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An EditIndex of -1 leaves edit mode, and the rebind shows the row in display mode
            // again.
            GridView1.EditIndex = -1;
            SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
        }

        /// <summary>
        /// 修改对象主题
        /// </summary>
        protected void GridView1RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Reads the new name from the edited row's TbProjectNameE box; if the row has no such
            // box, nothing is saved.
            TextBox t = (TextBox)GridView1.Rows[e.RowIndex].FindControl("TbProjectNameE");
            if (t != null)
            {
                if (string.IsNullOrWhiteSpace(t.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入名称')</script>");
                    return;
                }
                else if (DEVProjectBLL.DuplicateName(GridView1.Rows[e.RowIndex].Cells[0].Text, LbProjectId.Text, t.Text.Trim()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已存在相同名称')</script>");
                    return;
                }
                DEVProjectBLL.Up(GridView1.Rows[e.RowIndex].Cells[0].Text, t.Text.Trim());
                // After the rename the row leaves edit mode and the list is reloaded for the same
                // parent.
                GridView1.EditIndex = -1;
                SelectChannel(LbProjectId.Text.Trim(), LbProjectName.Text.Trim());
            }
        }
    }
}
