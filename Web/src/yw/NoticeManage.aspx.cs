/*
 * Lists the signed-in user's notices one page at a time, shows a clicked notice in a detail panel,
 * lets its author delete it or open the edit page, and downloads its attachments. Page_Load works
 * out the page number and page size, then ViewList binds the grid and builds the pager. A row
 * click posts back a Select command, so GridView1SelectedIndexChanging loads that notice and keeps
 * its id in LbId, which the delete, edit and download handlers then use. Every handler reads the
 * Session "mg" value again, because page fields start fresh on each request.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class NoticeManage : Page
    {
        private readonly GARTATRO.BLL.LSNotice NoticeBLL = new global::GARTATRO.BLL.LSNotice();
        /// <summary>
        /// Holds the most recent query result. Handlers overwrite it before they read it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private DataSet ds;
        /// <summary>
        /// Starts as a default instance and is replaced from the session in each handler that needs
        /// the user's id.
        /// </summary>
        private GARTATRO.Model.Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds the list only on the first request. Later postbacks rebind through ViewList
            // from their own handlers.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(url) ends the response, so the cast below runs only when a
                    // session value exists.
                    Response.Redirect(@"/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                //初始化列表值
                int pg = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text, so a malformed
                    // Page value fails the request.
                    pg = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                }
                // The dropdown sets the default page size, and a Record_Per_Page query value
                // overrides it, so pager links keep their page size.
                int pr = Convert.ToInt16(DdlNum.SelectedItem.Value);
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    pr = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }

                ViewList(pg, pr);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }

        private void ViewList(int PageNum, int PageRows)
        {
            //1.判断登录
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //2.绑定grid

            GridView1.DataSource = NoticeBLL.SelectM(PageNum, PageRows, mg.MgId);
            GridView1.DataBind();

            //3.绑定分页
            int Rowstotal = LsPublicBLL.Rows("ls_notice", "managerid", mg.MgId);
            // Pager HTML is built only when there is more than one page: 25 rows at 10 per page
            // gives a pager, while exactly 10 rows at 10 per page clears it.
            if (Rowstotal > PageRows)
            {
                allowpage.InnerHtml = LsPublicBLL.Allowpage(Rowstotal, PageRows, PageNum, Path.GetFileName(Request.Path), "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        /// <summary>
        /// 行选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //1.判断登录
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Reads the first cell, which RowCreated hides from view, and uses its text as the
            // notice id for this lookup and for the later delete, edit and download actions.
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            //根据id查询数据
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // On an error or an empty result nothing is updated, so the panel keeps whatever
            // notice it showed before.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                ds = dsinfo.Ds;
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                LbNoticemanageId.Text = ds.Tables[0].Rows[0]["managerid"].ToString();
                lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                // Notice content is stored URL-encoded and is decoded before it is set as HTML.
                viewneirong.InnerHtml = HttpUtility.UrlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());
                //附件
                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one '|'-separated string, so "a.doc|b.pdf" becomes
                    // two list items.
                    string[] att = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    BulletedList1.DataSource = att;
                    BulletedList1.DataBind();
                }
                else
                {
                    lbFujian.Visible = false;
                    // Clearing the list stops the attachments of a previously viewed notice from
                    // showing.
                    BulletedList1.Items.Clear();
                }
                // Edit and delete appear only when the notice's managerid exactly matches the
                // current user's id.
                if (!string.Equals(LbNoticemanageId.Text, mg.MgId, StringComparison.Ordinal))
                {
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

        /// <summary>
        /// 列创建前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column in every row, header included, so the id column is never
            // displayed.
            e.Row.Cells[0].Visible = false; //调整第一列不显示
            e.Row.Style.Add("word-break", "overflow-wrap");
            //动态获取列数算占比
            int intCell = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCell.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 根据鼠标的滑动事件而加亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Keeps the row's original colour in the client variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The row's parent is the grid's inner table and that table's parent is the grid
                // itself, so a click anywhere posts "Select$index" to GridView1, which raises
                // SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
                e.Row.Cells[0].Attributes.Add("style", "text-align:left");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelClick(object sender, EventArgs e)
        {
            //1.判断登录
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // Loads the notice again and returns silently unless it exists and its managerid
            // matches the session user's id, so the check does not rely only on the button being
            // visible.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0
                || !string.Equals(dsinfo.Ds.Tables[0].Rows[0]["managerid"].ToString(), mg.MgId, StringComparison.Ordinal))
            {
                return;
            }
            // Attachment names are looked up by id before DelNotice removes the record, because
            // the lookup needs the record to still exist.
            LsC.DelFile("notice", NoticeBLL.GetAttachment(LbId.Text));
            NoticeBLL.DelNotice(LbId.Text);
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            //重新查询数据
            int pg = 1;
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
            {
                pg = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            }
            int pr = Convert.ToInt16(DdlNum.SelectedItem.Value);
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
            {
                pr = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
            }

            ViewList(pg, pr);
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is used as the file name, with files taken from the notice
            // folder.
            LsC.DownFile(@"notice\", BulletedList1.Items[e.Index].Text,this.Page);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtEditClick(object sender, EventArgs e)
        {
            // The edit page receives the selected id in its query string.
            Response.Redirect("NoticeEditManage.aspx?id=" + LbId.Text);
        }
    }
}
