/*
 * Shows one plan record, chosen by the id query-string value, to the user held in Session["mg"],
 * and lets that user download its attachments, mark it finished and save a personal note against
 * it. Page_Load calls show only on the first request, and show fills the labels from SY_Plan.
 * Depending on the plan's state, show then either binds saved notes from SY_Suibi or reads
 * SY_Labplan's labdate to decide whether divwancheng appears. Postback handlers use lbId.Text as
 * the plan key, which survives postbacks, and bt_suibi_Click calls show again to refresh the page.
 * Errors from the BLL calls come back in strException and are shown as a script alert, and
 * processing stops there.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace Web.sy.show
{
    public partial class plandetailsview_zy1 : System.Web.UI.Page
    {
        /// <summary>
        /// Every query result lands here, and each call overwrites it, so later steps see only the
        /// most recent result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives update and insert results; only strException is inspected.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Overwritten from Session["mg"] before any of its members are read.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks rely on view state for the labels and lists, so show is not repeated here;
            // bt_suibi_Click calls it itself.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx"); return;
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                this.show();
            }
        }
        private void show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx"); return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Without a non-empty id nothing is queried and every label keeps its markup value.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                // Kept in a label so postback handlers can read the id without the query string.
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Only the first row is used; an empty result leaves the page unfilled.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString();
                    lbClassname.Text = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString();
                    lbTeachername.Text = dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    // The column is HTML-decoded and assigned as inner HTML, so its tags render as
                    // markup rather than appearing as text.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    // The preparation line is written, with its fixed prefix, only when the column
                    // has non-blank text.
                    if (dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() != "")
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                    }
                    string strteacherid;
                    // Clearing first keeps a repeated show call from bt_suibi_Click from appending
                    // duplicate items.
                    BulletedList1.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                    {
                        // Attachments are stored as one pipe-separated string, e.g.
                        // "202301a.doc|202302b.pdf" gives two items; "a||b" also adds a blank
                        // item.
                        string[] array = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < array.Length; i++)
                        {
                            BulletedList1.Items.Add(array[i]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                    {
                        string[] array = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int i = 0; i < array.Length; i++)
                        {
                            BulletedList_bbs.Items.Add(array[i]);
                        }
                    }
                    // Read before dsinfo is overwritten by the queries below.
                    strteacherid = dsinfo.ds.Tables[0].Rows[0]["teacherid"].ToString().Trim();
                    // Compares against the same state string that tbWancheng_Click writes; a match
                    // shows the notes panel, otherwise the labdate rules decide the finish panel.
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        Panel1.Visible = true;
                        // The first call passes an empty user id and binds what it returns to
                        // DataList1; the second passes the current user's id, and its first row
                        // prefills tb_suibi for editing.
                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, "", "jxsb");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        DataList1.DataSource = dsinfo.ds.Tables[0];
                        DataList1.DataBind();
                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid, "jxsb");
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            // If labdate is missing or cannot be parsed with mg.cu() as the format
                            // provider, the empty catch swallows the error and divwancheng stays
                            // hidden.
                            try
                            {
                                TimeSpan ts =DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu());
                                // The plan's own teacher sees the finish panel only strictly
                                // inside seven days after labdate, e.g. labdate on the 10th at
                                // 09:00 shows it from just after then until just before the 17th
                                // at 09:00.
                                if (mg.mgid == strteacherid)
                                {
                                    if (DateTime.Now < Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).AddDays(7.00) && DateTime.Now > Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()))
                                    {
                                        divwancheng.Visible = true;
                                    }
                                }
                                // With type=m the panel appears for any user once labdate has
                                // passed, with no seven-day limit and no teacher match.
                                if (Request.QueryString["type"] != null) {
                                    if (Request.QueryString["type"] == "m") {
                                        if (DateTime.Now > Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu())) {
                                            divwancheng.Visible = true;
                                        }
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
        
        /// <summary>
        /// Only request-validation failures, such as posted text that looks like markup, are
        /// replaced by a short message with a back link; ClearError suppresses the default error
        /// page, and other errors pass through untouched.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        
        /// <summary>
        /// The first six characters of the file name pick the subfolder, e.g. "202305plan.doc" is
        /// read from sy\attachment\202305\202305plan.doc under the mapped root; shorter names do
        /// nothing.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string strFilename = BulletedList1.Items[e.Index].Text.Trim();
            if (strFilename.Length >= 6)
            {
                string yearmonth, strPath;
                yearmonth = strFilename.Substring(0, 6);
                strPath = lspub.filemappath() + "sy\\attachment\\" + yearmonth + "\\";
                this.downsyatt(strPath, strFilename);
            }
        }
        /// <summary>
        /// Same lookup as BulletedList1_Click, with the same folder root, for the second attachment
        /// list.
        /// </summary>
        protected void BulletedList_bbs_Click(object sender, BulletedListEventArgs e)
        {
            string strFilename = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (strFilename.Length >= 6)
            {
                string yearmonth, strPath;
                yearmonth = strFilename.Substring(0, 6);
                strPath = lspub.filemappath() + "sy\\attachment\\" + yearmonth + "\\";
                this.downsyatt(strPath, strFilename);
            }
        }
        /// <summary>
        /// Maps the extension to a content type, then reads the whole file into memory with one
        /// Read call and writes it out as a download. A name without a dot leaves the content type
        /// empty, and any failure, such as a missing file, ends in the alert.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string sExname = "";
                // LastIndexOf makes "a.b.pdf" give ".pdf", and lowercasing lets ".PDF" match.
                int posExname = strFilename.LastIndexOf(".");
                string hzm = "";            //混合字符类型
                if (posExname >= 0)
                {
                    sExname = strFilename.Substring(posExname).ToLower();
                    switch (sExname)
                    {
                        case ".doc":
                            hzm = "application/msword";
                            break;
                        case ".docx":
                            hzm = "application/msword";
                            break;
                        case ".xls":
                            hzm = "application/ms-excel";
                            break;
                        case ".xlsx":
                            hzm = "application/ms-excel";
                            break;
                        case ".ppt":
                            hzm = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            hzm = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            hzm = "application/pdf";
                            break;
                        case ".jpg":
                            hzm = "image/jpeg";
                            break;
                        case ".gif":
                            hzm = "image/gif";
                            break;
                        case ".png":
                            hzm = "image/png";
                            break;
                        default:
                            hzm = "application/octet-stream";
                            break;
                    }
                }
                // FileShare.Read lets other readers open the same file while it is being sent.
                using (FileStream fileStrm = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // URL-encoding keeps non-ASCII file names intact inside the header.
                    Response.AppendHeader("Content-Disposition",
                    "attachment;filename=" + System.Web.HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = hzm;
                    byte[] byteFile = new byte[fileStrm.Length];
                    fileStrm.Read(byteFile, 0, (int)fileStrm.Length);
                    Response.BinaryWrite(byteFile);
                    Response.Flush();
                    Response.End();
                    fileStrm.Close();
                    fileStrm.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        
        /// <summary>
        /// Writes the state string and the tbAtt text for this plan, then hides the panel on
        /// success; show is not called, so the notes panel appears only on the next load.
        /// </summary>
        protected void tbWancheng_Click(object sender, EventArgs e)
        {
            trinfo = sy_planBLL.updatestate(lbId.Text, "完成", tbAtt.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            divwancheng.Visible = false;
        }
        
        /// <summary>
        /// Looks up the current user's note for this plan; if one exists its row is updated by id,
        /// otherwise a new row is inserted, so each user keeps at most one note per plan through
        /// this page.
        /// </summary>
        protected void bt_suibi_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx"); return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid, "jxsb");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_suibiBLL.update_contents(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // The inserted row copies the values shown in the labels, which come from view
                // state of the page as first rendered.
                trinfo = sy_suibiBLL.ins_suibi(lbsemester.Text, lbCoursename.Text, lbGrade.Text, lbClassname.Text, mg.mgid, mg.mgname, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "jxsb");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Reloading rebinds DataList1 and tb_suibi so the saved note is visible at once.
            this.show();
        }
    }
}
