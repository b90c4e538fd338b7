/*
 * Lists the current user's applications for the year picked in ddlYears and opens one of them in a
 * detail panel with its items, attachments and check history. GvShow loads the list for
 * Session["mg"], renames its columns to Chinese headers and keeps the table in Session["dt1"],
 * which search and Excel export reuse. Clicking a row posts back a Select command wired in
 * GridView1RowDataBound. GridView1SelectedIndexChanging then fills the detail labels and shows
 * buttons according to the state text. lbAppiouid holds the selected application id, and every
 * detail action (upload, download, delete, edit, print) reads it across postbacks.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.application
{
    public partial class ApplicationSerch : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSPublic LspublicBLL = new LSPublic();
        private readonly CGCheck checkBLL = new CGCheck();
        private readonly CGApplication applicationBLL = new CGApplication();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // ddlYears must be filled before GvShow, because GvShow queries by
            // ddlYears.SelectedValue.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                // Clears any table left from an earlier visit, so search and export start from
                // this page's list.
                Session.Remove("dt1");
                CgC.ShowYears(ddlYears);
                GvShow();
            }
        }

        /// <summary>
        /// Reloads the grid for the current user and selected year. It replaces Session["dt1"] with
        /// the full list, which also discards any earlier search result.
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            dsinfo = applicationBLL.SelectApplicationYear(mg.MgId, ddlYears.SelectedValue);
            // A non-null StrException carries the error text. It is shown in an alert, and the
            // grid keeps its previous content.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The renamed headers are application number, department, project name, estimated
                // amount, application time and processing state. Because the renamed table goes
                // into dt1, export and search see these names too.
                dsinfo.Ds.Tables[0].Columns["appiouid"].ColumnName = "申请编号";
                dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
                dsinfo.Ds.Tables[0].Columns["title"].ColumnName = "项目名称";
                dsinfo.Ds.Tables[0].Columns["budget"].ColumnName = "预估金额";
                dsinfo.Ds.Tables[0].Columns["applicationdate"].ColumnName = "申请时间";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "处理状态";
                BtExcel.Visible = true;
                // The search box appears only when there are at least two rows, since filtering a
                // single row is pointless.
                divSearch.Visible = dsinfo.Ds.Tables[0].Rows.Count > 1;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }

            // The table is stored even when it is empty, so export and search never read a stale
            // table.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// Rebuilds the attachment list from the stored value, which holds names separated by '|'.
        /// Example: "a.doc|b.pdf" yields two items. An empty value hides the attachment label.
        /// </summary>
        private void ViewAttList()
        {
            BulletedList1.Items.Clear();
            var dirPath = applicationBLL.GetAttachment(lbAppiouid.Text);
            if (dirPath != string.Empty)
            {
                lbFujian.Visible = true;
                var path = dirPath.Trim().Split('|');
                for (var i = 0; i < path.Length; i++)
                {
                    BulletedList1.Items.Add(path[i]);
                }
            }
            else
            {
                lbFujian.Visible = false;
            }
        }

        /// <summary>
        /// Cell 0 of the grid row must hold the application id, because the whole detail view is
        /// loaded from that text.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divUp.Visible = false;
            BulletedList1.Items.Clear();
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a call to the client function doSubmit2 when the page renders.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                var dt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                LbDepartment.Text = dt.Rows[0]["department"].ToString();
                hlPrint.NavigateUrl = "ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                // The attachment column uses the same '|'-separated format that ViewAttList reads.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    var path = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < path.Length; i++)
                    {
                        BulletedList1.Items.Add(path[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                ShowAppList();
                // The state text decides the actions. "Editing" shows delete and edit and hides
                // the check title. "Awaiting review" and "awaiting approval" show the upload
                // panel. "Review rejected" and "approval rejected" show edit. Other states change
                // no button.
                switch (lbState.Text)
                {
                    case "编辑":
                        btDel.Visible = true;
                        btEdit.Visible = true;
                        lbCheckTitle.Visible = false;
                        break;
                    case "待审核":
                        divUp.Visible = true;
                        break;
                    case "待审批":
                        divUp.Visible = true;
                        break;
                    case "审核未通过":
                        btEdit.Visible = true;
                        break;
                    case "审批未通过":
                        btEdit.Visible = true;
                        break;
                }

                // The list is bound twice on purpose. After the first binding, lbCheckerCount
                // holds the item count, and the second binding lets DlCheckItemDataBound find the
                // last item. Example: with three records, the first pass compares against "0", so
                // no item matches. The second pass compares against "3", and item 2 gets the end
                // image.
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                lbCheckerCount.Text = "0";
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataBind();
            }
        }

        /// <summary>
        /// The returned path is saved on the application, and the list is then reread from storage
        /// instead of being appended locally.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            string dirpath2 = CgC.UploadFile(FileUpload1, lbAppiouid.Text, "app");
            trinfo = applicationBLL.UpdateAtt(lbAppiouid.Text, dirpath2);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ViewAttList();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get hover colours and a click handler. e.Row.Parent.Parent is the
            // GridView, so a click posts back "Select$index" and raises
            // GridView1SelectedIndexChanging.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Attributes["OnClick"] =
                    ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        /// <summary>
        /// Downloads the clicked file name under the currently selected application id.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            CgC.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Handles only request validation failures, such as markup typed into a text box. It
        /// writes "please enter legal characters" with a back link and clears the error so no error
        /// page follows. Other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            var ex = Server.GetLastError();
            if (Server.GetLastError() is HttpRequestValidationException)
            {
                Context.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                Context.Server.ClearError();
            }
        }

        /// <summary>
        /// Empties the detail labels and bound lists, reloads the grid, then calls the client
        /// function btnclose.
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbNumChinese.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            GvShow();
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void BtEditClick(object sender, EventArgs e)
        {
            Response.Redirect("Application.aspx?iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// The files are removed first, then the record. If the record deletion reports an error,
        /// the alert is shown and the grid is not refreshed.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            CgC.DelPath(lbAppiouid.Text);
            trinfo = applicationBLL.DelApplication(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            GvShow();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        /// The budget label is recomputed from the plan items with GetPlanSum rather than read from
        /// the application row. NumtoChinese then converts that label's text.
        /// </summary>
        private void ShowAppList()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text)
                .ToString();
            lbNumChinese.Text = LspublicBLL.NumtoChinese(lbBudget.Text);
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
        /// Builds one line of the check history per item. A decided item shows the checker, the
        /// result, an optional note and the time. A pending item reads "waiting for &lt;checker&gt;
        /// to review/approve". Every item except the first gets a connector image: shixian.png for
        /// decided or transferred items, xuxian.png for pending ones.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            var info = "";
            var lbShow = (Label)e.Item.FindControl("lbShow");
            var lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            var lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            var lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            var lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            var Image1 = (Image)e.Item.FindControl("Image1");
            var Image2 = (Image)e.Item.FindControl("Image2");
            var plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the end panel are reset for each item, so only the item that matches
            // below shows them.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    info = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        info = info + "审核留言：" + lbchecknote.Text + " ";
                    }

                    info = info + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }

                    // Matches only the last item, at index count−1. The count comes from
                    // lbCheckerCount, which GridView1SelectedIndexChanging sets between the two
                    // bindings.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "审批通过":
                    info = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        info = info + "审批留言：" + lbchecknote.Text + " ";
                    }

                    info = info + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "待审核":
                    info = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "待审批":
                    info = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "审核未通过":
                    info = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        info = info + "审核留言：" + lbchecknote.Text + " ";
                    }

                    info = info + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "审批未通过":
                    info = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        info = info + "审批留言：" + lbchecknote.Text + " ";
                    }

                    info = info + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                // A transfer ("转审") is drawn like a decided item. Its text uses "explanation" and
                // "operation time" instead of review wording.
                case "转审":
                    info = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        info = info + "说明：" + lbchecknote.Text + " ";
                    }

                    info = info + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
            }

            lbShow.Text = info;
        }

        /// <summary>
        /// Gives every cell an equal share of the width using integer division. Example: 7 cells
        /// get 100/7 = 14% each, which totals 98%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var n = 100 / e.Row.Cells.Count;
            var i = 0;
            while (i < e.Row.Cells.Count)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + n.ToString(mg.Cu()) + "%");
                i = i + 1;
            }
        }

        /// <summary>
        /// Exports whatever Session["dt1"] holds, which after a search is the filtered table.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        /// <summary>
        /// Filters the table currently in dt1 and stores the result back, so repeated searches keep
        /// narrowing it. GvShow, for example through a year change, restores the full list. With no
        /// matches, both the export button and the search box are hidden.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            var dts = LspublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dts;
            GridView1.DataSource = dts;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
