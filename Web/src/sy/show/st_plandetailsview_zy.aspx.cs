/*
 * Shows one plan record, chosen by the id query-string value, to a logged-in user, and lets them
 * download its attachments and keep a personal note on it. On first load show() reads the plan
 * through sy_planBLL and fills the labels, the HTML content block and two attachment lists. It
 * then branches on the state column: a completed plan reveals Panel1 with notes from sy_suibiBLL,
 * and otherwise sy_labplanBLL decides whether the plan's teacher may mark it completed. lbId
 * carries the id across postbacks, so the button handlers read it instead of the query string.
 * Each BLL call returns an object whose strException, when set, is shown as a browser alert and
 * ends the handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
namespace Web.sy.show
{
    public partial class st_plandetailsview_zy : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every lookup, and each call replaces it, so any value still needed from an
        /// earlier result must be copied out before the next call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Reassigned from Session["mg"] in each entry point, which supplies mgid and mgname for
        /// the teacher check and the note calls.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg(); SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan(); SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi(); 
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On postbacks the labels and lists come back from
            // view state and the button handlers take over.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below is
                    // reached only when a session user exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                show();
            }
        }
        private void show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // A missing or empty id skips everything and leaves the page at its markup defaults.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                // Kept in a label so the id survives postbacks for tbWancheng_Click and
                // bt_suibi_Click.
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString();
                    lbTeachername.Text = dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    // Decoded with HtmlDecode and assigned as inner HTML, so the stored content
                    // renders as markup rather than as text.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    if (dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() != "")
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                    }
                    // Cleared before refilling because bt_suibi_Click calls show() again on a
                    // postback, when the old items are still held in view state.
                    BulletedList1.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                    {
                        // The field holds names separated by '|'; for example "a.doc|b.pdf" gives
                        // two entries, and each entry's text is what the click handler later uses
                        // to find the file.
                        string[] strbbsatt = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < strbbsatt.Length; i++)
                        {
                            BulletedList1.Items.Add(strbbsatt[i]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                    {
                        string[] strbbsatt = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int i = 0; i < strbbsatt.Length; i++)
                        {
                            BulletedList_bbs.Items.Add(strbbsatt[i]);
                        }
                    }
                    // Read now because the next lookup, in either branch, overwrites dsinfo.
                    string strteacherid = dsinfo.ds.Tables[0].Rows[0]["teacherid"].ToString().Trim();
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                         Panel1.Visible = true;
                        // The first lookup passes an empty second argument and binds whatever rows
                        // come back to DataList1.
                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, "", "stsb");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        DataList1.DataSource = dsinfo.ds.Tables[0];
                        DataList1.DataBind();
                        // The second lookup passes the current user's mgid; its first row, if any,
                        // prefills tb_suibi for editing.
                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid, "stsb");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            tb_suibi.Text = dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString();
                        }

                        }
                    else
                    {
                        dsinfo = sy_labplanBLL.selectlabplan(lbId.Text);
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            // Any exception here, such as an unparseable labdate, is swallowed by
                            // the empty catch below, leaving divwancheng hidden.
                            try
                            {
                                TimeSpan ts = System.DateTime.Now - System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu());
                                if (mg.mgid == strteacherid)
                                {
                                    // The completion button shows only to the plan's teacher and
                                    // only strictly after labdate and before labdate plus seven
                                    // days; a labdate of 09:00 on day 1 keeps it visible until
                                    // 09:00 on day 8.
                                    if (System.DateTime.Now < System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).AddDays(7) && System.DateTime.Now > System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()))
                                    divwancheng.Visible = true;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            //判断是否是要处理的HttpRequestValidationException异常 
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                // Only request-validation errors are answered here with a message and a back link.
                // Clearing the error stops other error handling for that request, and any other
                // exception keeps propagating.
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string strbbsatt = BulletedList1.Items[e.Index].Text.Trim();
            // Names shorter than six characters are ignored, because the first six characters name
            // the subfolder: "abcdefreport.pdf" is read from sy\attachment\abcdef\.
            if (strbbsatt.Length >= 6)
            {
                string strfloderup = lspub.filemappath() + "sy\\attachment\\" + strbbsatt.Substring(0, 6) + "\\";
                downsyatt(strfloderup, strbbsatt);
            } 
        }
        protected void BulletedList_bbs_Click(object sender, BulletedListEventArgs e)
        {
            // Same lookup as BulletedList1_Click, and both lists share one folder root.
            string strbbsatt = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (strbbsatt.Length >= 6)
            {
                string strfloderup = lspub.filemappath() + "sy\\attachment\\" + strbbsatt.Substring(0, 6) + "\\";
                downsyatt(strfloderup, strbbsatt);
            } 
        }
        void downsyatt(string strPath, string strFilename)
        {
            try
            {
                //根据扩展名获取ContentType类型
                string strextension = "";
                // LastIndexOf takes the last dot, so "a.b.DOCX" yields ".docx" after lowercasing.
                // A name with no dot leaves ftype empty.
                int i = strFilename.LastIndexOf(".");
                string ftype = "";
                if (i >= 0)
                {
                    strextension = strFilename.Substring(i).ToLower();
                    switch (strextension)
                    {
                        case ".doc": ftype = "application/msword"; break;
                        case ".docx": ftype = "application/msword"; break;
                        case ".xls": ftype = "application/ms-excel"; break;
                        case ".xlsx": ftype = "application/ms-excel"; break;
                        case ".ppt": ftype = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": ftype = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": ftype = "application/pdf"; break;
                        case ".jpg": ftype = "image/jpeg"; break;
                        case ".gif": ftype = "image/gif"; break;
                        case ".png": ftype = "image/png"; break;
                        // Any unlisted extension is sent as a generic binary stream.
                        default: ftype = "application/octet-stream"; break;
                    }
                }

                // FileShare.Read lets other readers open the file at the same time. A missing file
                // throws, and the catch shows a failure alert instead.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ftype;

                    // The whole file is loaded into one array sized from its length before being
                    // written.
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops page processing, so none of the page's normal HTML is
                    // appended after the file bytes.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void tbWancheng_Click(object sender, EventArgs e)
        {
            // Marks the plan completed with the text from tbAtt. The page is not rebuilt here, so
            // only the button area is hidden until the next load.
            trinfo = sy_planBLL.updatestate(lbId.Text, "完成", tbAtt.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            divwancheng.Visible = false;
        }

        protected void bt_suibi_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // The note is upserted: a row found for this plan, user and "stsb" is updated,
            // otherwise a new one is inserted.
            mg = (GARTATRO.Model.mg)Session["mg"]; dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid,"stsb");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_suibiBLL.update_contents(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // Most fields come from labels filled by show() on the first request, so the
                // insert depends on them being kept in view state.
                trinfo = sy_suibiBLL.ins_suibi(lbsemester.Text, lbCoursename.Text, lbGrade.Text, "0", mg.mgid, mg.mgname, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑","stsb");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Reruns show() so DataList1 and tb_suibi reflect the saved note.
            show();
        }

    }
}
