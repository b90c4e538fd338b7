/*
 * Displays one teaching plan, chosen by the id query value, to a signed-in user and lets them
 * download its attachments, mark it finished and save their own essay on it. On the first request
 * Page_Load checks the session user and calls show(). show() loads the plan row, fills the labels
 * and attachment lists, then branches on the row's state: a completed plan gets the essay panel,
 * any other plan gets the completion form. Both button handlers write through the business layer
 * and then call show() again. The labels, lbId above all, carry the plan's data across postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using SY.BLL;
using GARTATRO.Model;


namespace Web.sy.show
{
    public partial class plandetailsview_pt1 : System.Web.UI.Page
    {
        /// <summary>
        /// Shared holder for each query result; show() reassigns it, so values from the plan row
        /// must be read before the later essay queries replace it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Current user taken from Session["mg"]; the page object is new on every request, so each
        /// entry point reassigns it before use.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect with a single argument ends the request, so the cast below
                // runs only when a session user exists.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                this.show();
            }
        }
        /// <summary>
        /// Rebuilds the whole view from the stored plan, both on first load and after each save. A
        /// missing or empty id leaves every control unchanged.
        /// </summary>
        private void show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                // The id goes into a label so it survives postbacks in view state; the button
                // handlers read it from here rather than from the query string.
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // With no matching row nothing is filled and neither branch runs.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString();
                    lbClassname.Text = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString();
                    lbTeachername.Text = dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    // The stored body is HTML-encoded; decoding it lets the browser render it as
                    // markup.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    // When the field is blank, the label keeps the text it has in the markup.
                    if (dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() != "")
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim() ;
                    }
                    // Clearing first stops a repeat call to show() from doubling the list.
                    BulletedList1.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                    {
                        // Attachment names are stored as one pipe-separated string, so
                        // "a.doc|b.pdf" gives two items.
                        string[] fj = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < fj.Length; i++)
                        {
                            BulletedList1.Items.Add(fj[i]);
                        }
                    }
                    BulletedList_bbs.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                    {
                        string[] fj1 = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                        for (int j = 0; j < fj1.Length; j++)
                        {
                            BulletedList_bbs.Items.Add(fj1[j]);
                        }
                    }
                    //学生随笔
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                    {
                        // State 完成 hides the completion form and shows the essay panel; from here
                        // on dsinfo holds essay rows, not the plan row.
                        divwancheng.Visible = false;
                        Panel1.Visible = true;
                        // Called with an empty user id, with its result bound to DataList1; the
                        // next call passes the current user's id and, if a row returns, prefills
                        // tb_suibi with that user's text.
                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, "", "jxsb");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        this.DataList1.DataSource = dsinfo.ds.Tables[0];
                        this.DataList1.DataBind();

                        dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid, "jxsb");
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
                        // Any other state shows the completion form, whose choices are built here.
                        divwancheng.Visible = true;
                        Panel1.Visible = false;

                        // Seven dates, today first and back six days, formatted by the server's
                        // current culture.
                        this.ddlDate.Items.Add(DateTime.Now.Date.ToShortDateString()) ;
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-1).Date.ToShortDateString());
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-2).Date.ToShortDateString());
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-3).Date.ToShortDateString());
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-4).Date.ToShortDateString());
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-5).Date.ToShortDateString());
                        this.ddlDate.Items.Add(DateTime.Now.AddDays(-6).Date.ToShortDateString());

                        //查询班级数量

                        dsinfo = sy_semesterBLL.selectsemester("是");
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        try
                        {
                            // The first row's classnum sets how many class numbers appear: "3"
                            // gives items 1, 2 and 3. No row, a non-numeric value or one beyond
                            // the Int16 range throws and lands in the catch.
                            int classcount = Convert.ToInt16 (dsinfo.ds.Tables[0].Rows[0]["classnum"].ToString().Trim (),mg.cu()) ;
                            for (int i = 0; i < classcount; i++)
                            {
                                this.ddlClassid.Items.Add((i + 1).ToString(mg.cu()));
                            }
                        }
                        catch 
                        {
                            // The user is told submission is not possible for now and sent to
                            // plan.aspx.
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂时无法提交。');window.location.href='plan.aspx'</script>");
                            return;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Catches request validation failures, raised when posted text looks like markup: writes a
        /// notice with a back link and clears the error so the standard error page is not shown.
        /// Other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError().GetBaseException();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// The first six characters of the name pick the subfolder, so "abcdefnote.doc" is read
        /// from sy\attachment\abcdef\. Shorter names are ignored.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string strFile = BulletedList1.Items[e.Index].Text.Trim();
            if (strFile.Length >= 6)
            {
                var strPath = lspub.filemappath() + "sy\\attachment\\" + strFile.Substring(0,6) +"\\";
                downsyatt(strPath, strFile);
            }
        }
        /// <summary>
        /// Same lookup as BulletedList1_Click; both lists share one folder tree.
        /// </summary>
        protected void BulletedList_bbs_Click(object sender, BulletedListEventArgs e)
        {
            string strFile = BulletedList_bbs.Items[e.Index].Text.Trim();
            if (strFile.Length >= 6)
            {
                var strPath = lspub.filemappath() + "sy\\attachment\\" + strFile.Substring(0, 6) + "\\";
                downsyatt(strPath, strFile);
            }
        }

        /// <summary>
        /// Sends one stored file to the browser as a download; any exception, such as a missing
        /// file, ends in a download-failed alert instead of an error page.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string strFileType = "";
                int iPos = strFilename.LastIndexOf(".");
                string strContentType = "";

                if (iPos >= 0)
                {
                    // Lowercasing lets ".PDF" match ".pdf"; unknown extensions get
                    // application/octet-stream, and a name with no dot leaves the content type
                    // empty.
                    strFileType = strFilename.Substring(iPos).ToLower();

                    switch (strFileType)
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
                            strContentType = @"application/octet-stream";
                            break;
                    }
                }



                using (FileStream MyFileStream = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {

                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // URL-encoding keeps non-ASCII file names intact in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;
                    // The whole file is read into one buffer sized by its length.
                    byte[] Buffer = new byte[MyFileStream.Length];
                    MyFileStream.Read(Buffer, 0, (int)MyFileStream.Length);
                    Response.BinaryWrite(Buffer);
                    Response.Flush();
                    // Response.End stops the page so none of its markup is appended to the file.
                    Response.End();
                    MyFileStream.Close();
                    MyFileStream.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                return;

            }

        }

        /// <summary>
        /// Marks the plan complete with the chosen date, class number and trimmed attachment text,
        /// keyed by lbId; on success show() rebuilds from the updated row.
        /// </summary>
        protected void tbWancheng_Click(object sender, EventArgs e)
        {
            trinfo = sy_planBLL.updatestate_classid(lbId.Text, "完成",this.ddlDate.Text,this.ddlClassid.Text, this.tbAtt.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                this.show();
            }
        }
        /// <summary>
        /// Saves the current user's essay: an existing entry is updated by its row id, otherwise a
        /// new one is inserted. show() then rebinds the list so the saved text appears.
        /// </summary>
        protected void bt_suibi_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, mg.mgid, "jxsb");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo = sy_suibiBLL.update_contents(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), this.tb_suibi.Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                // The insert copies semester, course, grade, class and title from labels that
                // show() filled, so it relies on their view state; new entries carry state 编辑 and
                // kind jxsb, the kind the lookups query by.
                trinfo = sy_suibiBLL.ins_suibi(lbsemester.Text, lbCoursename.Text, lbGrade.Text, lbClassname.Text, mg.mgid, mg.mgname, lbBiaoti.Text, this.tb_suibi.Text.Trim(), lbId.Text, "编辑","jxsb");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            this.show();
        }

    }

}
