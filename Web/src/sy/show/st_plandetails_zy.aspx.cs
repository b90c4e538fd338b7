/*
 * Shows one plan, chosen by the id query value, and lets the user save its content, book a lab,
 * date and lesson period for it, and manage two lists of attachments. On the first request
 * Page_Load calls showlabplan before show: showlabplan sets divclassid's visibility, show picks
 * the preview link from it, and showlab runs only while no booking exists. Booking goes btCha →
 * showclass to list free periods, then btTiaojiao runs showclass again to confirm the chosen
 * period is still free before inserting. Each attachment list is one '|'-separated string, rebuilt
 * from the grid rows, written back, then rebound by show_syatt. Every query overwrites the shared
 * dsinfo field, so its rows are read straight after the call that filled it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.sy.show
{
    public partial class st_plandetails_zy : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Coursegrade coursegradeBLL = new SY.BLL.SY_Coursegrade();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// Collects the attachment list being rebuilt; a new page instance is created for every
        /// request, so it starts empty and each handler builds the full list from the grid rows.
        /// </summary>
        string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; on postbacks the labels, including lbId, keep
            // their values through view state.
            if (!this.Page.IsPostBack)
            {
                //验证mg是否过期
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // The id must be present and non-empty after decoding; otherwise nothing is
                // loaded. lbId keeps the raw value and is the key for every later query and
                // postback.
                if (Request.QueryString["id"] != null && Server.UrlDecode(Request.QueryString["id"]) != "")
                {
                    lbId.Text = Request.QueryString["id"];
                    // Tomorrow is the default because showclass and btCha accept only dates at
                    // least one day after today.
                    tbDate.Text = System.DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
                    showlabplan();
                    show();
                    if (divclassid.Visible == true)
                    {
                        showlab();
                    }
                }
            }
        }
        /// <summary>
        /// Loads the plan row. A plan in the 完成 state is handed to the read-only view page, so
        /// nothing below runs for it. A hidden divclassid means a booking exists, and that chooses
        /// the preview page. lbSemestername and lbCoursecode filled here are the lookup keys
        /// showlab uses next.
        /// </summary>
        private void show()
        {
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "完成")
                { Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text); }
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                if (divclassid.Visible == false)
                { hlYulan.NavigateUrl = "st_plandetailsview_zy.aspx?id=" + lbId.Text; }
                else
                { hlYulan.NavigateUrl = "st_plandetailsview_pt.aspx?id=" + lbId.Text; }

                lbCourse.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                lbCoursecode.Text = dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                // The content is stored HTML-encoded by btAddNotice_Click, so it is decoded before
                // going back into the text area.
                content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                lbSemestername.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString().Trim();

                show_syatt();
            }
        }
        /// <summary>
        /// Reads the plan state again before saving, so a plan that reached 完成 after the page
        /// loaded is sent to the view page instead of being overwritten.
        /// </summary>
        protected void btAddNotice_Click(object sender, System.EventArgs e)
        {
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    // Encoded here and decoded in show, so the two must stay paired.
                    string contents = System.Web.HttpUtility.HtmlEncode(content1.InnerText);

                    trinfo = sy_planBLL.updatestate_zy(lbId.Text, contents);
                    if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                    // rowsnum is the count of updated rows; zero reports failure even though no
                    // exception was raised.
                    if (trinfo.rowsnum > 0)
                    { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>"); }
                    else
                    { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>"); }
                }
                else
                { Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text); }
            }
        }
        #region 实验室
        /// <summary>
        /// Fills the lab list from the course grade record for this semester and course code.
        /// labname holds several names separated by '、', so "A、B" gives two items. A blank labname
        /// alerts and sends the browser to plan.aspx. No record leaves the list empty, and
        /// showclass then lists no periods.
        /// </summary>
        private void showlab()
        {
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.selectCoursegrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
                {
                    string[] lab = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split(new char[] { '、' });
                    for (int i = 0; i < lab.Length; i++)
                    {
                        ddlLab.Items.Add(lab[i]);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚未设置专用教室。');window.location.href='plan.aspx'</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Parses the date with the culture from mg.cu(). The selected period is saved before
        /// showclass runs, because showclass clears the list and selects its first item. If the
        /// saved value is not in the rebuilt list (booked meanwhile, different lab or date, or a
        /// date not after today), the booking is refused.
        /// </summary>
        protected void btTiaojiao_Click(object sender, System.EventArgs e)
        {
            DateTime dtLabdate;
            try
            { dtLabdate = System.Convert.ToDateTime(tbDate.Text.Trim(), mg.cu()); }
            catch { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>"); return; }
            string classid = rblClaaid.SelectedValue;
            showclass();
            if (rblClaaid.Items.FindByValue(classid) == null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>"); return; }
            trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, dtLabdate, classid, lbId.Text);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            // After the insert, showlabplan finds the booking, hides the booking controls and
            // writes the summary; show then switches the preview link to match.
            showlabplan(); show();

        }
        /// <summary>
        /// A plan counts as booked when it has any lab plan row. The summary is built from the
        /// first row: lab, date as yyyy-MM-dd and period, then the lab manager's name and, when not
        /// blank, the manager's phone from the staff record. A lookup with no rows stops the text
        /// at what was built so far.
        /// </summary>
        private void showlabplan()
        {
            dsinfo = sy_labplanBLL.selectlabplan(lbId.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//已经设置过
            {
                divclassid.Visible = false;
                lbClassid.Text = "本课安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString()
                                   + "， " + System.Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                // The argument is read from the current dsinfo before the assignment replaces it;
                // the same holds for the staff lookup below.
                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = lbClassid.Text + "，  该功能室管理员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();

                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows[0]["电话"].ToString() != "")
                        { lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString(); }
                    }
                }
            }
            else
            {
                divclassid.Visible = true;
            }
        }
        /// <summary>
        /// Lists the free periods of the selected lab on the date in tbDate. The lab record gives
        /// labclassnum (periods) and days (weekday names), both separated by '、'. Only dates after
        /// today whose weekday is listed qualify, and periods already booked for that lab and date
        /// are dropped: labclassnum "1、2、3" with period 2 booked gives 第1节 and 第3节.
        /// </summary>
        private void showclass()
        {
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && tbDate.Text.Trim() != "")
            {
                //可用的课程
                dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                string[] lessonclass = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split(new char[] { '、' });
                string[] lessondays = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split(new char[] { '、' });

                // If the text does not parse, tomorrow is used, so tomorrow's periods are listed.
                DateTime schooldate = System.DateTime.Now.AddDays(1);
                try
                { schooldate = System.Convert.ToDateTime(tbDate.Text.Trim(), mg.cu()); }
                catch { }
                // Compares calendar dates only: today gives 0 days, tomorrow 1.
                TimeSpan time = schooldate.Date - System.DateTime.Now.Date;
                if (time.Days > 0)
                {
                    string day = schooldate.DayOfWeek.ToString();
                    // DayOfWeek gives English names, so Monday becomes "monday"; the days entries
                    // must match exactly in lowercase.
                    if (lessondays.Contains(day.ToLower()))
                    {
                        ListItem item;
                        dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, schooldate.Date);
                        if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        string[] nousecourse = new string[dsinfo.ds.Tables[0].Rows.Count];
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            nousecourse[i] = dsinfo.ds.Tables[0].Rows[i]["classid"].ToString();
                        }

                        for (int j = 0; j < lessonclass.Count(); j++)
                        {
                            // Blank entries, such as the one after a trailing '、', are skipped;
                            // the comparison with booked periods uses the untrimmed text.
                            if (lessonclass[j].Trim() != "" && nousecourse.Contains(lessonclass[j]) == false)
                            {
                                item = new ListItem();
                                item.Text = "第" + lessonclass[j] + "节";
                                item.Value = lessonclass[j];
                                rblClaaid.Items.Add(item);
                            }
                        }
                    }
                }
            }
            if (rblClaaid.Items.Count > 0)
            {
                // The first free period is preselected, so the submit button never shows without a
                // selected value.
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
            }
            else
            {
                btTiaojiao.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }
        }
        /// <summary>
        /// Handles only request validation failures, such as markup characters in posted text:
        /// writes a message with a back link and clears the error so it goes no further. Other
        /// errors get the default handling.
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
        /// Requires a date that is non-empty, parses with mg.cu() and falls after today; today
        /// gives 0 days and the booking-ahead alert. Only then are the periods listed.
        /// </summary>
        protected void btCha_Click(object sender, System.EventArgs e)
        {
            if (tbDate.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入日期。')</script>"); return;
            }
            DateTime schooldate = System.DateTime.Now.AddDays(1);
            try
            { schooldate = System.Convert.ToDateTime(tbDate.Text.Trim(), mg.cu()); }
            catch
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>"); return; }
            TimeSpan time = schooldate.Date - System.DateTime.Now.Date;
            if (time.Days > 0)
            { showclass(); }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请提前一天预定。')</script>"); return;
            }
            // Also reached when showclass found no periods, since its return ends only showclass.
            this.Page.SetFocus(rblClaaid);

        }
        #endregion
        #region 教案附件
        /// <summary>
        /// Upload names begin with a yyyyMM timestamp, and their first six characters pick the
        /// month folder under sy\attachment. The file is deleted from disk if present, and every
        /// row whose trimmed name differs is kept. The rest are joined with '|' and saved, and the
        /// grids are rebound.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton LBfilename = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");

            string strPath = lspub.filemappath() + "sy\\attachment\\" + LBfilename.Text.Substring(0, 6) + "\\" + LBfilename.Text.Trim();
            if (System.IO.File.Exists(strPath)) { System.IO.File.Delete(strPath); }

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton LBfilename1 = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (LBfilename1.Text.Trim() != LBfilename.Text.Trim())
                { strFileIsSelected = strFileIsSelected + LBfilename1.Text.Trim() + "|"; }
            }
            // Drops the trailing separator; deleting the last file saves an empty list, which
            // show_syatt shows as an empty grid.
            strFileIsSelected = strFileIsSelected.TrimEnd(new char[] { '|' });
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim()); show_syatt();

        }
        /// <summary>
        /// Names shorter than six characters are ignored because no month folder can be taken from
        /// them.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton LBfilename = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");

            if (LBfilename.Text.Length >= 6)
            {
                string strPath = lspub.filemappath() + "sy\\attachment\\" + LBfilename.Text.Substring(0, 6) + "\\";
                downsyatt(strPath, LBfilename.Text);
            }
        }
        /// <summary>
        /// Picks a content type from the lowercased extension; unknown extensions get
        /// application/octet-stream, and a name with no dot leaves it empty. Sends the file as an
        /// attachment with a URL-encoded name and a GB2312 charset, and Response.End stops the
        /// request after the flush.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string fileExtension = "";
                // LastIndexOf takes the final extension, so "a.b.pdf" gives ".pdf".
                int i = strFilename.LastIndexOf(".");
                string strFileType = "";
                if (i >= 0)
                {
                    fileExtension = strFilename.Substring(i).ToLower();
                    switch (fileExtension)
                    {
                        case ".doc":
                            strFileType = "application/msword";
                            break;
                        case ".docx":
                            strFileType = "application/msword";
                            break;
                        case ".xls":
                            strFileType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strFileType = "application/ms-excel";
                            break;
                        case ".ppt":
                            strFileType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strFileType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strFileType = "application/pdf";
                            break;
                        case ".jpg":
                            strFileType = "image/jpeg";
                            break;
                        case ".gif":
                            strFileType = "image/gif";
                            break;
                        case ".png":
                            strFileType = "image/png";
                            break;
                        default:
                            strFileType = "application/octet-stream";
                            break;
                    }
                }


                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文

                    Response.ContentType = strFileType;
                    // The whole file is read into memory; the cast keeps its length within int
                    // range.
                    byte[] bb = new byte[fs.Length];
                    fs.Read(bb, 0, (int)(fs.Length));
                    Response.BinaryWrite(bb);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>"); }
        }
        /// <summary>
        /// Binds two '|'-separated fields: syattachment to GridView1 and syattachment_bbs to
        /// GridView_bbs. Blank pieces are skipped, so "a||b" gives two rows. A blank field binds
        /// null to empty its grid; with no plan row both grids are left as they were.
        /// </summary>
        private void show_syatt()
        {
            dsinfo = sy_planBLL.selectSyatt(lbId.Text);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");

                    string[] strFile = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < strFile.Length; i++)
                    {
                        if (strFile[i].Trim() != "")
                        {
                            DataRow row = dt.NewRow();
                            row[0] = strFile[i];
                            dt.Rows.Add(row);
                        }
                    }
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                }
                else { GridView1.DataSource = null; GridView1.DataBind(); }

                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {
                    DataTable dt1 = new DataTable();
                    dt1.Columns.Add("filename");
                    string[] strFile1 = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < strFile1.Length; i++)
                    {
                        if (strFile1[i].Trim() != "")
                        {
                            DataRow row = dt1.NewRow();
                            row[0] = strFile1[i];
                            dt1.Rows.Add(row);
                        }
                    }
                    GridView_bbs.DataSource = dt1;
                    GridView_bbs.DataBind();
                }
                else { GridView_bbs.DataSource = null; GridView_bbs.DataBind(); }
            }
        }
        /// <summary>
        /// Does nothing without a file. The new name is prefixed with a yyyyMMddHHmmss timestamp
        /// and '_', and the file goes into the sy/attachment/yyyyMM folder, which matches the first
        /// six characters that delete and download use. Existing names from the grid come first and
        /// the new one goes last.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            string newfilename = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + System.DateTime.Now.ToString("yyyyMM"), newfilename);
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton LBfilename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected = strFileIsSelected + LBfilename.Text + "|";
            }
            strFileIsSelected = strFileIsSelected + newfilename + FileUpload1.FileName;
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            show_syatt();
        }
        #endregion

        #region 教学反思专用附件
        /// <summary>
        /// Rebuilds and saves the syattachment_bbs list the same way as GridView1_RowDeleting, but
        /// does not touch the file on disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton LBfilename = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton LBfilename1 = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (LBfilename1.Text.Trim() != LBfilename.Text.Trim())
                { strFileIsSelected = strFileIsSelected + LBfilename1.Text.Trim() + "|"; }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd(new char[] { '|' });
            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim()); show_syatt();

        }
        /// <summary>
        /// Downloads from the same month folders under sy\attachment as the plan attachments.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton LBfilename = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");

            if (LBfilename.Text.Length >= 6)
            {
                string strPath = lspub.filemappath() + "sy\\attachment\\" + LBfilename.Text.Substring(0, 6) + "\\";
                downsyatt(strPath, LBfilename.Text);
            }
        }

        #endregion
    }
}
