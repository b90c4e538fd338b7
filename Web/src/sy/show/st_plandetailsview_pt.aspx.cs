/*
 * Renders one plan, chosen by the id query value, and lets the signed-in user finish it or write
 * an essay on it. show() reads the plan row into the labels, the markup area and two attachment
 * lists. It then branches on the row's state: one value shows the essay panel, with essays bound
 * to DataList1 and the user's own essay prefilled; any other value shows a completion form with a
 * date list and class numbers. tbWancheng_Click and bt_suibi_Click write through the business
 * objects and call show() again to re-render. Clicking an attachment streams the file from disk
 * through downsyatt.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class st_plandetailsview_pt : System.Web.UI.Page
    {
        /// <summary>
        /// Result holder reused by each query; handlers check its strException before touching ds,
        /// and a non-null value stops the step with a browser alert.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Same pattern for write calls: a non-null strException aborts the handler with an alert.
        /// </summary>
        transitinfo trInfo = new transitinfo();
        lspublic lsPublic = new lspublic();
        /// <summary>
        /// Replaced from Session["mg"] before use; its mgid filters the essay lookup and, with
        /// mgname, goes into a newly inserted essay.
        /// </summary>
        mg mg = new mg();
        SY.BLL.SY_Plan SY_PlanBll = new SY.BLL.SY_Plan();
        SY.BLL.SY_Suibi sy_suibiBll = new SY.BLL.SY_Suibi();
        SY.BLL.SY_Semester SY_SemesterBLL = new SY.BLL.SY_Semester();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Renders only on the first request; postbacks keep control state in view state, and
            // the handlers call show() themselves.
            if (!Page.IsPostBack)
            {

                // Response.Redirect with only a URL ends the request, so show() runs only when the
                // session holds a user.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.mg)Session["mg"];
                }
                show();
            }
        }
        /// <summary>
        /// Rebuilds the page from the database on the first request and again after each save,
        /// rereading the session user first so callers get a current mg.
        /// </summary>
        private void show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
            }
            // Continues only when id is present and non-empty; otherwise the labels and lists stay
            // as the markup defines them.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                // lbId keeps the id in view state across postbacks, so the click handlers act on
                // the same plan.
                lbId.Text = Request.QueryString["id"];
                dsinfo = SY_PlanBll.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                // Only the first row is used; with no row the page stays blank apart from the id.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString();
                    lbTeachername.Text = dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    // The stored content is HTML-decoded and written as markup, so its tags render
                    // instead of showing as text.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());

                    // The preparation label gets its prefix and text only when the column is
                    // non-empty after trimming.
                    if (dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() != "")
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                    }

                    // Cleared first because show() runs again after each save; without it every
                    // attachment would be listed twice.
                    BulletedList1.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                    {
                        // The column holds file names separated by '|': "a.doc|b.pdf" gives two
                        // items, and "a.doc||b.pdf" also adds an empty middle item.
                        string[] array = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int m = 0; m < array.Length; m++)
                        {
                            BulletedList1.Items.Add(array[m]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                    {
                        string[] array = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int m = 0; m < array.Length; m++)
                        {
                            BulletedList_bbs.Items.Add(array[m]);
                        }
                    }

                    // The value compared here is the same one tbWancheng_Click writes, so after
                    // that handler calls show() the page switches from the form to the essay
                    // panel.
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        divwancheng.Visible = false;
                        Panel1.Visible = true;

                        //加载随笔
                        dsinfo = sy_suibiBll.select_sourceid(lbId.Text, "", "stsb");
                        // The first lookup passes an empty user id and its result feeds DataList1;
                        // the second passes the current user's mgid to find that user's own essay.
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        DataList1.DataSource = dsinfo.ds.Tables[0];
                        DataList1.DataBind();

                        dsinfo = sy_suibiBll.select_sourceid(lbId.Text, mg.mgid, "stsb");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // With no saved essay the box stays empty, and bt_suibi_Click will insert
                        // a row instead of updating one.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            tb_suibi.Text = dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString();
                        }
                    }
                    else
                    {
                        divwancheng.Visible = true;
                        Panel1.Visible = false;

                        // Offers today and the six days before it, newest first, in the server
                        // culture's short date form; ddlDate.Text is sent in that form as the
                        // completion date.
                        ddlDate.Items.Add(DateTime.Now.Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-1).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-2).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-3).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-4).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-5).Date.ToShortDateString());
                        ddlDate.Items.Add(DateTime.Now.AddDays(-6).Date.ToShortDateString());
                        // The first row's classnum sets how many class numbers the list offers:
                        // "3" gives items 1, 2 and 3.
                        dsinfo = SY_SemesterBLL.selectsemester("是");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        try
                        {
                            int rownum = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["classnum"].ToString().Trim(), mg.cu());

                            for (int i = 0; i < rownum; i++)
                            {
                                ddlClassid.Items.Add((i + 1).ToString(mg.cu()));
                            }
                        }
                        catch
                        {
                            // No row, a non-numeric value or a value above 32767 all land here;
                            // the alert shows and the browser moves to plan.aspx.
                            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('" + "暂时无法提交。" + "');window.location.href='plan.aspx'</script>");
                        }
                    }
                }
            }
        }
        //错误捕获
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // Only request-validation failures, raised when ASP.NET rejects markup-like posted
            // input, get a message with a back link; ClearError suppresses the normal error page,
            // and other errors pass through.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void BulletedList1_Click(System.Object sender, BulletedListEventArgs e)
        {
            // Names shorter than six characters are skipped without any message.
            string filename = BulletedList1.Items[(e.Index)].Text.Trim();
            if (filename.Length >= 6)
            {
                // The first six characters name the subfolder: "abcdefnotes.pdf" is read from the
                // base path plus sy\attachment\abcdef\.
                string strPath = lsPublic.filemappath() + "sy" + "\\" + "attachment" + "\\" + filename.Substring(0, 6) + "\\";
                downsyatt(strPath, filename);
            }
        }
        protected void BulletedList_bbs_Click(System.Object sender, BulletedListEventArgs e)
        {
            string filename = BulletedList_bbs.Items[(e.Index)].Text.Trim();
            if (filename.Length >= 6)
            {
                string strPath = lsPublic.filemappath() + "sy" + "\\" + "attachment" + "\\" + filename.Substring(0, 6) + "\\";
                downsyatt(strPath, filename);
            }
        }
        /// <summary>
        /// Sends one file as a download in place of the page's output, choosing the content type
        /// from the lowercased extension.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                //得到文件扩展名
                string strType = "";
                int i = strFilename.LastIndexOf(".");
                string strContentType = "";
                // With no dot the content type stays empty; ".DOCX" matches ".docx" after ToLower,
                // and an unlisted extension such as ".txt" gets application/octet-stream.
                if (i >= 0)
                {
                    strType = strFilename.Substring(i).ToLower();
                    switch (strType)
                    {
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

                // A missing file throws here and reaches the catch; FileShare.Read lets other
                // readers open the file at the same time.
                using (System.IO.FileStream myFile = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Response.Clear();

                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded for the header so non-ASCII characters survive it.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;

                    // The whole file is read into one buffer sized from its length and written in
                    // a single call.
                    byte[] bytes = new byte[myFile.Length];
                    myFile.Read(bytes, 0, (int)myFile.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops the request, so no page markup follows the file bytes.
                    Response.End();
                    myFile.Close();
                    myFile.Dispose();
                }
            }
            catch
            {
                // On failure only an alert is registered, and the page renders as usual around it.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + "下载失败。" + "')</script>");
            }
        }
        //完成
        protected void tbWancheng_Click(object sender, EventArgs e)
        {
            // Stores the state value, the chosen date, the class number and the trimmed tbAtt text
            // for the plan in lbId; show() then re-renders it in the completed view.
            trInfo = SY_PlanBll.updatestate_classid(lbId.Text, "完成", ddlDate.Text, ddlClassid.Text, tbAtt.Text.Trim());
            if (trInfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trInfo.strException + "')</script>");
                return;
            }
            show();
        }

        //保存随笔
        protected void bt_suibi_Click(object sender, EventArgs e)
        {
            // Postbacks skip Page_Load's session check, so the handler repeats it before reading
            // mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
            }


            // Looks up this user's essay for the plan: if a row exists it is updated by its id,
            // otherwise a new row is inserted.
            dsinfo = sy_suibiBll.select_sourceid(lbId.Text, mg.mgid, "stsb");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trInfo = sy_suibiBll.update_contents(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), tb_suibi.Text.Trim());
                if (trInfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trInfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // The insert copies plan details from the labels that show() filled, which view
                // state carries into this postback.
                trInfo = sy_suibiBll.ins_suibi(lbsemester.Text, lbCoursename.Text, lbGrade.Text, "0", mg.mgid, mg.mgname, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑", "stsb");
                if (trInfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trInfo.strException + "')</script>");
                    return;
                }
            }
            // Re-renders so DataList1 and the text box reflect the save.
            show();
        }
    }
}
