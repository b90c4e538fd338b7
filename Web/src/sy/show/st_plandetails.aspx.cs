/*
 * Runs a page for one experiment plan, identified by the id query string. The page shows the plan,
 * its course and its attachments, and lets the user save the content and preparation text, confirm
 * equipment, book a lab period and manage attachment files. On first load, show fills the labels
 * and sets which inputs are enabled from the plan's state. Once the preparation box is locked,
 * showlabplan either prints the existing booking or reveals the booking panel, which showlab fills
 * with labs. Booking takes two steps: btCha_Click lists free periods through showclass, then
 * btTiaojiao_Click runs showclass again to check the chosen period before inserting it. Every
 * handler reads the plan id back from lbId.Text.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using GARTATRO.Model;
using System.IO;
using System.Web.SessionState;
using System.Linq;
using System.Web;

namespace Web.sy.show
{
    public partial class st_plandetails : System.Web.UI.Page
    {
        /// <summary>
        /// A single result holder reused by every query on this page. Each BLL call replaces it; a
        /// non-null strException marks a failed call, and otherwise the rows come from
        /// ds.Tables[0].
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of update and insert calls. A non-null strException is reported as an
        /// error, and rowsnum above zero is reported as success.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced by the session object on first load. The date parsing below passes mg.cu() to
        /// Convert.ToDateTime.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        private SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        private SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        private SY.BLL.SY_Coursegrade coursegradeBLL = new SY.BLL.SY_Coursegrade();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        DataSet ds = new DataSet();
        /// <summary>
        /// Collects attachment names joined by '|'. It starts empty on each request because a new
        /// page instance is created per request.
        /// </summary>
        string strFileIsSelected = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect with only a URL ends the response, so the code below runs only
                // when a session object exists.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"]; 

                show(); //显示基本信息

                // Defaults to tomorrow because btCha_Click and showclass accept only dates at
                // least one day ahead.
                tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
                // show disables tbZhunbei only for the states 器材确认 and 完成, so booking details
                // appear only after equipment is confirmed. divclassid is visible only when
                // showlabplan found no booking yet.
                if (tbZhunbei.Enabled == false)
                {
                    showlabplan();
                    if (divclassid.Visible == true)
                    {
                        showlab();
                    }
                }
            }
        }

        //显示基本信息
        private void show()
        {

            // A missing or empty id leaves every label blank and loads nothing.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                lbId.Text = Request.QueryString["id"];
                //学期课程信息
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    // The preview link reuses the same plan id.
                    hlYulan.NavigateUrl = "st_plandetailsview_sy.aspx?id=" + lbId.Text;
                    tbZhunbei.Text = dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString();
                    //课程信息
                    lbCourse.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                    lbSemestername.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString().Trim();

                    // The plan state decides which actions remain. 器材确认 locks the preparation text
                    // and hides the confirm button, and 完成 also hides the save button.
                    switch (dsinfo.ds.Tables[0].Rows[0]["state"].ToString())
                    {//实验状态
                        case "器材确认":
                            tbZhunbei.Enabled = false;
                            btadd.Visible = false;
                            break;
                        case "完成":
                            tbZhunbei.Enabled = false;
                            btadd.Visible = false;
                            btAddNotice.Visible = false;
                            break;
                        // This branch leaves btAddNotice untouched, so its visibility comes from
                        // the page markup.
                        default:
                            tbZhunbei.Enabled = true;
                            btadd.Visible = true;
                            break;
                    }
                    // The save handlers store the content HtmlEncoded, so it is decoded here
                    // before going back into the textarea.
                    content1.Value = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    show_syatt();//显示附件
                }
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            // The content is encoded before storing; show reverses this with HtmlDecode when the
            // page is loaded again.
            string strContent= HttpUtility.HtmlEncode(content1.InnerText);
            string strZhunbei = tbZhunbei.Text.Trim();
            // This three-argument call saves the content and preparation text without changing the
            // plan state, unlike btadd_Click.
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strContent, strZhunbei);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum >0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
            }
        }

        //显示实验室
        private void showlab()
        {
            // Cleared first so that calling showlab more than once in a request does not duplicate
            // entries.
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.selectCoursegrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
                {
                    // The course grade row holds lab names separated by '、'; for example "A、B"
                    // gives two dropdown entries, A and B.
                    string[] arrLabname = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < arrLabname.Length; i++)
                    {
                        ddlLab.Items.Add(arrLabname[i]);
                    }
                }
                else
                {
                    // With no lab configured for the course, the user is sent back to plan.aspx
                    // after the alert.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('尚未设置实验室。');window.location.href='plan.aspx'</script>");
                }
                    
            }
        }

        //提交实验室
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            DateTime dt;
            try
            {
                dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // The selection is read before showclass runs, because showclass clears the list and
            // preselects its first item.
            string classid = rblClaaid.SelectedValue;
            showclass();
            // Rebuilding the list rechecks the chosen period against current bookings for the
            // selected lab and date. If period 2 was free when listed but is booked now, the
            // lookup fails and nothing is inserted.
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }
            trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, dt, classid, lbId.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reloading both views lets showlabplan find the new booking, hide divclassid and
            // print the booking text.
            show();
            showlabplan();
        }

        //显示实验详细安排信息
        private void showlabplan()
        {
            //实验室上课时间安排
            dsinfo = sy_labplanBLL.selectlabplan(lbId.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divclassid.Visible = false;
                // Only the first booking row is shown, as the lab name, the date formatted
                // yyyy-MM-dd and the period number.
                lbClassid.Text = "本实验安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";
                //实验室联系人
                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The lab lookup argument on the line above was read from the previous dsinfo
                // before the assignment replaced it. The staff lookup below depends on the same
                // evaluation order.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = lbClassid.Text + "，  实验员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    //联系人电话
                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The phone number is appended only when the staff record has a non-empty
                        // value in the 电话 column.
                        if (dsinfo.ds.Tables[0].Rows[0]["电话"].ToString() != "")
                        {
                            lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                }
            }
            else
            {
                // No booking exists yet, so the booking panel is shown and Page_Load goes on to
                // fill ddlLab.
                divclassid.Visible = true;
            }
        }

        //显示实验上课时间
        private void showclass()
        {
            rblClaaid.Items.Clear();
            // Without a lab or a date, the list stays empty and the block at the end hides the
            // submit button.
            if (ddlLab.Items.Count > 0 && tbDate.Text.Trim() != "")
            {
                dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                // Both fields of the lab record are '、'-separated lists, for example labclassnum
                // "1、2、3、4" and days "monday、wednesday".
                string[] arrclass = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] arrday = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');
                // If parsing fails, the date silently falls back to tomorrow; the callers have
                // already validated it.
                DateTime dt = DateTime.Now.AddDays(1);
                try
                {//日期转换
                    dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
                }
                catch { }

                //获取输入日期减去系统日期的天数
                TimeSpan ts = dt.Date - DateTime.Now.Date;
                // Both sides are whole dates, so tomorrow gives 1 and today or any past date gives
                // 0 or less, which lists nothing.
                if (ts.Days > 0)
                {
                    // DayOfWeek.ToString gives an English name such as "Monday". Lowercased to
                    // "monday", it must match an entry in days exactly.
                    string day = dt.DayOfWeek.ToString();
                    if (arrday.Contains(day.ToLower()))
                    {
                        //获取在该实验室已经在某时间使用掉的节次
                        dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, dt.Date);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }

                        // These are the periods already booked in this lab on this date.
                        string[] usenum = new string[dsinfo.ds.Tables[0].Rows.Count];
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            usenum[i] = dsinfo.ds.Tables[0].Rows[i]["classid"].ToString();
                        }
                        //剔除已经使用过的节次
                        for (int i = 0; i < arrclass.Count(); i++)
                        {
                            // Blank entries are skipped and booked periods are removed. With
                            // labclassnum "1、2、3、4" and period 2 booked, the list shows 第1节, 第3节
                            // and 第4节.
                            if (arrclass[i].Trim() != "" && !usenum.Contains(arrclass[i]))
                            {
                                ListItem it = new ListItem();
                                it.Text = "第" + arrclass[i] + "节";
                                it.Value = arrclass[i];
                                rblClaaid.Items.Add(it);
                            }
                        }
                    }
                }
            }
            // The first free period is preselected. Every empty outcome, including a wrong weekday
            // or a past date, hides the submit button and shows the same alert.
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

        //确认实验器材，增加领用材料
        protected void btadd_Click(object sender, EventArgs e)
        {
            string strContent = HttpUtility.HtmlEncode(content1.InnerText);
            string strZhunbei = tbZhunbei.Text.Trim();
            // Saves the text and moves the plan into state 器材确认, which show maps to a locked
            // preparation box and a hidden confirm button.
            trinfo = sy_planBLL.updatestate(lbId.Text, strContent,strZhunbei, "器材确认");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                tbZhunbei.Enabled = false;
                btadd.Visible = false;

                // showlabplan sets divclassid, and showlab then fills ddlLab for the booking panel
                // whether or not a booking exists.
                showlabplan();
                showlab();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
            }
        }

        protected void Page_Error(object sender, EventArgs e) 
        {
            Exception exc = Server.GetLastError();
            // Only request-validation failures, raised when posted input is rejected by ASP.NET
            // request validation, are handled. A message with a back link is written and the error
            // is cleared so the default error page is not shown; other errors are left unhandled.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        //查询实验室使用情况
        protected void btCha_Click(object sender, EventArgs e)
        {
            if (tbDate.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入日期。')</script>");
                return;
            }
            DateTime dt = DateTime.Now.AddDays(1);
            try
            {
                dt = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }

            //获取输入日期减去系统日期的天数
            TimeSpan ts = dt.Date - DateTime.Now.Date;
            // Only dates from tomorrow on are allowed; today or earlier gets the book-a-day-ahead
            // alert.
            if (ts.Days > 0)
            {
                showclass(); //显示实验上课时间
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            // Moves focus to the period list so the user can pick from it next.
            this.Page.SetFocus(rblClaaid);
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbl = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            // Uploaded names start with a yyyyMMddHHmmss_ prefix, so their first six characters
            // name the month folder; a file named yyyyMMddHHmmss_a.doc is looked up under
            // sy\attachment\yyyyMM\.
            string ppath = lspub.filemappath() + "sy\\attachment\\" + lbl.Text.Substring(0, 6) + "\\" + lbl.Text.Trim();
            if (File.Exists(ppath))
            {
                File.Delete(ppath);
            }
            // The new list is rebuilt from the rows on screen, keeping every name that differs
            // from the deleted one. A duplicate of that name is dropped as well.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lblz = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (lblz.Text.Trim() != lbl.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected+lblz.Text.Trim()+"|";
                }
            }
            // Removes the separator left after the last kept name; deleting the only file leaves
            // an empty list.
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text,strFileIsSelected.Trim());
            show_syatt();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbl = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            // The guard ensures Substring(0, 6) has enough characters to take the folder name.
            if (lbl.Text.Length >= 6)
            {
                string ppath = lspub.filemappath() + "sy\\attachment\\" + lbl.Text.Substring(0, 6) + "\\";
                downsyatt(ppath, lbl.Text);
            }
        }

        //下载附件
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {//参数检查
                String Extension = "";
                int lIndex = strFilename.LastIndexOf(".");
                String strContentType = "";

                // Picks the content type from the lowercased extension, with
                // application/octet-stream for unknown ones. A name without a dot leaves the
                // content type empty.
                if (lIndex >= 0)
                {
                    Extension = strFilename.Substring(lIndex).ToLower();
                    switch (Extension)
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

                // A missing or unreadable file throws here and ends in the download-failed alert.
                using (FileStream objFileStream = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {//清空缓冲区，设置输出流
                    // Buffered page output is cleared so the response carries only the file bytes.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";

                    // The attachment disposition makes the browser save the file, and UrlEncode
                    // keeps non-ASCII names inside the header value.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;

                    byte[] buf = new byte[objFileStream.Length];//为了搞清楚文件流有多少字节，就需要创建一个跟文件流一样大小的buffer，
                    objFileStream.Read(buf, 0, (int)objFileStream.Length);//这个方法读取的文件流，调用后objFileStream会拥有整个文件流，使用BinaryWrite方法写出去。
                    Response.BinaryWrite(buf);
                    Response.Flush();
                    // Response.End stops the rest of the page lifecycle, so the file is the whole
                    // response.
                    Response.End();
                    objFileStream.Close();
                    objFileStream.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        //显示附件
        private void show_syatt()
        {
            // Fills both attachment grids from the plan record; every change handler calls this
            // afterwards to redraw them.
            dsinfo = sy_planBLL.selectSyatt(lbId.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                {
                    DataTable dtatt = new DataTable();
                    dtatt.Columns.Add("filename");
                    // The column holds names joined by '|', and empty pieces are skipped, so
                    // "a.doc|b.pdf|" gives two rows. The row handlers read each name back through
                    // the control with ID filename.
                    string[] str = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (str[i].Trim() != "")
                        {
                            DataRow dr = dtatt.NewRow();
                            dr[0] = str[i];
                            dtatt.Rows.Add(dr);
                        }
                    }
                    GridView1.DataSource = dtatt;
                    GridView1.DataBind();
                }
                else
                {
                    // Binding null empties the grid when the plan has no attachments.
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
                // Same handling for the syattachment_bbs list, which is shown in GridView_bbs.
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {
                    DataTable dtatt = new DataTable();
                    dtatt.Columns.Add("filename");
                    string[] str = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (str[i].Trim() != "")
                        {
                            DataRow dr = dtatt.NewRow();
                            dr[0] = str[i];
                            dtatt.Rows.Add(dr);
                        }
                    }
                    GridView_bbs.DataSource = dtatt;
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
        /// 上传文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The prefix is timestamped to the second to keep names apart, and its first six
            // characters equal the yyyyMM folder the file is saved into. The delete and download
            // handlers rely on this.
            string strPrefix = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strPrefix);
            // The stored list is rebuilt from the rows currently in GridView1, then the new name
            // is appended last without a trailing separator.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lblz = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lblz.Text + "|";
            }

            ///在GridView增加选择的文件
            strFileIsSelected = strFileIsSelected + strPrefix + FileUpload1.FileName;
            // This two-argument call replaces the attachment list for GridView1; show_syatt then
            // redraws both grids from the saved record.
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            show_syatt();
        }

        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Works like GridView1_RowDeleting but only rewrites the name list; no file is removed
            // from disk here.
            LinkButton lbl = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton lblz = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (lblz.Text.Trim() != lbl.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lblz.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            // The remaining names are saved through updatestate_syatt_bbs, which feeds the
            // GridView_bbs list.
            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim());
            show_syatt();
        }

        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbl = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            // Downloads use the same yyyyMM folder scheme as GridView1, taken from the first six
            // characters of the name.
            if (lbl.Text.Length >= 6)
            {
                string ppath = lspub.filemappath() + "sy\\attachment\\" + lbl.Text.Substring(0, 6) + "\\";
                downsyatt(ppath, lbl.Text);
            }
        }
    }
}
