/*
 * Lists notices in a paged grid and shows one selected notice, with its attachments and
 * delete/edit actions, in the same page. Page_Load reads the page number and page size from the
 * query string and calls ViewList, which binds one page from NoticeBLL.Select and builds pager
 * HTML when the total exceeds one page. A row click posts back a Select command, and
 * GridView1SelectedIndexChanging loads that notice into the labels and LbId. BtDelClick,
 * BtEditClick and BulletedList1Click depend on that earlier selection having filled LbId and the
 * attachment list. The delete, select, edit and attachment-download handlers are the ones that
 * take the user from Session["mg"].
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.admin
{
    /// <summary>
    /// 通知公告查看_超级管理员发布
    /// </summary>
    public partial class LNotice : Page
    {
        private readonly LSNotice NoticeBLL = new LSNotice();
        private DataSetInfo dsinfo = new DataSetInfo();
        private DataSet ds;
        /// <summary>
        /// Replaced with the Session["mg"] object in the select and delete handlers; Page_Load uses
        /// this fresh instance only for Cu().
        /// </summary>
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LSPublic LsPublicBLL = new LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                #region 每页行数默认20行
                int intPageNum = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    // The Page parameter overrides the default of 1; int.Parse throws on a
                    // non-numeric value.
                    intPageNum = int.Parse(Request.QueryString["Page"], mg.Cu());
                }

                // The dropdown's selected value is the default page size; a Record_Per_Page query
                // value replaces it.
                int intPageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    intPageRows = int.Parse(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                #endregion
                // 显示公告信息
                ViewList(intPageNum, intPageRows);
            }
        }
        #region 鼠标经过背景色
        /// <summary>
        /// Only data rows get the hover colour and click handler; header and footer rows are left
        /// alone.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is kept in the script variable c so onmouseout can restore
                // it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // A row's parent is the grid's inner table, whose parent is the GridView, so the
                // click posts back to the grid with "Select$" and the row index (the third row
                // sends "Select$2"). That raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
                e.Row.Cells[0].Attributes.Add("style", "text-align:left");
            }
        }
        #endregion
        /// <summary>
        /// 查询按钮
        /// </summary>
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            // Goes back to page 1 with the currently selected page size and ignores the query
            // string values.
            ViewList(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
        #region 显示信息函数
        private void ViewList(int PageNum, int PageRows)
        {
            // The filter is always empty, so every notice is listed.
            string strWhere = String.Empty;
            GridView1.DataSource = NoticeBLL.Select(PageNum, PageRows, strWhere);
            GridView1.DataBind();
            // The output table is shown only when the current page has at least one row.
            if (GridView1.Rows.Count > 0)
            {
                TbOut.Visible = true;
            }
            else
            {
                TbOut.Visible = false;
            }

            // The total count of ls_notice decides whether a pager is needed. With 45 rows and 20
            // per page, 45 > 20 and a pager is built. With exactly 20 rows, no pager is built.
            int rows = LsPublicBLL.Rows("ls_notice");
            if (rows > PageRows)
            {
                // 页面列表类型
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rows, PageRows, PageNum, Path.GetFileName(Request.Path), "");
            }
            else
            {
                // Clears pager HTML that an earlier render may have left.
                allowpage.InnerHtml = "";
            }
        }
        #endregion
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg =(Mg)Session["mg"];

            // Column 0 holds the notice id. RowCreated hides it on screen, but its text is still
            // read here, and LbId keeps it across later postbacks.
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);

            // A null StrException means the read succeeded; otherwise the detail area is left
            // unchanged.
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ds = dsinfo.Ds;
                    // Emits a call to the page script doSubmit2 when the response renders.
                    Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                    LbNoticemanageId.Text = ds.Tables[0].Rows[0]["managerid"].ToString();
                    lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                    lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                    viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                    // The body is stored URL-encoded; it is decoded and placed as HTML.
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());
                     // 有附件则显示附件
                    if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
                    {
                        lbFujian.Visible = true;
                        // The attachment field is a '|'-separated list of file names, so
                        // "a.doc|b.pdf" gives two list items.
                        string[] arr = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                        BulletedList1.DataSource = arr;
                        BulletedList1.DataBind();
                    }
                    else
                    {
                        lbFujian.Visible = false;
                        // Clearing keeps a previously viewed notice's files from staying listed.
                        BulletedList1.Items.Clear();
                    }
                    // 只允许发布人或管理员删除或修改
                    if (!mg.MgRank.Equals("超级管理员") && !LbNoticemanageId.Text.Equals(mg.MgId))
                    {
                        // The buttons are hidden unless the rank is "超级管理员" or the user's MgId
                        // matches the notice's managerid. BtDelClick repeats this check against
                        // LbNoticemanageId.
                        BtDel.Visible = false;
                        BtEdit.Visible = false;
                    }
                    else
                    {
                        BtDel.Visible = true;
                        BtEdit.Visible = true;
                    }
                }
            }
        }
        #region 设定GridView的Style和表格宽度
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated runs for header, data and footer rows, so column 0 is hidden in each one
            // and the columns stay aligned.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, including the hidden one: 5 cells give 20% each.
            int ColsWidth = 100 / e.Row.Cells.Count;
            // 设定表格宽度
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ColsWidth.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        /// <summary>
        /// 删除
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // 只允许发布人或管理员删除或修改
            if (!mg.MgRank.Equals("超级管理员") && !LbNoticemanageId.Text.Equals(mg.MgId))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有修改权限。')</script>");
            }
            else
            {
                // Re-reads the notice so the current attachment list is known before the record is
                // removed.
                dsinfo = NoticeBLL.SelectNotice(LbId.Text);
                // When no row comes back, nothing is deleted and the list is not refreshed.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // 有附件则删除附件
                    LsC.DelFile("notice", dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString());
                    // The files are removed first, then the record.
                    NoticeBLL.DelNotice(LbId.Text);
                    // btnclose is emitted to close the detail view after the delete.
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                    // 删除后显示信息
                    #region 每页行数默认20行
                    int intPageNum = 1;
                    // Same page and size resolution as Page_Load, so the list reloads at the
                    // position from the URL.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                    {
                        intPageNum = int.Parse(Request.QueryString["Page"], mg.Cu());
                    }

                    int intPageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                    {
                        intPageRows = int.Parse(Request.QueryString["Record_Per_Page"], mg.Cu());
                    }
                    #endregion
                    // 显示公告信息
                    ViewList(intPageNum, intPageRows);
                }
            }
        }
        /// <summary>
        /// 编辑公告
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            // Uses the id left in LbId by the last row selection.
            Response.Redirect("LNoticeEdit.aspx?id=" + LbId.Text);
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Each item's text is an attachment file name from the split in
            // GridView1SelectedIndexChanging, looked up under the notice folder.
            LsC.DownFile("notice\\", BulletedList1.Items[e.Index].Text, Page);
        }
    }
}
