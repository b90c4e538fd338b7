/*
 * Provides the code-behind for editing one plan record, chosen by the "id" query string. On the
 * first GET it fills the header labels and editor content. It lists the plan's two '|'-separated
 * attachment lists and either shows the room booking already stored for the plan or, when there is
 * none, offers a booking form. Booking runs in three steps: ShowLab lists the rooms, ShowClass
 * finds the free periods for a date (and runs again from the check and submit buttons), and
 * BtTijiaoClick inserts the booking and redisplays it. Attachments are uploaded into a month
 * folder, removed, or streamed back by DownSyAtt, and each change rewrites the whole list string
 * for the plan. Every handler keys on lbId.Text, and the shared dsinfo and trinfo fields are
 * overwritten by each data call.
 */
namespace Web.sy.show
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Plain fields are rebuilt for every request, so values needed across postbacks are kept in
    /// controls that persist through view state, such as lbId, lbSemestername, lbCoursecode,
    /// divclassid and the grids.
    /// </summary>
    public class PlanDetailsZy : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl zong;
        protected Label lbCourse;
        protected Label lbId;
        protected Label lbSemestername;
        protected Label lbCoursecode;
        protected HyperLink hlYulan;
        protected Label lbTitle;
        protected HiddenField HiddenField1;
        protected GridView GridView_bbs;
        protected GridView GridView1;
        protected FileUpload FileUpload1;
        protected Button btUpload;
        protected Label lbClassid;
        protected HtmlGenericControl divclassid;
        protected DropDownList ddlLab;
        protected TextBox tbDate;
        protected Button btCha;
        protected RadioButtonList rblClaaid;
        protected Button btTiaojiao;
        protected Button btAddNotice;

        /// <summary>
        /// Reused by every query method, so each read of Rows[0] refers to whichever call assigned
        /// dsinfo last; ShowLabPlan reassigns it three times in a row.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        SY.BLL.SYCoursegrade coursegradeBLL = new SY.BLL.SYCoursegrade();
        GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Starting text for the editor in this request: Show fills it from the URL-decoded stored
        /// content, and the save handler refills it from HiddenField1 when saving fails, so the
        /// unsaved text is not lost.
        /// </summary>
        public string InitialContent { get; set; }
        /// <summary>
        /// Accumulates the '|'-joined attachment list built by the upload and delete handlers; it
        /// starts empty on each request because the page object is new each time.
        /// </summary>
        string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first load; postbacks rely on the state the controls kept.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // The id must be non-blank both as received and after URL decoding; it is kept in
                // lbId because later postbacks skip this block.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]) && !string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])))
                {
                    lbId.Text = Request.QueryString["id"];
                    // Defaults to tomorrow because BtChaClick and ShowClass accept only dates at
                    // least one day ahead.
                    tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
                    // Order matters: ShowLabPlan sets divclassid.Visible, Show reads that flag to
                    // pick the preview page, and ShowLab needs the semester and course code labels
                    // that Show fills.
                    ShowLabPlan();
                    Show();
                    if (divclassid.Visible)
                    {
                        ShowLab();
                    }
                }
            }
        }
        /// <summary>
        /// Loads the plan by lbId and copies its first row into the labels; with no rows the labels
        /// stay as they are.
        /// </summary>
        private void Show()
        {
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // A plan whose state column equals this value is handed to the read-only view
                // page, and Server.Transfer ends processing of this page.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                {
                    Server.Transfer("PlanDetailsViewZy1.aspx?id=" + lbId.Text);
                }
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                // The flag is hidden when a booking exists (see ShowLabPlan), so booked plans
                // preview through the Zy1 page and unbooked ones through the Pt1 page.
                if (!divclassid.Visible)
                {
                    hlYulan.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + lbId.Text;

                }
                else
                {
                    hlYulan.NavigateUrl = "PlanDetailsViewPt1.aspx?id=" + lbId.Text;
                }
                lbSemestername.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                lbCourse.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                lbCoursecode.Text = dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                // The content column is stored URL-encoded and is decoded here for the editor.
                InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                ShowSyAtt();
            }
        }
        /// <summary>
        /// Saves the editor text posted in HiddenField1. The plan is read again first so that a
        /// plan completed since the page was rendered is transferred away instead of updated; zero
        /// affected rows is reported the same way as a failure.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                {
                    Server.Transfer("PlanDetailsViewZy1.aspx?id=" + lbId.Text);
                }

                trinfo = sy_planBLL.UpdateStateZy(lbId.Text, HiddenField1.Value);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    InitialContent = HiddenField1.Value;
                    return;
                }
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                    InitialContent = HiddenField1.Value;
                }
            }

        }
        /// <summary>
        /// Fills the room list from the labname column of the first course-grade row for the
        /// semester and course code, split on '、'; for example "A、B" gives two items. A blank
        /// column shows an alert and sends the browser to Plan.aspx, and with no rows the list
        /// stays empty.
        /// </summary>
        private void ShowLab()
        {
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.SelectCourseGrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString()))
                {
                    // Entries are added untrimmed, so spaces inside the '、'-separated parts stay
                    // in the item text that ShowClass and the insert later send as the room name.
                    string[] strLabname = dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < strLabname.Length; i++)
                    {
                        ddlLab.Items.Add(strLabname[i]);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('尚未设置专用教室。');window.location.href='Plan.aspx'</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // Books the chosen room, date and period. The date is parsed with the format provider
            // from mg.Cu(), and any parse failure is caught and reported.
            DateTime labdate;
            try
            {
                labdate = Convert.ToDateTime(tbDate.Text.Trim(),mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // The selection is saved before ShowClass clears and rebuilds the list; if the saved
            // period is no longer among the free ones, for example because it was taken after the
            // page was rendered, the booking is refused.
            string classid = rblClaaid.SelectedValue;
            ShowClass();
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }

            // After a successful insert, ShowLabPlan finds the new booking and hides the form, and
            // Show then switches the preview link.
            trinfo = sy_labplanBLL.Ins(ddlLab.Text, labdate, classid, lbId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowLabPlan();
            Show();

        }
        /// <summary>
        /// Builds the booking summary from the first booking row: room, date as yyyy-MM-dd and
        /// period. It then appends the room manager's name from SelectLabB and, when not blank, the
        /// manager's phone from the staff record. Each lookup stops on an exception, leaving the
        /// text built so far. With no booking the form block is shown instead.
        /// </summary>
        private void ShowLabPlan()
        {
            dsinfo = sy_labplanBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divclassid.Visible = false;
                lbClassid.Text = "本课安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(),mg.Cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = lbClassid.Text + "，  该功能室管理员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                    {
                        lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                    }
                }
            }
            else
            {
                divclassid.Visible = true;
            }
        }
        /// <summary>
        /// Lists the free periods for the chosen room and date. The room row supplies labclassnum
        /// (its periods) and days (open weekdays), both '、'-separated. The date must be at least
        /// tomorrow, and its English weekday name in lowercase (for example "monday") must appear
        /// in days. Periods already booked for that room and date are then removed. For example,
        /// labclassnum "1、2、3" with period 2 booked gives radio items 1 and 3.
        /// </summary>
        private void ShowClass()
        {
            rblClaaid.Items.Clear();

            if (ddlLab.Items.Count > 0 && !string.IsNullOrWhiteSpace(tbDate.Text))
            {
                dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                string[] strClassid = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] strDays = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');

                // An unparseable date falls back to tomorrow, because the catch below is empty.
                DateTime dt = DateTime.Now.AddDays(1);
                try
                {
                    dt =Convert.ToDateTime(tbDate.Text.Trim(),mg.Cu());
                }
                catch
                {
                }
                // Days counts whole calendar days, so tomorrow gives 1 and today gives 0, which is
                // rejected.
                TimeSpan day = dt.Date - DateTime.Now.Date;
                if (day.Days > 0)
                {
                    // DayOfWeek.ToString() gives names such as "Monday", so the days column has to
                    // hold lowercase English weekday names to match.
                    string days = dt.DayOfWeek.ToString();
                    if (strDays.Contains(days.ToLower()))
                    {
                        dsinfo = sy_labplanBLL.Select(ddlLab.Text, dt.Date);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        // Collects the periods already booked for this room and date so they can
                        // be left out below.
                        string[] strClassid1 = new string[dsinfo.Ds.Tables[0].Rows.Count];
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            strClassid1[i] = dsinfo.Ds.Tables[0].Rows[i]["classid"].ToString();
                        }
                        for (int j = 0; j < strClassid.Length; j++)
                        {
                            // Blank parts, such as one after a trailing '、', are skipped.
                            if (!string.IsNullOrWhiteSpace(strClassid[j]) && !strClassid1.Contains(strClassid[j]))
                            {
                                ListItem li = new ListItem();
                                li.Text = "第" + strClassid[j] + "节";
                                li.Value = strClassid[j];
                                rblClaaid.Items.Add(li);
                            }
                        }
                    }
                }
            }
            // The first free period is preselected, and the submit button is shown only when at
            // least one period is free.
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
        /// Handles only request-validation errors: it writes a message with a back link and clears
        /// the error so the request ends there. Any other error is left in place for the normal
        /// error handling.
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
        /// Checks the date before listing periods: it rejects a blank date, an unparseable one, and
        /// any date before tomorrow.
        /// </summary>
        protected void BtChaClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入日期。')</script>");
                return;
            }
            DateTime dtt;
            try
            {
                dtt = Convert.ToDateTime(tbDate.Text.Trim(),mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            TimeSpan Day = dtt.Date - DateTime.Now.Date;
            if (Day.Days > 0)
            {
                ShowClass();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            this.Page.SetFocus(this.rblClaaid);
        }

        /// <summary>
        /// Deletes the attachment from disk and from the plan's list. Uploaded names begin with a
        /// yyyyMMddHHmmss_ prefix, so their first six characters name the yyyyMM folder; a name
        /// such as yyyyMMddHHmmss_a.docx resolves to sy\attachment\yyyyMM\yyyyMMddHHmmss_a.docx
        /// under the root returned by FileMappath.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            string strPath = LsC.FileMappath() + @"sy\attachment\" + lbtn.Text.Substring(0, 6) + @"\" + lbtn.Text.Trim();
            if (File.Exists(strPath))
            {
                System.IO.File.Delete(strPath);
            }
            // Rebuilds the list from the remaining grid rows, comparing trimmed text, so every row
            // equal to the deleted name is dropped. The result is then saved and the grid is
            // rebound from the stored value.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lbt = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (lbt.Text.Trim() != lbtn.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lbt.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        /// <summary>
        /// Downloads the selected attachment when its name is long enough to yield the
        /// six-character folder prefix.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lbtn.Text.Length >= 6)
            {
                string strPath = LsC.FileMappath() + @"sy\attachment\" + lbtn.Text.Substring(0, 6) + @"\";
                DownSyAtt(strPath, lbtn.Text);
            }
        }
        /// <summary>
        /// Streams a file as a download. The content type comes from the lowercase extension; an
        /// unlisted extension gets octet-stream, and a name without a dot leaves the type empty.
        /// The whole file is read into memory and sent with a URL-encoded attachment name and a
        /// GB2312 charset. Any exception, such as a missing file, is turned into an alert.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string ext = "";
                int iPos = strFilename.LastIndexOf(".");
                string contentType = "";
                if (iPos >= 0)
                {
                    ext = strFilename.Substring(iPos).ToLower();
                    switch (ext)
                    { case ".doc": contentType = "application/msword"; break;
                        case ".docx": contentType = "application/msword"; break;
                        case ".xls": contentType = "application/ms-excel"; break;
                        case ".xlsx": contentType = "application/ms-excel"; break;
                        case ".ppt": contentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": contentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": contentType = "application/pdf"; break;
                        case ".jpg": contentType = "image/jpeg"; break;
                        case ".gif": contentType = "image/gif"; break;

                        case ".png": contentType = "image/png"; break;

                        default: contentType = "application/octet-stream"; break;
                    }
                }

                using (System.IO.FileStream fs = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = contentType;
                    // The buffer is sized from the file length cast to int, so the whole file is
                    // held in memory before it is written.
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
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
        /// Binds both attachment grids. The syattachment and syattachment_bbs columns of the first
        /// row are split on '|' into one-column "filename" tables, dropping blank entries; a blank
        /// column binds null, which empties its grid. With no rows, neither grid is touched.
        /// </summary>
        private void ShowSyAtt()
        {
            dsinfo = sy_planBLL.SelectSyatt(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim()))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] strAtts = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strAtts.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(strAtts[i]))
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = strAtts[i];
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
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim()))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] strAtts = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < strAtts.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(strAtts[i]))
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = strAtts[i];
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
        protected void BtUploadClick(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The timestamp prefix makes names unique to the second and supplies the yyyyMM folder
            // that download and delete read back from the first six characters.
            string strHead = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            // UploadFile receives the name without its extension, while the list entry below uses
            // the prefix plus the full original file name.
            LsC.UploadFile(FileUpload1, @"sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strHead + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));

            // The new list is every name already in the grid followed by the new name last, and it
            // replaces the whole stored value.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lbt = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected = strFileIsSelected + lbt.Text + "|";
            }
            strFileIsSelected = strFileIsSelected + strHead + FileUpload1.FileName;
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowSyAtt();
        }

        /// <summary>
        /// Removes an entry from the second attachment list. It rebuilds that list from the
        /// remaining rows the same way as GridView1RowDeleting and writes it through
        /// UpdateStateSyAttBbs; only the list is rewritten, and no file is removed here.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton lbt = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (lbt.Text.Trim() != lbtn.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lbt.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        /// <summary>
        /// Uses the same folder rule and download routine as the first grid, so these names also
        /// need the timestamp prefix to resolve.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lbtn.Text.Length >= 6)
            {
                string strPath = LsC.FileMappath() + @"sy\attachment\" + lbtn.Text.Substring(0, 6) + @"\";
                DownSyAtt(strPath, lbtn.Text);
            }
        }
    }
}
