/*
 * Displays one plan record chosen by the "id" query-string value and lets the signed-in user act
 * on it. Show loads the record through sy_planBLL.SelectSemester and fills the labels, a
 * URL-decoded HTML block and two attachment lists. When the record's state is "完成", it binds the
 * "jxsb" entries to DataList1 and prefills the user's own entry; otherwise it shows a completion
 * form. TbWanchengClick saves that form and BtSuibiClick saves the user's entry, and each reruns
 * Show so the page reflects the new data. Clicking an attachment streams the file through
 * DownSyAtt from a folder derived from its name.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class PlanDetailsViewPt1 : System.Web.UI.Page
    {
        /// <summary>
        /// Used only for the base folder that attachment downloads are read from, via
        /// FileMappath().
        /// </summary>
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced from Session["mg"] in Page_Load, Show and BtSuibiClick; the download handlers
        /// run on postbacks where none of those run, so DownSyAtt calls Cu() on the instance
        /// created here.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();
        readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();
        /// <summary>
        /// Shared by all queries and overwritten by each one, so once the completed-state branch
        /// starts it no longer holds the plan row.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading happens only on the first request; postback handlers call Show themselves
            // after saving, and the controls otherwise keep their values across postbacks.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                Show();
            }
        }

        private void Show()
        {
            // Checked again here because TbWanchengClick calls Show on a postback, where Page_Load
            // skips its session load and mg would still be the field's fresh instance.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Both the raw and the URL-decoded id must be non-blank; otherwise Show does nothing
            // and every control keeps its markup default.
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"]))
                && !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                // Postback handlers read the plan id back from this label rather than from the
                // query string.
                lbId.Text = Request.QueryString["id"];

                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                // On a failed query the message is shown in an alert and the remaining controls
                // are left unfilled.
                if (dsinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                // An empty result leaves all labels, lists and panels unchanged.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
                    lbClassname.Text = dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString();
                    lbTeachername.Text = dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                    // The content column is stored URL-encoded and goes into the element as markup
                    // after decoding.
                    viewneirong.InnerHtml = System.Web.HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());

                    // The label gets the prefix and the trimmed text only when the column has
                    // non-blank content.
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString()))
                    { lbzhunbei.Text = "教学准备：" + dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim(); }

                    // Cleared first because Show runs again after each save and list items persist
                    // across postbacks.
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
                    {
                        // The column holds file names joined by '|', so "a.doc|b.pdf" becomes two
                        // items; each item's text is the name the click handlers use to locate the
                        // file.
                        string[] attr = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < attr.Length; i++) { BulletedList1.Items.Add(attr[i]); }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                    {
                        string[] attr = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int i = 0; i < attr.Length; i++) { BulletedList_bbs.Items.Add(attr[i]); }
                    }

                    // Exact comparison with no trimming; any other value, including a blank one,
                    // takes the else branch and shows the completion form.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        divwancheng.Visible = false;
                        Panel1.Visible = true;
                        // The first query passes an empty second argument and binds its whole
                        // table to DataList1; the second passes the current MgId and only prefills
                        // tb_suibi from its first row.
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, "", "jxsb");
                        if (dsinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                        DataList1.DataSource = dsinfo.Ds.Tables[0];
                        DataList1.DataBind();
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "jxsb");
                        if (dsinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            tb_suibi.Text = dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString();
                        }
                    }
                    else
                    {
                        divwancheng.Visible = true;
                        Panel1.Visible = false;
                        // Seven dates, today back to six days earlier, formatted in the server's
                        // current culture; TbWanchengClick submits the selected text as is.
                        ddlDate.Items.Add(DateTime.Now.Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-1).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-2).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-3).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-4).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-5).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-6).Date.ToShortDateString());


                        // Only the first row of this result is read, for its classnum column.
                        dsinfo = sy_semesterBLL.Select("是");
                        if (dsinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                        try
                        {
                            // A classnum of "3" yields items "1", "2" and "3"; zero or a negative
                            // number yields none. A missing row, a non-numeric value or one
                            // outside Int16 range throws and lands in the catch, which alerts and
                            // sends the browser to Plan.aspx.
                            int n = Convert.ToInt16(dsinfo.Ds.Tables[0].Rows[0]["classnum"].ToString().Trim(), mg.Cu());
                            for (int i = 0; i < n; i++)
                            {
                                ddlClassid.Items.Add((i + 1).ToString(mg.Cu()));
                            }
                        }
                        catch { ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂时无法提交。');window.location.href='Plan.aspx'</script>"); }
                    }
                }
            }
        }

        /// <summary>
        /// Handles only request-validation failures: it writes a short message with a back link and
        /// clears the error; other errors are left to normal handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            Exception baseEx = HttpContext.Current.Server.GetLastError() as HttpRequestValidationException;
            if (baseEx != null)
            {
                HttpContext.Current.Response.Write(@"请输入合法字符。<a href=""javascript:history.back(0);"">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// The first six characters of the file name pick the subfolder, so "abcdef_notes.pdf" is
        /// read from "...sy\attachment\abcdef\"; names shorter than six characters do nothing.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            string filename = BulletedList1.Items[e.Index].Text.Trim();
            if (filename.Length >= 6)
            {
                string path = LsC.FileMappath() + "sy\\attachment\\" + filename.Substring(0, 6) + "\\";
                DownSyAtt(path, filename);
            }
        }
        /// <summary>
        /// Same lookup as BulletedList1Click for the second attachment list; both lists share one
        /// folder layout.
        /// </summary>
        protected void BulletedListBbsClick(object sender, BulletedListEventArgs e)
        {
            string filename = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (filename.Length >= 6)
            {
                string path = LsC.FileMappath() + "sy\\attachment\\" + filename.Substring(0, 6) + "\\";
                DownSyAtt(path, filename);
            }
        }


        /// <summary>
        /// Streams the file at strPath + strFilename as an attachment; any failure, such as a
        /// missing file, becomes an alert instead of an error page.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string date = "";
                // The last dot decides the extension, so "x.tar.gz" gives ".gz" and falls to the
                // octet-stream default; with no dot, contentType stays an empty string.
                int fileNamePos = strFilename.LastIndexOf(".");
                string contentType = "";
                if (fileNamePos >= 0)
                {
                    date = strFilename.Substring(fileNamePos).ToLower(mg.Cu());
                    switch (date)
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
                //打开文件
                using (System.IO.FileStream fs = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // Discards any page output already buffered so the response carries only the
                    // file bytes.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so characters outside ASCII survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = contentType;
                    // The whole file is loaded into one array sized from its length before it is
                    // written out.
                    byte[] ByteData = new byte[fs.Length];
                    fs.Read(ByteData, 0, (int)fs.Length);
                    Response.BinaryWrite(ByteData);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void TbWanchengClick(object sender, EventArgs e)
        {
            // Saves the selected date, class number and tbAtt text with the state "完成"; Show then
            // re-reads the plan and, seeing the new state, hides the form and shows Panel1.
            trinfo = sy_planBLL.UpdateStateClassId(lbId.Text, "完成", ddlDate.Text, ddlClassid.Text, tbAtt.Text.Trim());
            if (trinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
            Show();
        }

        /// <summary>
        /// An existing entry for this plan and MgId is updated by its row id; otherwise a new entry
        /// is inserted.
        /// </summary>
        protected void BtSuibiClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "jxsb");
            if (dsinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_suibiBLL.UpdateContents(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
            }
            else
            {
                // The course code is kept in no label, so the plan is queried again for it; the
                // other arguments come from labels Show filled on the first request.
                trinfo = sy_suibiBLL.Ins(lbsemester.Text, sy_planBLL.SelectSemester(lbId.Text).Ds.Tables[0].Rows[0]["coursecode"].ToString(), lbGrade.Text, lbClassname.Text,
                    mg.MgId, mg.MgName, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "jxsb");
                if (trinfo.StrException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
            }
            // Reloads so DataList1 and tb_suibi show the saved text.
            Show();
        }
    }
}
