/*
 * Lists notices in a paged grid and, when a row is clicked, fills a detail area with that notice's
 * manager, date, department, title, content and attachments. On the first load it also deletes the
 * temp folder once per calendar day, using a stored update time. The page number and page size
 * come from the query string or the DdlNum dropdown. ViewList binds one page and builds the pager
 * links. Each row posts back a grid Select command, which SelectedIndexChanging uses to look up
 * the notice by the text of the row's first cell.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;

namespace Web.yw
{
    public partial class Notice : Page
    {
        /// <summary>
        /// Holds the SelectNotice result; a null StrException together with at least one row is
        /// treated as success.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private DataSet ds;
        private readonly LSSystem systemBLL = new LSSystem();
        private readonly LSPublic LsPublicBLL = new LSPublic();
        private readonly LSNotice NoticeBLL = new LSNotice();
        private readonly LsClass LsC = new LsClass();

        /// <summary>
        /// Replaced from the session on every load; its Cu() supplies the culture used for every
        /// parse and format on this page.
        /// </summary>
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                string date = systemBLL.SelectUpdateTime();
                if (!string.IsNullOrWhiteSpace(date))
                {
                    try
                    {
                        // Compares day strings only: a stored time from late the previous evening
                        // differs from today and triggers cleanup, while any time today matches
                        // and skips it. The empty catch means an unparsable stored value just
                        // skips cleanup.
                        if (Convert.ToDateTime(date, mg.Cu()).ToString("yyyy-MM-dd", mg.Cu()) != DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()))
                        {
                            var temppath = LsC.FileMappath() + "temp";
                            if (Directory.Exists(temppath))
                            {
                                LsPublicBLL.DelFile(temppath);
                                // The stored time is refreshed only when the temp folder existed,
                                // so while it is absent the check repeats on every first load.
                                systemBLL.UdateTime();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                var pageNum = 1;
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    pageNum = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                }

                // The dropdown supplies the default page size, and a Record_Per_Page query value
                // overrides it.
                int pageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    pageRows = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                ViewList(pageNum, pageRows);
            }
        }

        private void ViewList(int PageNum, int PageRows)
        {
            GridView1.DataSource = NoticeBLL.Select(PageNum, PageRows, string.Empty);
            GridView1.DataBind();
            // The count covers the whole ls_notice table, so with 25 notices and 10 per page the
            // pager is built, while 8 notices clear it.
            var rows = LsPublicBLL.Rows("ls_notice");
            if (rows > PageRows)
            {
                allowpage.InnerHtml = LsPublicBLL.Allowpage(rows, PageRows, PageNum, Path.GetFileName(Request.Path), "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Row.Parent.Parent is the GridView, so clicking anywhere on the row posts back
                // "Select$index" and raises SelectedIndexChanging.
                e.Row.Attributes["OnClick"] =
                    ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
                e.Row.Cells[0].Attributes.Add("style", "text-align:left");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The first cell, hidden by RowCreated, holds the key passed to SelectNotice.
            dsinfo = NoticeBLL.SelectNotice(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                ds = dsinfo.Ds;
                lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                // The content column is stored URL-encoded and is decoded before it is inserted as
                // HTML.
                viewneirong.InnerHtml = HttpUtility.UrlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());
                if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachments are pipe-separated, so "a.doc|b.pdf" binds two bullet items; the
                    // else branch clears the list so a previous notice's files do not remain.
                    var attachments = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    BulletedList1.DataSource = attachments;
                    BulletedList1.DataBind();
                }
                else
                {
                    lbFujian.Visible = false;
                    BulletedList1.Items.Clear();
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so the first column is
            // hidden in each of them.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts the hidden cell too: 5 cells give 20% each, and 3 cells give
            // 33%, leaving 1% unassigned.
            var c = 100 / e.Row.Cells.Count;

            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + c.ToString(mg.Cu()) + "%");
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is used as the file name inside the notice folder.
            LsC.DownFile("notice\\", BulletedList1.Items[e.Index].Text, Page);
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }
    }
}
