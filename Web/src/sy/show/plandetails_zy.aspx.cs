/*
 * The page shows one plan record, chosen by the "id" query string, and lets the user edit its
 * content text, manage two lists of attached files, and book a lab, date and period for it. On the
 * first request it needs a session object, then calls showlabplan, show and, when no booking
 * exists, showlab, in that order. Booking is two steps: btCha_Click lists free periods through
 * showclass, and btTiaojiao_Click runs showclass again before inserting the booking. Each
 * attachment list is stored as one '|'-joined string and rewritten whole on every upload or
 * delete.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using GARTATRO.Model;
using GARTATRO.BLL;
using SY.BLL;
using System.Management;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace Web.sy.show
{
    public partial class plandetails_zy : System.Web.UI.Page
    {
        /// <summary>
        /// Builds the '|'-joined file list. It starts empty on each request because every request
        /// gets a new page instance, so handlers can append to it directly.
        /// </summary>
        string strFileIsSelected = "";
        /// <summary>
        /// Every query writes its result here and overwrites the last one, so rows must be read
        /// before the next query runs.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced with the session object only on the first request. On postbacks this field
        /// keeps the freshly constructed instance.
        /// </summary>
        mg mg = new mg();
        SY_Plan sy_planBLL = new SY_Plan();
        SY_Lab sy_labBLL = new SY_Lab();
        SY_Labplan sy_labplanBLL = new SY_Labplan();
        SY_Coursegrade coursegradeBLL = new SY_Coursegrade();
        LS_Staff staffBLL = new LS_Staff();
        DataSet ds = new DataSet();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls are filled only on the first request. Postbacks rely on view state for
            // lbId, the labels and the lab list.
            if (Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below
                    // never runs with a null session value.
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];
                // Nothing loads without a non-empty id. The raw query value is kept in lbId, and
                // every later query and link uses it.
                if (Request.QueryString["id"] != null && Server.UrlDecode(Request.QueryString["id"]) != "")
                {
                    lbId.Text = Request.QueryString["id"];
                    // Defaults to tomorrow, the earliest date that the one-day-ahead check in
                    // btCha_Click and showclass accepts.
                    tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
                    // Must run before show, because show reads divclassid.Visible to choose the
                    // preview link.
                    showlabplan();
                    show();
                    // The lab list is needed only while no booking exists. It must come after
                    // show, which fills the semester and course-code labels that showlab queries
                    // with.
                    if (divclassid.Visible == true)
                    {
                        showlab();
                    }
                }
            }

        }


        /// <summary>
        /// Fills the header labels, the content area and both attachment grids from the plan's
        /// first row. An empty result leaves the page blank.
        /// </summary>
        void show()
        {
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // A finished plan cannot be edited here. Server.Transfer hands the request to the
                // read-only view page and ends this one, so the labels below are never set.
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                {
                    Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text);
                }
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                // A hidden booking panel means a booking exists, and the preview then points to
                // the zy1 view. Otherwise it points to pt1.
                if (divclassid.Visible == false)
                {
                    hlYulan.NavigateUrl = "plandetailsview_zy1.aspx?id=" + lbId.Text;
                }
                else
                {
                    hlYulan.NavigateUrl = "plandetailsview_pt1.aspx?id=" + lbId.Text;
                }

                lbSemestername.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                lbCourse.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                lbCoursecode.Text = dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                // Content is saved HTML-encoded by btAddNotice_Click, so it is decoded here before
                // it goes into the textarea.
                content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());

                show_syatt();
            }
        }

        /// <summary>
        /// 生成常规计划
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {

            // The state is read again so that a plan finished since the page loaded is not
            // overwritten.
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    // The posted textarea text is encoded before it is stored. show decodes it on
                    // display.
                    string strecontent = Server.HtmlEncode(content1.InnerText);
                    trinfo = sy_planBLL.updatestate_zy(lbId.Text, strecontent);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // Zero rows updated means no matching plan row was written, which is reported
                    // as a failure.
                    if (trinfo.rowsnum > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                    }
                }
                else
                {
                    Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text);
                }
            }
        }

        /// <summary>
        /// Fills the lab list from the course-grade row that matches the semester and course code
        /// labels. Its labname value holds lab names separated by '、', so "A、B" becomes two items.
        /// </summary>
        void showlab()
        {
            // Cleared first so that repeated calls do not duplicate items.
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.selectCoursegrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no matching row the list stays empty, and showclass then offers no periods.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
                {
                    string[] arr = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < arr.Length; i++)
                    {
                        ddlLab.Items.Add(arr[i]);
                    }
                }
                else
                {
                    // A course with no lab assigned cannot be booked, so the script alerts and
                    // sends the browser back to plan.aspx.
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚未设置专用教室。');window.location.href='plan.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// When a booking row exists for this plan, the booking panel is hidden and a summary is
        /// built: lab, date and period, then the lab manager's name and phone. These come from two
        /// further lookups, each keyed on the first row of the result before it.
        /// </summary>
        void showlabplan()
        {
            dsinfo = sy_labplanBLL.selectlabplan(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divclassid.Visible = false;
                // The stored date is parsed with the culture from mg.cu() and shown as yyyy-MM-dd.
                lbClassid.Text = "本课安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text += "，  该功能室管理员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();

                    // Looks up the staff record by the manager id from the lab row. The name
                    // itself was already taken from that lab row.
                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The phone is added only when it is non-empty, so the summary never ends
                        // with an empty label.
                        if (dsinfo.ds.Tables[0].Rows[0]["电话"].ToString() != "")
                        {
                            lbClassid.Text += "，  电话：" + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                }
            }
            else
            {
                // No booking exists yet, so the panel for choosing lab, date and period is shown.
                divclassid.Visible = true;
            }
        }
        /// <summary>
        /// Lists the free periods for the chosen lab and date. labclassnum holds the lab's periods
        /// and days holds the allowed weekdays, both separated by '、'. The date must be after today
        /// and fall on an allowed weekday, and periods already booked for that lab and date are
        /// dropped. For example, periods "1、2、3" with "2" booked give the items 第1节 and 第3节.
        /// </summary>
        void showclass()
        {
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && tbDate.Text.Trim() != "")
            {
                dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                string[] arrData = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] arrDay = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');
                // If the date does not parse, it silently falls back to tomorrow. btCha_Click and
                // btTiaojiao_Click reject bad dates before this point.
                DateTime dtLabdate = DateTime.Now.AddDays(1);
                try
                {
                    dtLabdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
                }
                catch
                { }
                TimeSpan ts = dtLabdate.Date - DateTime.Now.Date;
                if (ts.Days > 0)
                {
                    // DayOfWeek.ToString gives English names such as "Monday". Since the name is
                    // lowercased before the match, the days column must hold lowercase English
                    // names such as "monday".
                    string strDate = dtLabdate.DayOfWeek.ToString();
                    if (arrDay.Contains(strDate.ToLower()))
                    {
                        dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, dtLabdate.Date);
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // Collects the period ids already booked for this lab on this date, so
                        // they can be left out below.
                        string[] arrBookedClassid = new string[dsinfo.ds.Tables[0].Rows.Count];
                        for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                        {
                            arrBookedClassid[j] = dsinfo.ds.Tables[0].Rows[j]["classid"].ToString();
                        }
                        for (int i = 0; i < arrData.Count(); i++)
                        {
                            // Skips blank entries, such as those left by a trailing separator. The
                            // booked-id comparison does not trim the period value.
                            if (arrData[i].Trim() != "" && !arrBookedClassid.Contains(arrData[i]))
                            {
                                ListItem lst = new ListItem();
                                lst.Text = "第" + arrData[i] + "节";
                                lst.Value = arrData[i];
                                rblClaaid.Items.Add(lst);
                            }
                        }
                    }
                }
            }
            // The first free period is preselected and the confirm button shown. With none, the
            // button is hidden so no booking can be submitted.
            if (rblClaaid.Items.Count > 0)
            {
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
            }
            else
            {
                btTiaojiao.Visible = false;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
            }
        }
        /// <summary>
        /// Only request-validation failures, such as markup in posted text, are handled. They are
        /// replaced by a short message with a back link, and ClearError stops the default error
        /// page. Other errors pass through unchanged.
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
        /// 查找可用时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Checks run in order: not empty, parses with the culture from mg.cu(), then at least
            // one day ahead.
            if (tbDate.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入日期。')</script>");
                return;
            }
            DateTime dtLabdate = DateTime.Now.AddDays(1);
            try
            {
                dtLabdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            TimeSpan ts = dtLabdate.Date - DateTime.Now.Date;
            // Days is zero for today and negative for past dates. With today as the 10th, the 11th
            // gives 1 and passes.
            if (ts.Days <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            else
            {
                showclass();
            }
            Page.SetFocus(rblClaaid);
        }
        /// <summary>
        /// Deletes the file from disk and rewrites the stored list without it. The first six
        /// characters of the name select the folder: uploads are named "yyyyMMddHHmmss_name", so
        /// the prefix matches the yyyyMM folder used by btUpload_Click.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lk = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            string strPath = lspub.filemappath() + "sy\\attachment\\" + lk.Text.Substring(0, 6) + "\\" + lk.Text.Trim();
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }

            // The new list is rebuilt from the grid's other rows rather than from the database.
            // Every row with the same name as the deleted one is dropped.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (lb.Text.Trim() != lk.Text.Trim())
                {
                    strFileIsSelected += lb.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');

            // The update result is not checked, and the grid is reloaded from the database.
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            show_syatt();
        }

        /// <summary>
        /// The grid's select command works as a download trigger. Names shorter than six characters
        /// have no folder prefix and are ignored.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lk = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lk.Text.Length >= 6)
            {
                string strPath = lspub.filemappath() + "sy\\attachment\\" + lk.Text.Substring(0, 6) + "\\";
                downsyatt(strPath, lk.Text);
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="strPath">路径</param>
        /// <param name="strFilename">文件名</param>
        private void downsyatt(string strPath, string strFilename)
        {
            // Chooses the content type from the lowercased extension. Unknown extensions get
            // application/octet-stream, and a name with no dot leaves the type empty.
            try
            {
                string fileExtension = "";
                int extensionNum = strFilename.LastIndexOf(".");
                string filetype = "";
                if (extensionNum >= 0)
                {
                    fileExtension = strFilename.Substring(extensionNum).ToLower();
                    switch (fileExtension)
                    {
                        case ".doc":
                            filetype = "application/msword";
                            break;
                        case ".docx":
                            filetype = "application/msword";
                            break;
                        case ".xls":
                            filetype = "application/ms-excel";
                            break;
                        case ".xlsx":
                            filetype = "application/ms-excel";
                            break;
                        case ".ppt":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            filetype = "application/pdf";
                            break;
                        case ".jpg":
                            filetype = "image/jpeg";
                            break;
                        case ".gif":
                            filetype = "image/gif";
                            break;
                        case ".png":
                            filetype = "image/png";
                            break;
                        default:
                            filetype = "application/octet-stream";
                            break;
                    }
                }
                // Reads the whole file into memory and sends it alone. Response.End stops page
                // processing, so no page markup follows the file bytes.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so that non-ASCII file names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = filetype;
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any failure, such as a missing file, ends in a generic alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }


        }
        /// <summary>
        /// Splits the two attachment columns of the plan row on '|' into one-column tables bound to
        /// GridView1 and GridView_bbs. Blank entries are skipped. An empty column binds null so
        /// that its grid is cleared.
        /// </summary>
        void show_syatt()
        {
            dsinfo = sy_planBLL.selectSyatt(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] strTemp = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strTemp.Length; i++)
                    {
                        if (strTemp[i].Trim() != "")
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = strTemp[i];
                            dt.Rows.Add(dr);
                        }
                    }
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }

                // The second list uses the same format as the first but is bound to its own grid.
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] strTemp = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < strTemp.Length; i++)
                    {
                        if (strTemp[i].Trim() != "")
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = strTemp[i];
                            dt.Rows.Add(dr);
                        }
                    }
                    GridView_bbs.DataSource = dt;
                    GridView_bbs.DataBind();
                }
                else
                {
                    GridView_bbs.DataSource = null;
                    GridView_bbs.DataBind();
                }
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // The timestamp prefix keeps names unique and gives the six-character yyyyMM prefix
            // that locates the folder on download and delete.
            if (!FileUpload1.HasFile)
            {
                return;
            }
            string ss = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), ss);
            // Existing names come from the grid rows rather than the database, each followed by
            // '|'.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lb.Text + "|";
            }
            // The new name is added last, so the list has no trailing separator.
            strFileIsSelected = strFileIsSelected + ss + FileUpload1.FileName;
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            show_syatt();

        }
        /// <summary>
        /// Works like GridView1_RowDeleting but only rewrites the stored list. No file is removed
        /// from disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lk = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");

            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (lb.Text.Trim() != lk.Text.Trim())
                {
                    strFileIsSelected += lb.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');

            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim());
            show_syatt();
        }

        /// <summary>
        /// Downloads from the same yyyyMM-prefixed folder as GridView1's files.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lk = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lk.Text.Length >= 6)
            {
                string strPath = lspub.filemappath() + "sy\\attachment\\" + lk.Text.Substring(0, 6) + "\\";
                downsyatt(strPath, lk.Text);
            }
        }

        /// <summary>
        /// 安排实验室，时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            // The date is parsed again here because the text box may have changed since periods
            // were listed.
            DateTime dtLabdate;
            try
            {
                dtLabdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // Read before showclass, because showclass clears the list and its selection.
            string classid = rblClaaid.SelectedValue;
            showclass();
            // Rebuilding the list confirms the period is still free for this lab and date. If it
            // was booked in the meantime, or the date no longer qualifies, no booking is made.
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }

            trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, dtLabdate, classid, lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reloads the page state. With the booking saved, showlabplan hides the booking panel
            // and fills the summary, then show updates the preview link.
            showlabplan();
            show();
        }
    }
}
