/*
 * Shows one experiment plan, chosen by the "id" query string, and lets the user save its
 * preparation text and attachments, submit it, and then book a lab, date and period for it. On the
 * first request Page_Load calls Show, which fills the labels, sets which controls are usable from
 * the plan state, and lists two attachment sets through ShowSyAtt. For a submitted plan,
 * ShowLabPlan shows the existing booking, or reveals the booking panel that ShowLab fills with lab
 * names. Booking runs ShowLab, then BtChaClick and ShowClass to list free periods, then
 * BtTijiaoClick to insert. Attachment names are stored '|'-joined in one field, and their first
 * six characters name the yyyyMM folder that holds the file.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data;
using System.IO;

namespace Web.sy.show
{
    /// <summary>
    /// Every handler reads the plan key from lbId.Text, which Show fills from the query string. The
    /// shared dsinfo and trinfo fields are overwritten by each call that uses them.
    /// </summary>
    public class PlanDetails : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected System.Web.UI.WebControls.Label lbCourse;
        protected System.Web.UI.WebControls.Label lbId;
        protected System.Web.UI.WebControls.Label lbSemestername;
        protected System.Web.UI.WebControls.Label lbCoursecode;
        protected System.Web.UI.WebControls.HyperLink hlYulan;
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.HiddenField HiddenField1;
        protected System.Web.UI.WebControls.GridView GridView_bbs;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.Button btUpload;
        protected System.Web.UI.WebControls.TextBox tbZhunbei;
        protected System.Web.UI.WebControls.Button btAddNotice;
        protected System.Web.UI.WebControls.Button btadd;
        protected System.Web.UI.WebControls.Label lbClassid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divclassid;
        protected System.Web.UI.WebControls.DropDownList ddlLab;
        protected System.Web.UI.WebControls.TextBox tbDate;
        protected System.Web.UI.WebControls.Button btCha;
        protected System.Web.UI.WebControls.RadioButtonList rblClaaid;
        protected System.Web.UI.WebControls.Button btTiaojiao;

        /// <summary>
        /// Only assigned in this class: set to the decoded plan content in Show, and set back to
        /// the posted HiddenField1 value when a submit fails.
        /// </summary>
        public string InitialContent { get; set; }
        /// <summary>
        /// Holds the result of the most recent query, so after a nested call such as Show →
        /// ShowSyAtt it no longer holds the caller's earlier result.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        private readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        private readonly SY.BLL.SYCoursegrade coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Replaced by the session object only on the first request; on postbacks mg.Cu() is called
        /// on this freshly constructed instance.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Collects '|'-joined attachment names during one request; a new page instance starts it
        /// empty for each request.
        /// </summary>
        private string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            //Session["mg"]为null就转向默认页面
            if (!this.Page.IsPostBack)
            {
                // Without a session object the user is sent to the default page before any plan
                // data is loaded.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                Show();
                // Defaults to tomorrow because booking accepts only dates at least one day ahead,
                // as checked in BtChaClick and ShowClass.
                tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
                // 已安排实验，不是未安排实验
                if (!tbZhunbei.Enabled)
                {
                    // Show disables tbZhunbei only for the states "器材确认" and "完成", so only a
                    // submitted plan reaches the booking display. ShowLabPlan makes divclassid
                    // visible only when no booking row exists, and only then are the lab names
                    // loaded.
                    ShowLabPlan();
                    if (divclassid.Visible)
                    {
                        ShowLab();
                    }
                }

            }
        }
        #region 显示
        /// <summary>
        /// Loads the plan row for the id, copies its fields into the labels and text box, sets the
        /// edit controls by state, and then lists attachments.
        /// </summary>
        private void Show()
        {
            //接收传递过来的课程学期安排主键值
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) && !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                // Both the raw and the URL-decoded id must be non-blank before the key is stored
                // in lbId for later handlers.
                lbId.Text = Request.QueryString["id"];
                // A non-null StrException marks a failed query; the message is shown as an alert
                // and nothing else on the page is filled.
                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
                    hlYulan.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + lbId.Text;
                    tbZhunbei.Text = dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString();
                    lbCourse.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                    lbSemestername.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                    // "器材确认" locks the preparation box and hides the submit button. "完成" also
                    // hides the save button. Any other state re-enables the box and the submit
                    // button.
                    switch (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString())
                    {
                        case "器材确认":
                            tbZhunbei.Enabled = false;
                            btadd.Visible = false;
                            break;
                        case "完成":
                            tbZhunbei.Enabled = false;
                            btadd.Visible = false;
                            btAddNotice.Visible = false;
                            break;
                        default:
                            tbZhunbei.Enabled = true;
                            btadd.Visible = true;
                            break;
                    }
                    // The content is stored URL-encoded and is decoded here before being handed
                    // on.
                    InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    ShowSyAtt();
                }
            }

        }
        #endregion
        #region 保存
        /// <summary>
        /// Saves the preparation text and the HiddenField1 content without changing the plan state;
        /// SuccessRows greater than zero counts as saved.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            string strzhuangbei = tbZhunbei.Text.Trim();
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, HiddenField1.Value, strzhuangbei);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
            }
        }
        /// <summary>
        /// Saves the same data as BtAddNoticeClick and also moves the plan to state "器材确认". On
        /// success it applies the same lock as Show, then shows the booking or the lab list.
        /// </summary>
        protected void BtAddClick(object sender, EventArgs e)
        {
            string strzhuangbei = tbZhunbei.Text.Trim();
            trinfo = sy_planBLL.UpdateState(lbId.Text, HiddenField1.Value, strzhuangbei, "器材确认");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                // Puts the posted hidden-field content back into InitialContent, so the edited
                // text is kept after the failed submit.
                InitialContent = HiddenField1.Value;
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                tbZhunbei.Enabled = false;
                btadd.Visible = false;
                ShowLabPlan();
                // ShowLabPlan has just decided, from whether a booking exists, whether the panel
                // is visible; the lab list is refilled either way.
                ShowLab();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
        }
        #endregion
        /// <summary>
        /// Acts only on HttpRequestValidationException: it writes a message with a back link and
        /// clears the error so it goes no further. Other errors are left untouched.
        /// </summary>
        protected void Page_Error(object sender, System.EventArgs e)
        {
            Exception error = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");  //在此处定制提示信息即可
                HttpContext.Current.Server.ClearError();
            }

        }

        #region 实验预约
        /// <summary>
        /// 可实施实验室的几步：教师提交申请 、实验室预约
        /// </summary>
        private void ShowLab()
        {
            // Cleared first so repeated calls, for example from BtAddClick, do not duplicate lab
            // names.
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.SelectCourseGrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
                {
                    // The course grade row holds lab names separated by '、'; "X、Y" yields two
                    // items, X and Y.
                    string[] arrlabname = dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < arrlabname.Length; i++)
                    {
                        ddlLab.Items.Add(arrlabname[i]);
                    }
                }
                else
                {
                    // A blank lab field means there is nothing to book, so the user is sent back
                    // to Plan.aspx after the alert.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('尚未设置实验室。');window.location.href='Plan.aspx'</script>");
                }
            }
        }
        /// <summary>
        /// Rebuilds the free-period list for the posted lab and date and inserts the booking only
        /// if the chosen period is still listed. This covers periods taken since the list was
        /// shown, and a date changed without pressing the check button.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            DateTime dt;
            try
            {
                dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // Read before ShowClass, which clears the list, refills it and selects its first item.
            string classid = rblClaaid.SelectedValue;
            ShowClass();
            // If ShowClass found nothing at all, it has already registered the same alert under
            // the same key.
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }
            // The booking holds lab name, date, period and plan id; reloading afterwards lets
            // ShowLabPlan hide the booking panel now that a row exists.
            trinfo = sy_labplanBLL.Ins(ddlLab.Text, dt, classid, lbId.Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            Show();
            ShowLabPlan();
        }
        #region 查实验预约

        /// <summary>
        /// 查已预约 安排的实验
        /// </summary>
        private void ShowLabPlan()
        {
            // Uses only the first booking row. The text grows in steps (lab, date and period, then
            // lab manager from the lab record, then phone from the staff record), and a failed
            // lookup stops with the text built so far.
            dsinfo = sy_labplanBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                divclassid.Visible = false;
                // The stored date is parsed with mg.Cu() and reformatted as yyyy-MM-dd; the period
                // number comes from classid.
                lbClassid.Text = "本实验安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString() + "节";
                dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text += "，  实验员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    // The lab record supplies the manager id, which is used to fetch the staff row
                    // whose "电话" column is shown only when non-empty.
                    dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString() != "")
                        {
                            lbClassid.Text += "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                }
            }
            else
            {
                divclassid.Visible = true;
            }
        }
        #endregion

        #endregion
        #region 查找可用节次
        /// <summary>
        /// Lists the periods of the chosen lab that are still free on the chosen date. labclassnum
        /// and days are '、'-separated lists on the lab's first row, which is read without a
        /// row-count check. For example, with labclassnum "1、2、3", an allowed weekday and an
        /// existing booking for period 2, the list gets "第1节" and "第3节" with values "1" and "3".
        /// </summary>
        private void ShowClass()
        {
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && !string.IsNullOrWhiteSpace(tbDate.Text))
            {
                dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                string[] classarr = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] days = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');
                // If parsing fails the date silently stays tomorrow, so the list is built for
                // tomorrow rather than for the typed text.
                DateTime selecteddate = DateTime.Now.AddDays(1);
                try
                {
                    selecteddate = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
                }
                catch
                {
                }
                TimeSpan tsdate = selecteddate.Date - DateTime.Now.Date;
                // Only dates strictly after today qualify; today or earlier leaves the list empty,
                // which leads to the alert below.
                if (tsdate.Days > 0)
                {
                    string week = selecteddate.DayOfWeek.ToString();
                    // DayOfWeek names are English, for example "Monday", and are lowercased to
                    // "monday", so the days field must hold lowercase English names for any match.
                    if (days.Contains(week.ToLower()))
                    {
                        dsinfo = sy_labplanBLL.Select(ddlLab.Text, selecteddate.Date);
                        if (dsinfo.StrException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        // Periods already booked in this lab on this date are excluded below.
                        string[] isclass = new string[dsinfo.Ds.Tables[0].Rows.Count];
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            isclass[i] = dsinfo.Ds.Tables[0].Rows[i]["classid"].ToString();
                        }
                        for (int i = 0; i < classarr.Length; i++)
                        {
                            // Blank entries, such as one left by a trailing '、', are skipped.
                            if (!string.IsNullOrWhiteSpace(classarr[i]) && !isclass.Contains(classarr[i]))
                            {
                                ListItem li = new ListItem() { Text = "第" + classarr[i] + "节", Value = classarr[i] };
                                rblClaaid.Items.Add(li);
                            }
                        }
                    }
                }
            }
            // The first free period is preselected and the submit button appears only when there
            // is at least one; otherwise the button is hidden and the user is alerted.
            if (rblClaaid.Items.Count > 0)
            {
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
            }
            else
            {
                btTiaojiao.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
            }
        }

        /// <summary>
        /// Checks that the date is present, parseable and at least one day ahead before listing
        /// free periods, then moves focus to the list.
        /// </summary>
        protected void BtChaClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbDate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入日期。')</script>");
                return;

            }
            DateTime dt;
            try
            {
                dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // Compares dates only: today gives Days 0 and is refused, tomorrow gives 1 and is
            // accepted.
            TimeSpan tsdate = dt.Date - DateTime.Now.Date;
            if (tsdate.Days > 0)
            {
                ShowClass();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            this.Page.SetFocus(rblClaaid);
            return;
        }
        #endregion
        #region 教务通知附件

        /// <summary>
        /// Deletes the file from disk, then rewrites the stored list with every remaining name and
        /// rebinds. The folder is the first six characters of the name, the yyyyMM taken from the
        /// upload timestamp tag.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton LSfilename = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            string strPath = LsC.FileMappath() + "sy\\attachment\\" + LSfilename.Text.Substring(0, 6) + "\\" + LSfilename.Text.Trim();
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton GVfilename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                // Names are compared after trimming, so every row with the same name as the
                // deleted one is dropped from the list.
                if (GVfilename.Text.Trim() != LSfilename.Text.Trim())
                {
                    strFileIsSelected += (GVfilename.Text.Trim() + "|");
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            // This two-argument overload writes only the remaining attachment list.
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Names shorter than six characters cannot yield a folder and are ignored.
            LinkButton LSfilename = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (LSfilename.Text.Length >= 6)
            {
                string strPath = LsC.FileMappath() + "sy\\attachment\\" + LSfilename.Text.Substring(0, 6) + "\\";
                DownSyAtt(strPath, LSfilename.Text);
            }
        }

        /// <summary>
        /// Picks a content type from the extension, reads the whole file into memory and sends it
        /// as an attachment. Any exception, including a missing file, ends in the failure alert. A
        /// name without a dot leaves ContentType empty.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                //扩展名
                string fileExtension = "";
                int i = strFilename.LastIndexOf(".");
                string ContentType = "";
                if (i >= 0)
                {
                    // Lowercased so ".PDF" matches ".pdf"; an unlisted extension falls back to a
                    // generic binary type.
                    fileExtension = strFilename.Substring(i).ToLower();
                    switch (fileExtension)
                    {
                        case ".doc":
                            ContentType = "application/msword"; break;
                        case ".docx":
                            ContentType = "application/msword"; break;
                        case ".xls":
                            ContentType = "application/ms-excel"; break;
                        case ".xlsx":
                            ContentType = "application/ms-excel"; break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint"; break;
                        case ".pdf":
                            ContentType = "application/pdf"; break;
                        case ".jpg":
                            ContentType = "image/jpeg"; break;
                        case ".gif":
                            ContentType = "image/gif"; break;
                        case ".png":
                            ContentType = "image/png"; break;
                        default:
                            ContentType = "application/octet-stream"; break;//二进制流
                    }
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    this.Response.Clear();
                    this.Response.Buffer = true;
                    this.Response.Charset = "GB2312";
                    // The name is URL-encoded so non-ASCII characters survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    this.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文
                    //附件设置成可阅读
                    this.Response.ContentType = ContentType;
                    byte[] excelBytes = new byte[fs.Length];
                    // A single Read of the whole length; the int cast requires the file size to
                    // fit in an int.
                    fs.Read(excelBytes, 0, (int)fs.Length);
                    this.Response.BinaryWrite(excelBytes);
                    this.Response.Flush();
                    this.Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    this.Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// 附件显示
        /// </summary>
        private void ShowSyAtt()
        {
            dsinfo = sy_planBLL.SelectSyatt(lbId.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] arrenclosure = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < arrenclosure.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(arrenclosure[i]))
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = arrenclosure[i];
                            dt.Rows.Add(dr);
                        }
                    }
                    this.GridView1.DataSource = dt;
                    this.GridView1.DataBind();
                }
                else
                {
                    this.GridView1.DataSource = null;
                    this.GridView1.DataBind();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] arrenclosure = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < arrenclosure.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(arrenclosure[i]))
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = arrenclosure[i];
                            dt.Rows.Add(dr);
                        }
                    }
                    this.GridView_bbs.DataSource = dt;
                    this.GridView_bbs.DataBind();
                }
                else
                {
                    this.GridView_bbs.DataSource = null;
                    this.GridView_bbs.DataBind();
                }
            }
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The 14-digit timestamp tag makes repeated uploads of one name distinct, and its
            // first six digits are the yyyyMM folder used by download and delete.
            string strTag = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            // The upload is saved under this month's folder with the tag plus the name without its
            // extension.
            LsC.UploadFile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strTag + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));
            // Rebuilds the list from the grid rows and appends the new name with its extension:
            // rows a and b plus upload c.doc give "a|b|" followed by the tag and "c.doc".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton LSfilename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += (LSfilename.Text + "|");
            }
            strFileIsSelected += (strTag + FileUpload1.FileName);
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowSyAtt();
        }
        #endregion
        #region 备课组安排实验附件
        /// <summary>
        /// Same list rebuild as GridView1RowDeleting, but for the second attachment field, and no
        /// file is removed from disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton LSfilename = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");

            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton GVfilename = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (GVfilename.Text.Trim() != LSfilename.Text.Trim())
                {
                    strFileIsSelected += (GVfilename.Text.Trim() + "|");
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton LSfilename = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            // Same folder rule as the main attachments: the first six characters pick the yyyyMM
            // folder, and shorter names are ignored.
            if (LSfilename.Text.Length >= 6)
            {
                string strPath = LsC.FileMappath() + "sy\\attachment\\" + LSfilename.Text.Substring(0, 6) + "\\";
                DownSyAtt(strPath, LSfilename.Text);
            }
        }
        #endregion
    }
}
