/*
 * Shows one plan, chosen by the id query value, to a request whose session holds an "mg" value,
 * and lets the user either mark the plan finished or, once it is finished, read and write notes on
 * it. Page_Load runs Show only on the first request; TbWanchengClick and BtSuibiClick post back,
 * write through the SY.BLL objects and call Show again so the page reflects the new data. Show
 * picks one of two views from the plan's state column: the completion form (date, class number,
 * text) or Panel1 with the plan's notes and the user's own note. Attachment names are stored
 * pipe-separated, listed as links and streamed from disk by DownSyAtt.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.sy.show
{
    /// <summary>
    /// 教师自行计划,学生主页查看查看任务
    /// </summary>
    public partial class StPlanDetailsViewPt : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of whichever query ran last; each BLL call overwrites it, so every read
        /// of dsinfo.Ds refers to the most recent call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced by the session value in Page_Load, Show and BtSuibiClick; on other postbacks it
        /// stays the instance created here.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();

        /// <summary>
        /// 任务查看
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loads only on the first request; on postbacks the labels and lists keep their values
            // through view state, which the click handlers rely on.
            if (!IsPostBack)
            {               
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                Show();
            }
        }

        private void Show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Both the raw query value and its decoded form must be non-blank; otherwise nothing
            // is loaded and every label stays empty.
            if ((!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])))
                &&
                    (!string.IsNullOrWhiteSpace(Request.QueryString["id"])))
            {
                // The id is kept in lbId so postback handlers read it from there rather than from
                // the query string.
                lbId.Text = Request.QueryString["id"];
                //查看计划
                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                // On a BLL error the message is shown in an alert and the rest of the page is left
                // unfilled.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // An unknown id gives zero rows, which leaves the page blank with no message.
                if ((dsinfo.Ds.Tables[0].Rows.Count > 0))
                {
                    lbsemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
                    lbTeachername.Text = dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                    // The stored body is URL-encoded; it is decoded and inserted as raw HTML, not
                    // as text.
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    // The prefix is added only when there is preparation text, so a blank value
                    // leaves the label empty.
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString()))
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                    }
                    // Cleared before refilling because Show runs again after postbacks while the
                    // items persist in view state.
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
                    {
                        // Example: "201612a.doc|201612b.pdf" gives two links; "a||b" would give an
                        // empty middle item, which the click handler ignores because it is shorter
                        // than six characters.
                        string[] syattachment = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < syattachment.Length; i++)
                        {
                            BulletedList1.Items.Add(syattachment[i]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                    {
                        string[] syattachment_bbs = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int i = 0; i < syattachment_bbs.Length; i++)
                        {
                            BulletedList_bbs.Items.Add(syattachment_bbs[i]);
                        }
                    }
                    // Compared with the same literal that TbWanchengClick writes, so a successful
                    // completion switches the page to this branch on the next Show.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        divwancheng.Visible = false;
                        Panel1.Visible = true;
                        // An empty user argument is passed here, and the DataList shows whatever
                        // rows this call returns for the plan.
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, "", "stsb");
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        DataList1.DataSource = dsinfo.Ds.Tables[0];
                        DataList1.DataBind();
                        // Same query narrowed to mg.MgId; its first row prefills the note box, and
                        // with no row the box keeps its current text.
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "stsb");
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            tb_suibi.Text = dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString();
                        }
                    }
                    else
                    {
                        divwancheng.Visible = true;
                        Panel1.Visible = false;
                        // Seven choices, today back to six days earlier, formatted as short dates
                        // in the server's current culture; the chosen text is what TbWanchengClick
                        // stores.
                        ddlDate.Items.Add(DateTime.Now.Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-1).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-2).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-3).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-4).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-5).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-6).Date.ToShortDateString());
                        // Only the first row's classnum is used to build the class choices.
                        dsinfo = sy_semesterBLL.Select("是");//查询班级数
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        try
                        {
                            // Example: classnum "4" gives items "1" to "4"; "0" gives an empty
                            // list; a missing row, a non-numeric value or one outside the Int16
                            // range throws and is caught below.
                            int classnum = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["classnum"].ToString().Trim(), mg.Cu());
                            for (int i = 0; i < classnum; i++)
                            {
                                ddlClassid.Items.Add((i+1).ToString(mg.Cu()));
                            }
                        }
                        catch
                        {
                            // After the alert the browser moves to Plan.aspx, resolved relative to
                            // this page's folder.
                            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂时无法提交。');window.location.href='Plan.aspx'</script>");
                        }
                    }
                }
            }
        }

        public StPlanDetailsViewPt()
        {

        }

        /// <summary>
        /// Handles only request validation failures, such as markup typed into tb_suibi or tbAtt:
        /// it writes a message with a back link and clears the error so ASP.NET shows no error
        /// page; any other error is left as it is.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            System.Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // e.Index is the position of the clicked item, whose text is the stored file name.
            string fnm = BulletedList1.Items[e.Index].Text.Trim();
            // The first six characters name the subfolder, so "201612a.doc" is read from
            // sy\attachment\201612\ under the path LsC.FileMappath() returns; shorter names do
            // nothing.
            if (fnm.Length >= 6)
            {
                string strPath = LsC.FileMappath() + @"sy\attachment\" + fnm.Substring(0, 6) + @"\";
                DownSyAtt(strPath, fnm);
            }
        }
        protected void BulletedListBbsClick(object sender, BulletedListEventArgs e)
        {
            // Same lookup as BulletedList1Click; forum attachments share the same folder scheme.
            string fnm = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (fnm.Length >= 6)
            {
                string strPath = LsC.FileMappath() + @"sy\attachment\" + fnm.Substring(0, 6) + @"\";
                DownSyAtt(strPath, fnm);
            }
        }
        /// <summary>
        /// Sends one file as a download, ending the response; any failure along the way, such as a
        /// missing file, ends in a single alert instead.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string fileExtension = "";
                int pos = strFilename.LastIndexOf(".");
                string contentType = "";
                // The extension is taken from the last dot and lowercased, so "Report.PDF" gives
                // ".pdf"; a name with no dot keeps an empty content type.
                if (pos >= 0)
                {
                    fileExtension = strFilename.Substring(pos).ToLower();

                    switch (fileExtension)
                    {
                        case ".doc":
                            contentType = "application/msword";
                            break;
                        case ".docx":
                            contentType = "application/msword";
                            break;
                        case ".xls":
                            contentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            contentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contentType = "application/pdf";
                            break;
                        case ".jpg":
                            contentType = "image/jpeg";
                            break;
                        case ".gif":
                            contentType = "image/gif";
                            break;
                        case ".png":
                            contentType = "image/png";
                            break;
                        default:
                            contentType = "application/octet-stream";
                            break;
                    }
                }
                // FileShare.Read lets other requests read the same file while it is open.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    // Buffering plus the Clear above drops any page output already written, so
                    // only these headers and the file bytes are sent.
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so non-ASCII characters survive the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));//设置保存文件的编码
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//从控件中 读取文件名的编码 然后 才发送客户端显示 中文也正确
                    Response.ContentType = contentType;
                    // The whole file is loaded into memory in one array sized from its length.
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, (int)fs.Length);

                    Response.BinaryWrite(b);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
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
        /// <summary>
        /// 2016年12月15日 完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TbWanchengClick(object sender, EventArgs e)
        {
            // Stores the completion state together with the chosen date text, chosen class number
            // and trimmed tbAtt text for the plan in lbId.
            trinfo = sy_planBLL.UpdateStateClassId(lbId.Text, "完成", ddlDate.Text, ddlClassid.Text, tbAtt.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Show now sees the completed state and displays Panel1 instead of the form.
            Show();
        }

        /// <summary>
        /// Keeps one note per user per plan: the user's existing row is updated, otherwise a new
        /// row is inserted.
        /// </summary>
        protected void BtSuibiClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "stsb");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // An existing row is updated by its id. Otherwise the insert takes semester, grade and
            // title from the labels Show filled, and a fresh SelectSemester call supplies the
            // course code, which the page does not hold.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                //有数据则修改
                trinfo = sy_suibiBLL.UpdateContents(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

            }
            else
            {
                //新建
                trinfo = sy_suibiBLL.Ins(lbsemester.Text, sy_planBLL.SelectSemester(lbId.Text).Ds.Tables[0].Rows[0]["coursecode"].ToString(), lbGrade.Text, "0", mg.MgId, mg.MgName,
                    lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "stsb");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Rerunning Show rebinds the DataList so the saved note appears in the list.
            Show();
        }
    }
}
