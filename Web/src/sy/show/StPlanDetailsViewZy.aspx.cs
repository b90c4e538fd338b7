/*
 * Shows one plan record chosen by the query-string id and lets the user download its attachments
 * and save an entry of their own. Show loads the record through sy_planBLL into labels, an HTML
 * block and two pipe-separated attachment lists. It then takes one of two paths on the record's
 * state. For "完成" it fills Panel1 with entries from sy_suibiBLL. Otherwise it checks the lab date
 * from sy_labplanBLL to decide whether divwancheng is shown. Later click handlers read the id back
 * from lbId.Text, not the query string. The dsinfo field is overwritten by every query, so each
 * result must be read before the next call.
 */
using LS;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class StPlanDetailsViewZy : System.Web.UI.Page
    {
        /// <summary>
        /// Runs the session check and Show only on the first request. Postbacks rely on the label
        /// values kept in view state, and on BtSuibiClick calling Show itself.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                // Show repeats this check and cast because BtSuibiClick also calls it on postback,
                // where this branch is skipped.
                mg = (GARTATRO.Model.Mg)Session["mg"];
                Show();
            }

        }
        #region private void Show()
        /// <summary>
        /// 显示
        /// </summary>
        private void Show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The id must be non-blank both as given and after URL decoding. Otherwise every label
            // stays at its markup value and nothing is queried.
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) && !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                // lbId.Text is the only copy of the id that the download, state and entry handlers
                // read later.
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                // If the BLL call returns an error text, it is shown in a script alert and Show
                // stops. Later fields stay unfilled.
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Only the first row of table 0 is used. With zero rows the page shows no record
                // data.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString();
                    lbTeachername.Text = dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                    // sycontents is URL-decoded before it becomes inner HTML. For example,
                    // "%3Cb%3Ehi%3C%2Fb%3E" renders as bold "hi".
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    // The prefixed text is set only when the field has non-blank content.
                    // Otherwise lbzhunbei keeps whatever text the markup gives it.
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString()))
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() + "";
                    }
                    // Clearing first matters because Show runs again after BtSuibiClick on the
                    // same page instance. Without it, the items would be added a second time.
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
                    {
                        // Each "|" starts a new list item. "a.doc|b.pdf" gives two items, and the
                        // item text is later used as the file name to download.
                        string[] strFiles = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < strFiles.Length; i++)
                        {
                            BulletedList1.Items.Add(strFiles[i]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                    {
                        string[] strFiles = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int i = 0; i < strFiles.Length; i++)
                        {
                            BulletedList_bbs.Items.Add(strFiles[i]);
                        }
                    }
                    // teacherid is read here because dsinfo is replaced by the next query. After
                    // that, the plan row is no longer reachable.
                    string teacherid = dsinfo.Ds.Tables[0].Rows[0]["teacherid"].ToString().Trim();
                    // An exact match with "完成" chooses the branch with the entry panel. Any other
                    // state goes to the lab-date check.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        Panel1.Visible = true;
                        // This call passes an empty second argument, and its table binds to
                        // DataList1.
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, "", "stsb");
                        if (dsinfo.StrException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        DataList1.DataSource = dsinfo.Ds.Tables[0];
                        DataList1.DataBind();
                        // This call passes mg.MgId. If it returns a row, that row's sycontents
                        // prefills tb_suibi, so a saved entry can be edited.
                        dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "stsb");
                        if (dsinfo.StrException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            tb_suibi.Text = dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString();
                        }
                    }
                    else
                    {
                        dsinfo = sy_labplanBLL.Select(lbId.Text);
                        if (dsinfo.StrException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // If labdate is missing or cannot be parsed with mg.Cu(), the
                            // exception is swallowed and divwancheng keeps its current visibility.
                            try
                            {
                                TimeSpan ts = DateTime.Now - Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu());
                                // Showing divwancheng needs two things. mg.MgId must equal the
                                // plan's teacherid, and now must be strictly after labdate and
                                // strictly before labdate plus seven days. With labdate at 08:00
                                // on day 10, the control appears from just after 08:00 on day 10
                                // until 08:00 on day 17.
                                if (mg.MgId == teacherid)
                                {
                                    if (DateTime.Now < Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).AddDays(7) && DateTime.Now > Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()))
                                    {
                                        divwancheng.Visible = true;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                    }
                }
            }

        }
        #endregion

        #region protected void Page_Error(object sender, EventArgs e)
        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Error(object sender, EventArgs e)
        {
            // Only HttpRequestValidationException is handled. It writes a message with a back link
            // and clears the error, so ASP.NET does not render its error page. Other exceptions
            // are left to the normal error handling.
            Exception ex = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
                return;
            }
        }
        #endregion

        #region protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The first six characters of the clicked item's text name the subfolder.
            // "abcdefgh.pdf" is read from the FileMappath root plus "sy\attachment\abcdef\". Names
            // shorter than six characters are ignored.
            string strFilename = BulletedList1.Items[e.Index].Text.Trim();
            if (strFilename.Length >= 6)
            {
                string strFilepath = LsC.FileMappath() + "sy\\attachment\\" + strFilename.Substring(0, 6) + "\\";
                DownSyAtt(strFilepath, strFilename);
            }
        }
        #endregion

        #region protected void BulletedListBbsClick(object sender, BulletedListEventArgs e)
        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BulletedListBbsClick(object sender, BulletedListEventArgs e)
        {
            // Uses the same folder scheme as BulletedList1, so both lists read from the same
            // attachment root.
            string strFilename = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (strFilename.Length >= 6)
            {
                string strFilepath = LsC.FileMappath() + "sy\\attachment\\" + strFilename.Substring(0, 6) + "\\";
                DownSyAtt(strFilepath, strFilename);
            }
        }
        #endregion

        #region private void DownSyAtt(string strPath, string strFilename)
        /// <summary>
        /// 下载致课案等
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strFilename"></param>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string mimeType = ""; //mimetype
                // The content type comes from the text after the last dot, lowercased with
                // mg.Cu(). "Plan.DOCX" gives ".docx", which maps to "application/msword". A name
                // without a dot leaves the type as an empty string.
                int fileExt = strFilename.LastIndexOf(".");
                string strAssending = "";
                if (fileExt >= 0)
                {
                    mimeType = strFilename.Substring(fileExt).ToLower(mg.Cu());
                    switch (mimeType)
                    {
                        case ".doc":
                            strAssending = "application/msword";
                            break;
                        case ".docx":
                            strAssending = "application/msword";
                            break;
                        case ".xls":
                            strAssending = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strAssending = "application/ms-excel";
                            break;
                        case ".ppt":
                            strAssending = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strAssending = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strAssending = "application/pdf";
                            break;
                        case ".jpg":
                            strAssending = "image/jpeg";
                            break;
                        case ".gif":
                            strAssending = "image/gif";
                            break;
                        case ".png":
                            strAssending = "image/png";
                            break;
                        default:
                            strAssending = "application/octet-stream";
                            break;
                    }
                }
                // The whole file is read into one buffer sized to its length, so the int cast
                // assumes it fits in an int.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded into the Content-Disposition header, so the
                    // browser saves the download under that name.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = strAssending;
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    // Ends the response after the bytes are flushed, so no page markup follows the
                    // file.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any exception in the try block, for example a missing file, ends up here. It
                // registers the alert instead of returning data.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                return;
            }
        }
        #endregion

        #region protected void TbWanchengClick(object sender, EventArgs e)
        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TbWanchengClick(object sender, EventArgs e)
        {
            // The plan is set to "完成" along with the text from tbAtt. On success, only divwancheng
            // is hidden. Show is not called, so Panel1 appears only when the page is next loaded.
            trinfo = sy_planBLL.UpdateState(lbId.Text, "完成", tbAtt.Text.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            divwancheng.Visible = false;
        }
        #endregion

        #region protected void BtSuibiClick(object sender, EventArgs e)
        /// <summary>
        ///提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSuibiClick(object sender, EventArgs e)
        {
            // Each click looks up the user's existing entry for this plan. It updates that entry's
            // contents by its row id, or inserts a new one if none is found.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = sy_suibiBLL.SelectId(lbId.Text, mg.MgId, "stsb");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_suibiBLL.UpdateContents(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                // coursecode is fetched again from sy_planBLL because no control on the page holds
                // it. The other values come from the labels restored from view state.
                trinfo = sy_suibiBLL.Ins(lbsemester.Text, sy_planBLL.SelectSemester(lbId.Text).Ds.Tables[0].Rows[0]["coursecode"].ToString(), lbGrade.Text, "0", mg.MgId, mg.MgName, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "stsb");
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Running Show again re-binds DataList1 and tb_suibi from the stored data, so the
            // saved text is displayed as stored.
            Show();
        }
        #endregion


        /// <summary>
        /// Shared result holder for every read query. Each call replaces it, and code reads its
        /// tables right away before the next query.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the result of the latest write call. Only its StrException is checked.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Starts as an empty instance and is replaced from Session["mg"] before any code reads
        /// MgId or Cu().
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

       
        /// <summary>
        /// BLL objects are created per page instance and used only through the calls shown here.
        /// </summary>
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        private readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();
       
    }
}
