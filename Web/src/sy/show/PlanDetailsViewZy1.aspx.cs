/*
 * Shows one lab plan, chosen by the "id" query value, and lets the signed-in user mark it
 * finished, download its attachments and save a personal note. Page_Load calls Show on the first
 * request only. Show reads the plan through SYPlan and fills the labels and attachment lists. When
 * the plan's state is "完成" it binds the notes from SYSuibi; otherwise it uses the lab date from
 * SYLabPlan to decide whether divwancheng is revealed. The two button handlers write through
 * SYPlan or SYSuibi, and the note handler calls Show again to refresh the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.show
{
    public partial class PlanDetailsViewZy1 : Page
    {
        /// <summary>
        /// Shared holder for each query result; Show and BtSuibiClick overwrite it in turn, so
        /// after the notes or lab-date query it no longer holds the plan row.
        /// </summary>
        private DataSetInfo _mDsinfo = new DataSetInfo();
        private TransitInfo _mTrinfo = new TransitInfo();
        private readonly LsClass _lsC = new LsClass();
        /// <summary>
        /// A new page instance starts with an empty Mg, so each handler that needs the user reloads
        /// it from Session["mg"].
        /// </summary>
        private Mg _mg = new Mg();
        private readonly SYPlan _sYPlanBll = new SYPlan();
        private readonly SYLabPlan _sYLabPlanBll = new SYLabPlan();
        private readonly SYSuibi _sYSuibiBLL = new SYSuibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // On postback the controls keep their values from view state, so Show runs again only
            // when BtSuibiClick calls it.
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            _mg = (Mg)Session["mg"];
            Show();
        }

        private void Show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            _mg = (Mg)Session["mg"];
            // Without an id nothing is loaded and every label stays empty.
            if (string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) ||
                Request.QueryString["id"] == null) return;
            // lbId carries the plan id across postbacks; TbWanchengClick and BtSuibiClick read it
            // from here rather than from the query string.
            lbId.Text = Request.QueryString["id"];

            _mDsinfo = _sYPlanBll.SelectSemester(lbId.Text);
            if (_mDsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mDsinfo.StrException + "')</script>");
                return;
            }

            // An empty result leaves the page blank, with no message.
            if (_mDsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            lbsemester.Text = _mDsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
            lbCoursename.Text = _mDsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();
            lbGrade.Text = _mDsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
            lbClassname.Text = _mDsinfo.Ds.Tables[0].Rows[0]["classname"].ToString();
            lbTeachername.Text = _mDsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
            lbBiaoti.Text = _mDsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
            // The contents column is stored URL-encoded and is decoded before being placed into
            // the page as HTML.
            viewneirong.InnerHtml = HttpUtility.UrlDecode(_mDsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
            // When there is no preparation text, lbzhunbei keeps its previous text and no prefix
            // is shown.
            if (!string.IsNullOrWhiteSpace(_mDsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString()))
            {
                lbzhunbei.Text = "教学准备：" + _mDsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
            }
            // Clearing first matters because BulletedList items persist in view state and Show can
            // run a second time from BtSuibiClick, which would otherwise duplicate every entry.
            BulletedList1.Items.Clear();
            if (!string.IsNullOrWhiteSpace(_mDsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
            {
                // Attachment names are stored as one '|'-separated string, so "a.doc|b.pdf" gives
                // two items; each item's text is later used directly as the file name to download.
                var arr = _mDsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                foreach (var t in arr)
                {
                    BulletedList1.Items.Add(t);
                }
            }
            BulletedList_bbs.Items.Clear();
            if (!string.IsNullOrWhiteSpace(_mDsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
            {
                var arr = _mDsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                foreach (var t in arr)
                {
                    BulletedList_bbs.Items.Add(t);
                }
            }
            //添加随笔
            //查询是否需要添加随笔
            var teacherid = _mDsinfo.Ds.Tables[0].Rows[0]["teacherid"].ToString().Trim();
            // A finished plan shows the notes panel; any other state goes to the lab-date check.
            if (_mDsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
            {
                Panel1.Visible = true;
                //显示随笔内容
                _mDsinfo = _sYSuibiBLL.SelectId(lbId.Text, "", "jxsb");
                if (_mDsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mDsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = _mDsinfo.Ds.Tables[0];
                DataList1.DataBind();

                // This second query is filtered by the current user's id; when it returns a row,
                // that row's text is loaded into tb_suibi, so saving edits it rather than adding a
                // new one.
                _mDsinfo = _sYSuibiBLL.SelectId(lbId.Text, _mg.MgId, "jxsb");
                if (_mDsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mDsinfo.StrException + "')</script>");
                    return;
                }
                if (_mDsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    tb_suibi.Text = _mDsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString();

                }

            }
            else
            {
                //查询实验的时间
                _mDsinfo = _sYLabPlanBll.Select(lbId.Text);
                if (_mDsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mDsinfo.StrException + "')</script>");
                    return;
                }
                // teacherid was captured before this query replaced the plan data in _mDsinfo,
                // which is why it can still be compared below.
                if (_mDsinfo.Ds.Tables[0].Rows.Count <= 0) return;
                // Any exception here, such as a labdate that does not parse in the user's culture,
                // is swallowed and the block stays hidden.
                try
                {
                    if (_mg.MgId == teacherid)
                    {
                        // The plan's teacher sees the completion block only between the lab date
                        // and seven days after it; the return skips the type check. A lab dated
                        // ten days ago fails this test, so only the check below can show the
                        // block.
                        if (DateTime.Now < Convert.ToDateTime(_mDsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), _mg.Cu()).AddDays(7)
                            && DateTime.Now > Convert.ToDateTime(_mDsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), _mg.Cu()))
                        {
                            divwancheng.Visible = true;
                            return;
                        }
                    }
                    // With query type "m", any user sees the block once the lab date has passed,
                    // with no upper limit.
                    if (Request.QueryString["type"] != null && Request.QueryString["type"] == "m" && DateTime.Now > Convert.ToDateTime(_mDsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), _mg.Cu()))
                    {
                        divwancheng.Visible = true;
                    }

                }
                catch
                {
                    // ignored
                }
            }

        }




        protected void Page_Error(object sender, EventArgs e)
        {
            var exOri = Server.GetLastError();
            // Only request-validation errors, raised when posted text looks like markup, are
            // answered here; ClearError replaces the standard error page with this message. Other
            // errors pass through unchanged.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        //附件下载
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            var h = BulletedList1.Items[e.Index].Text.Trim();
            // The subfolder comes from the first six characters of the name, so shorter names are
            // ignored. For example, "abcdef_plan.doc" is read from "sy\attachment\abcdef\".
            if (h.Length < 6) return;
            var savePath = _lsC.FileMappath() + "sy\\attachment\\" + h.Substring(0, 6) + "\\";

            DownsSyAtt(savePath, h);
        }

        //附件下载
        protected void BulletedListBbsClick(object sender, BulletedListEventArgs e)
        {
            var h = BulletedList_bbs.Items[e.Index].Text.Trim();
            // Same rule as BulletedList1Click; both lists read from the same attachment folder.
            if (h.Length < 6) return;
            var savePath = _lsC.FileMappath() + "sy\\attachment\\" + h.Substring(0, 6) + "\\";

            DownsSyAtt(savePath, h);
        }

        /// <summary>
        /// Sends the file at strPath plus strFilename as an attachment. The content type comes from
        /// the extension, and any failure, including a missing file, is reported as a client-side
        /// alert.
        /// </summary>
        private void DownsSyAtt(string strPath, string strFilename)
        {
            try
            {
                var strExt = "";
                // The extension is taken from the last dot and lowercased using the user's
                // culture; a name without a dot leaves the content type empty.
                var intpos = strFilename.LastIndexOf(".");
                var strContentType = "";
                if (intpos >= 0)
                {
                    // 截取文件后缀
                    strExt = strFilename.Substring(intpos).ToLower(_mg.Cu());

                    switch (strExt)
                    {
                        // 连接类型和文件后缀名        
                        case ".doc":
                            strContentType = "application/msword";
                            break;
                        case ".docx":
                            strContentType = "application/msword";
                            break;
                        case ".xls":
                            strContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strContentType = "application/pdf";
                            break;
                        case ".jpg":
                            strContentType = "image/jpeg";
                            break;
                        case ".gif":
                            strContentType = "image/gif";
                            break;
                        case ".png":
                            strContentType = "image/png";
                            break;
                        default:
                            strContentType = "application/octet-stream";
                            break;
                    }
                }
                using (var fs = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;
                    // The whole file is read into memory and written in one block.
                    var fileBuffer = new byte[fs.Length];
                    fs.Read(fileBuffer, 0, (int)fs.Length);
                    Response.BinaryWrite(fileBuffer);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    // Setting SuppressContent before End keeps the page markup from being appended
                    // after the file bytes.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void TbWanchengClick(object sender, EventArgs e)
        {
            // Stores the "完成" state together with the tbAtt text, then hides the block. The labels
            // are not reloaded, so the notes panel first appears on the next load.
            _mTrinfo = _sYPlanBll.UpdateState(lbId.Text, "完成", tbAtt.Text.Trim());
            if (_mTrinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mTrinfo.StrException + "')</script>");
                return;
            }
            divwancheng.Visible = false;
        }

        protected void BtSuibiClick(object sender, EventArgs e)
        {
            //添加随笔
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            _mg = (Mg)Session["mg"];
            //查询是否已经添加
            _mDsinfo = _sYSuibiBLL.SelectId(lbId.Text, _mg.MgId, "jxsb");
            if (_mDsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mDsinfo.StrException + "')</script>");
                return;
            }
            // If the user already has a note for this plan, its content is updated by row id;
            // otherwise a new row is inserted.
            if (_mDsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                _mTrinfo = _sYSuibiBLL.UpdateContents(_mDsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (_mTrinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mTrinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                // The course code is not kept in any label, so the plan is queried again here to
                // get it.
                _mTrinfo = _sYSuibiBLL.Ins(lbsemester.Text, _sYPlanBll.SelectSemester(lbId.Text).Ds.Tables[0].Rows[0]["coursecode"].ToString(), lbGrade.Text, lbClassname.Text
                                                                               , _mg.MgId, _mg.MgName, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "jxsb");
                if (_mTrinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + _mTrinfo.StrException + "')</script>");
                    return;
                }
            }
            // Rerunning Show refreshes the note list and the editor with the saved text.
            Show();
        }
    }
}
