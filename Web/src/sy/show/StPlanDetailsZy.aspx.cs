/*
 * Shows and edits one plan named by the id query string: its title, course and content, two lists
 * of attached files, and a booking of lab room, date and period. On first load lbId is set, then
 * ShowLabPlan runs before Show and ShowLab, because both depend on divclassid, which ShowLabPlan
 * hides once a booking exists. Plans in the 完成 state are passed to the read-only view page. Each
 * attachment list is stored as one '|'-joined filename string on the plan, and upload and delete
 * rebuild that string from the grid rows. The dsinfo and trinfo fields are overwritten by each
 * call as scratch results.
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

namespace Web.sy.show
{
    public partial class StPlanDetailsZy : System.Web.UI.Page
    {
        #region 变量
        /// <summary>
        /// Holds the editor text for this response: the URL-decoded sycontents column on first
        /// load, or HiddenField1's posted value after a failed save, so the user's unsaved edits
        /// are shown again.
        /// </summary>
        public string InitialContent { get; set; }
        /// <summary>
        /// Scratch results shared by every data call. dsinfo carries a DataSet plus StrException,
        /// and trinfo carries SuccessRows plus StrException. Each method overwrites them, so read
        /// them right after the call that set them.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo(); GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// mg supplies the culture, through Cu(), used to format and parse every date on this page.
        /// </summary>
        readonly LsClass LsC = new LsClass(); GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        readonly SY.BLL.SYCoursegrade coursegradeBLL = new SY.BLL.SYCoursegrade();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Accumulates the rebuilt '|'-joined attachment list. It starts empty on each request
        /// because the page object is created anew for each request.
        /// </summary>
        string strFileIsSelected = "";
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Without a session user the request is redirected before any query string or data
                // is read.
                if (Session["mg"] == null)
                { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // The id must be non-blank both raw and URL-decoded; otherwise the page renders
                // with its controls left empty.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["id"]) && !string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])))
                {
                    lbId.Text = Request.QueryString["id"];
                    // The default booking date is tomorrow, because bookings for today or earlier
                    // are rejected by ShowClass, BtChaClick and BtTijiaoClick.
                    tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd", mg.Cu());
                    // ShowLabPlan must run first: it sets divclassid's visibility, which Show uses
                    // to pick the preview link and which decides on the next line whether the room
                    // list is filled.
                    ShowLabPlan();
                    Show();
                    if (divclassid.Visible == true) { ShowLab(); }
                }
            }
        }

        private void Show()
        {
            // SelectSemester is keyed by the plan id and supplies the plan's state, name, course,
            // content and semester in its first row.
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // A plan already in the 完成 state is not edited here. Server.Transfer stops this
                // page and renders the view page instead.
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                { Server.Transfer("StPlanDetailsViewZy.aspx?id=" + lbId.Text); }
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                // With a booking in place (divclassid hidden), the preview points to the Zy view
                // page; otherwise it points to the Pt view page.
                if (divclassid.Visible == false) { hlYulan.NavigateUrl = "StPlanDetailsViewZy.aspx?id=" + lbId.Text; }
                else { hlYulan.NavigateUrl = "StPlanDetailsViewPt.aspx?id=" + lbId.Text; }
                lbCourse.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                lbCoursecode.Text = dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                // The content column is stored URL-encoded and is decoded here for the editor.
                InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                lbSemestername.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                // The attachment grids are refreshed only when the plan row exists.
                ShowSyAtt();
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            // The plan state is read again before saving, so a plan that was completed after this
            // page loaded is sent to the view page instead of being overwritten.
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // Puts the posted text back into the editor so the user's edits survive the error
                // alert.
                InitialContent = HiddenField1.Value;
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    // UpdateStateZy writes HiddenField1's text. A SuccessRows value of 0 means no
                    // row changed, and that is reported as a failed save.
                    trinfo = sy_planBLL.UpdateStateZy(lbId.Text, HiddenField1.Value);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        InitialContent = HiddenField1.Value;
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
                    { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>"); }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                        InitialContent = HiddenField1.Value;
                    }
                }
                else
                { Server.Transfer("StPlanDetailsViewZy.aspx?id=" + lbId.Text); }
            }
        }

        private void ShowLab()
        {
            ddlLab.Items.Clear();
            // Room choices come from the course-grade record for this semester and course code.
            // Both labels must already be filled by Show.
            dsinfo = coursegradeBLL.SelectCourseGrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // An empty labname means no dedicated room was set, so the user is alerted and
                // sent to Plan.aspx.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString()))
                {
                    // The labname column lists rooms separated by '、'. For example, 'A、B' yields
                    // two dropdown items.
                    string[] labname = dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < labname.Length; i++)
                    {
                        ddlLab.Items.Add(labname[i]);
                    }
                }
                else
                { ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('尚未设置专用教室。');window.location.href='Plan.aspx'</script>"); }
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            DateTime labdate;
            // The date is parsed with mg's culture, and any parse failure is reported as a bad
            // date format.
            try
            { labdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu()); }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // The day difference must be at least 1. Tomorrow gives Days = 1 and passes; today
            // gives 0 and is rejected.
            if ((labdate.Date - DateTime.Now.Date).Days <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            // The chosen period is captured before ShowClass rebuilds the list from current
            // bookings. If the period is no longer offered, because it was booked meanwhile or the
            // day is not open, nothing is inserted.
            string classid = rblClaaid.SelectedValue;
            ShowClass();
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }
            // ddlLab.Text is the selected room name.
            trinfo = sy_labplanBLL.Ins(ddlLab.Text, labdate, classid, lbId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // ShowLabPlan now finds the new booking and hides the booking area, and then Show
            // refreshes the header and the preview link to match.
            ShowLabPlan();
            Show();
        }

        private void ShowLabPlan()
        {
            // Looks up this plan's booking. If a booking exists, the booking controls are hidden
            // and a summary of room, date and period is built. With no booking, divclassid is
            // shown so the user can book.
            dsinfo = sy_labplanBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divclassid.Visible = false;
                // labdate is parsed back with mg's culture and reformatted as yyyy-MM-dd for the
                // summary.
                lbClassid.Text = "本课安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                // dsinfo is overwritten by this call, so the booking's room name is read from it
                // within the same expression, before the call replaces it.
                dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The room row adds the manager's name to the summary. Its labmanagerid value
                    // then fetches the staff record, whose 电话 column supplies the phone number
                    // when one is filled in.
                    lbClassid.Text = lbClassid.Text + "，  该功能室管理员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                    { lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString(); }
                }
            }
            else { divclassid.Visible = true; }
        }

        private void ShowClass()
        {
            // Rebuilds the period choices for the selected room and date. The room's labclassnum
            // and days columns, both separated by '、', give its periods and open weekdays. Periods
            // already booked that day are left out. For example, periods '1、2、3' with period 2
            // booked yield choices 1 and 3.
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && !string.IsNullOrWhiteSpace(tbDate.Text))
            {
                dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                string[] labclassnum = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] days = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');
                // An unparsable date falls back to tomorrow, so the list is still built for a day
                // that passes the check below.
                DateTime dt = DateTime.Now.AddDays(1);
                try
                { dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu()); }
                catch { }
                TimeSpan ts = dt.Date - DateTime.Now.Date;
                if (ts.Days > 0)
                {
                    string s = dt.DayOfWeek.ToString();
                    // Weekdays are matched as lower-case English DayOfWeek names, so Monday
                    // becomes 'monday' and must appear in that form in the days column.
                    if (days.Contains(s.ToLower()))
                    {
                        dsinfo = sy_labplanBLL.Select(ddlLab.Text, dt.Date);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        // Collects the classid of every booking already made for this room on this
                        // date.
                        string[] str = new string[dsinfo.Ds.Tables[0].Rows.Count];
                        for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                        {
                            str[j] = dsinfo.Ds.Tables[0].Rows[j]["classid"].ToString();
                        }
                        for (int i = 0; i < labclassnum.Length; i++)
                        {
                            // Blank entries, left by stray separators, are skipped.
                            if (!string.IsNullOrWhiteSpace(labclassnum[i]) && !str.Contains(labclassnum[i]))
                            {
                                ListItem li = new ListItem();
                                li.Text = "第" + labclassnum[i] + "节";
                                li.Value = labclassnum[i];
                                rblClaaid.Items.Add(li);
                            }
                        }
                    }
                }
            }
            // The first free period is preselected and the book button is shown. With no free
            // period the button is hidden and the user is alerted.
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

        //捕获页面错误  
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request-validation failures are handled. A short message with a back link is
            // written, and the error is cleared so normal error handling is skipped; any other
            // error passes through.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            // Checks the typed date before listing free periods. The same tomorrow-or-later rule
            // as booking applies.
            if (string.IsNullOrWhiteSpace(tbDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入日期。')</script>");
                return;
            }
            DateTime dt;
            try
            { dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu()); }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            TimeSpan ts = dt.Date - DateTime.Now.Date;
            if (ts.Days > 0)
            { ShowClass(); }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            // Focus moves to the period list only after it was rebuilt.
            Page.SetFocus(rblClaaid);
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletes the clicked file from disk, then saves the list of all other rows. Files sit
            // under sy\attachment\ in a folder named by the stored name's first six characters,
            // which are the yyyyMM part of the timestamp prefix added by BtUploadClick.
            LinkButton lbfilename = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            string f = LsC.FileMappath() + "sy\\attachment\\" + lbfilename.Text.Substring(0, 6) + "\\" + lbfilename.Text.Trim();
            if (File.Exists(f)) { File.Delete(f); }
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView1.Rows[i].FindControl("filename");
                // Rows are compared by trimmed name, so every row sharing the deleted name is
                // dropped from the list.
                if (lb.Text.Trim() != lbfilename.Text.Trim())
                { strFileIsSelected += lb.Text.Trim() + "|"; }
            }
            // Removes the trailing separator. Deleting the only file leaves an empty string, which
            // ShowSyAtt shows as an empty grid.
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lb = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            // Names shorter than six characters cannot yield the month folder, so they are
            // ignored.
            if (lb.Text.Length >= 6)
            {
                string f = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
                DownSyAtt(f, lb.Text);
            }
        }

        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string strExtension = "";
                // Picks the Content-Type from the lower-cased extension, so '.PDF' matches '.pdf'.
                // Unlisted extensions get application/octet-stream, and a name without a dot
                // leaves Content-Type empty.
                int dotIndex = strFilename.LastIndexOf(".");
                string strContentType = "";//获取文件Content-Type
                if (dotIndex >= 0)
                {
                    strExtension = strFilename.Substring(dotIndex).ToLower();
                    switch (strExtension)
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
                // Any exception, including a missing file, is caught below and reported as a
                // failed download.
                using (FileStream iStream = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names keep their characters
                    // in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));  //文件名乱码
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;
                    //MIME类型
                    //maximum bytes
                    byte[] Buffer = new byte[iStream.Length];
                    //Read the bytes.
                    iStream.Read(Buffer, 0, (int)iStream.Length);
                    //Write the bytes to the browser.
                    Response.BinaryWrite(Buffer);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    // Response.End stops the rest of the page from being written after the file
                    // bytes.
                    Response.End();
                    iStream.Close();
                    iStream.Dispose();
                }
            }
            catch
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>"); }
        }

        private void ShowSyAtt()
        {
            // Reads both attachment strings of the plan and binds each to its grid as a one-column
            // 'filename' table.
            dsinfo = sy_planBLL.SelectSyatt(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
                {
                    DataTable odt = new DataTable();
                    odt.Columns.Add("filename");
                    // Splits on '|' and skips blank pieces. For example, 'a.doc|b.pdf|' gives two
                    // rows.
                    string[] filename = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(filename[i]))
                        {
                            DataRow row = odt.NewRow();
                            row[0] = filename[i];
                            odt.Rows.Add(row);
                        }
                    }
                    GridView1.DataSource = odt;
                    GridView1.DataBind();
                }
                else { GridView1.DataSource = null; GridView1.DataBind(); }
                // syattachment_bbs feeds GridView_bbs in the same way.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                {
                    DataTable odt = new DataTable();
                    odt.Columns.Add("filename");
                    string[] filename = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(filename[i]))
                        {
                            DataRow row = odt.NewRow();
                            row[0] = filename[i];
                            odt.Rows.Add(row);
                        }
                    }
                    GridView_bbs.DataSource = odt;
                    GridView_bbs.DataBind();
                }
                else { GridView_bbs.DataSource = null; GridView_bbs.DataBind(); }
            }
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            // With no file chosen the click does nothing.
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The timestamp prefix yyyyMMddHHmmss_ makes names distinct per second. Its first six
            // characters, yyyyMM, also name the folder, which is where download and delete look
            // for the file.
            string dt = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            // The file name is passed without its extension, while the list entry below adds
            // FileUpload1.FileName with its extension. Download and delete build their paths from
            // that list entry.
            LsC.UploadFile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), dt + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));
            // The existing list is taken from the grid's rows, so it reflects the last ShowSyAtt
            // binding.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lb.Text + "|";
            }
            strFileIsSelected += dt + FileUpload1.FileName;
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowSyAtt();
        }

        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Removes an entry from the second list by saving all other rows through
            // UpdateStateSyAttBbs. Unlike GridView1RowDeleting, it deletes no file from disk.
            LinkButton lbfilename = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton lb = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (lb.Text.Trim() != lbfilename.Text.Trim())
                { strFileIsSelected += lb.Text.Trim() + "|"; }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Downloads use the same month-folder path rule as GridView1.
            LinkButton lb = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lb.Text.Length >= 6)
            {
                string f = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
                DownSyAtt(f, lb.Text);
            }
        }
    }
}
