/*
 * Shows one experiment plan, chosen by the "id" query string, and lets the user edit its
 * preparation text and content, manage two attachment lists, and book a lab period. On the first
 * request Page_Load loads the plan through show(), which enables or locks controls by the plan
 * state. When the plan is locked, showlabplan shows the existing booking or reveals the booking
 * panel, and showlab then fills the lab list. Booking is done with btCha_Click, which lists free
 * periods through showclass, and btTiaojiao_Click, which checks the chosen period again before
 * inserting it. Attachments are stored as '|'-joined file names. Upload and delete rebuild that
 * string from the grid rows, write it back, and rebind the grids through show_syatt.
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
using System.Data.OleDb;
using System.Data.SqlClient;
using SY.BLL;

namespace Web.sy.show
{
    public partial class plandetails : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holder for every query on the page. Each query method overwrites it, so a
        /// caller must finish reading its rows before calling another method that queries (show
        /// reads all its fields before calling show_syatt).
        /// </summary>
        protected GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();

        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Coursegrade coursegradeBLL = new SY.BLL.SY_Coursegrade();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        /// <summary>
        /// Assigned from the session only in Page_Load on the first request. On postbacks the
        /// handlers call mg.cu() on this freshly constructed instance.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        private DataSet ds = new DataSet();
        /// <summary>
        /// Collects the '|'-separated file list within a single request. It starts empty on every
        /// request because each request builds a new page instance.
        /// </summary>
        string strFileIsSelected = "";//选择的附件

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request. The postback handlers depend on values set
            // here, such as lbId.Text and lbSemestername.Text.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the code below does not run
                    // when there is no session.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                this.show();

                // Defaults to tomorrow, the earliest date that passes the "at least one day ahead"
                // checks in btCha_Click and btTiaojiao_Click. For example, if today is day D, the
                // box shows D+1.
                tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");

                // A disabled preparation box means show() found state "器材确认" or "完成". Only then
                // does the booking part of the page come into play.
                if (!tbZhunbei.Enabled)
                {
                    showlabplan();

                    // showlabplan hides divclassid when a booking already exists, so the lab list
                    // is filled only while the plan has no booking yet.
                    if (divclassid.Visible == true)
                    { 
                        showlab(); 
                    }
                }
            }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        private void show()
        {
            // Needs a non-empty id. Without one, nothing is loaded and lbId stays as it is in the
            // markup.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    hlYulan.NavigateUrl = "plandetailsview_sy1.aspx?id=" + lbId.Text;
                    tbZhunbei.Text = dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString();

                    lbCourse.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                    lbSemestername.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString().Trim();

                    // The state decides what can be edited. "器材确认" locks the preparation text and
                    // hides the confirm button. "完成" also hides the save button btAddNotice. Any
                    // other state keeps both usable.
                    switch (dsinfo.ds.Tables[0].Rows[0]["state"].ToString())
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

                    // Content is stored HTML-encoded, because both save handlers HtmlEncode it, so
                    // it is decoded before it goes into the textarea.
                    content1.InnerText = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());

                    //附件
                    show_syatt();
                }
            }
        }           

        /// <summary>
        /// 备器材提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
              // Encoding here mirrors the HtmlDecode in show(), so the stored format stays the
              // same across saves.
              string content = HttpUtility.HtmlEncode(content1.InnerText);

            string zhunbei = tbZhunbei.Text.Trim();
            // Unlike btadd_Click, this call passes no state value. A result of zero affected rows
            // is reported as a failure rather than an error.
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text,content, zhunbei);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else
            {
                if (trinfo.rowsnum>0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                }                
            }
        }

        /// <summary>
        /// Fills ddlLab from the labname field of the first course-grade row for this semester and
        /// course code. If no row is found, the list stays empty. If labname is blank, the user is
        /// alerted and sent to plan.aspx.
        /// </summary>
        private void showlab()
        {
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.selectCoursegrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
                {
                    // Lab names are separated by '、'. For example, "X、Y" gives two dropdown items,
                    // X and Y.
                    string[] lab = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                    for (int i = 0; i < lab.Length; i++)
                    {
                        ddlLab.Items.Add(lab[i]);
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('尚未设置实验室。');window.location.href='plan.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Parses the date with the culture from mg.cu(). It remembers the selected period,
        /// rebuilds the free-period list, and inserts the booking only if that period is still
        /// free. It then refreshes the plan and the booking text.
        /// </summary>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            DateTime labdate;
            try
            {
                labdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }
            // The day difference must be at least 1. Today gives 0 and is rejected; tomorrow gives
            // 1 and is accepted.
            if ((labdate.Date - DateTime.Now.Date).Days <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }
            // Read before showclass runs, because showclass clears the list and the selection is
            // lost with it.
            string classid = rblClaaid.SelectedValue;
            showclass();
            // The rebuilt list leaves out periods already booked for that lab and date. This
            // catches a period taken since it was listed, and also the case where no period was
            // selected.
            if (rblClaaid.Items.FindByValue(classid) == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }

            trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, labdate, classid,lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // With the booking row now present, showlabplan hides the booking panel and shows
                // the summary text.
                show();
                showlabplan();             
            }

        }

        /// <summary>
        /// Builds the booking summary from the first lab-plan row: lab name, date, period, then the
        /// lab manager's name from the lab record, then the phone number from the staff record when
        /// it is non-empty. Each lookup runs only if the previous one returned a row. With no
        /// lab-plan row, the booking panel is shown instead.
        /// </summary>
        private void showlabplan()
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
                // For lab X, period 3, the result reads "本实验安排在X， " followed by the date in
                // yyyy-MM-dd form and "第3节".
                lbClassid.Text = "本实验安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";
                // The argument is read from the current dsinfo before the call replaces it.
                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = lbClassid.Text + "，  实验员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows[0]["电话"].ToString() != "")
                        {
                            lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                }
            }
            else
            {
                divclassid.Visible = true;
            }
        }

        /// <summary>
        /// Lists the free periods of the selected lab on the entered date. The lab record holds its
        /// period numbers (labclassnum) and open weekdays (days), both separated by '、'. Periods
        /// are listed only for a future date on an open weekday, excluding periods already booked.
        /// The first free period is preselected and the submit button shown; otherwise the button
        /// is hidden and the user is alerted.
        /// </summary>
        private void showclass()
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

                // Reads the first lab row directly, so the selected lab must have a lab record.
                string[] lab_classid = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] lab_xingqi = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');

                DateTime time = DateTime.Now.AddDays(1);

                try
                {
                    // An unparsable date is ignored here and tomorrow is used instead. btCha_Click
                    // rejects a bad date before calling this method.
                    time = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
                }
                catch { }
                TimeSpan sp = time.Date - DateTime.Now.Date;
                if (sp.Days > 0)
                {
                    // DayOfWeek.ToString() gives English names such as "Monday". After ToLower it
                    // must match an entry in days exactly, for example "monday", because the
                    // entries are not trimmed.
                    string sysdate = time.DayOfWeek.ToString();

                    if (lab_xingqi.Contains(sysdate.ToLower()))
                    {

                        dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, time.Date);
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // Period ids already booked for this lab on this date.
                        string[] classid_1 = new string[dsinfo.ds.Tables[0].Rows.Count];
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            classid_1[i] = dsinfo.ds.Tables[0].Rows[i]["classid"].ToString();
                        }


                        for (int i = 0; i < lab_classid.Count(); i++)
                        {
                            // Compares exact, untrimmed strings. With labclassnum "1、2、3" and
                            // period 2 booked, the list shows 第1节 and 第3节. Empty entries, such as
                            // one left by a trailing '、', are skipped.
                            if (lab_classid[i].Trim() != "" && !classid_1.Contains(lab_classid[i]))
                            {
                                ListItem li = new ListItem();
                                li.Text = "第" + lab_classid[i] + "节";
                                li.Value = lab_classid[i];
                                rblClaaid.Items.Add(li);
                            }
                        }

                    }
                }
              
            }
            if (rblClaaid.Items.Count > 0)
            {
                // Preselecting the first free period means btTiaojiao_Click always reads a valid
                // value.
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
        /// 确认器材需求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btadd_Click(object sender, EventArgs e)
        {
              // Saves the content and preparation text with the state "器材确认". On success it locks
              // the page the same way show() does for that state, then shows the booking summary
              // or the booking panel and fills the lab list.
              string content = HttpUtility.HtmlEncode(content1.InnerText);

            string zhunbei = tbZhunbei.Text.Trim();
            trinfo = sy_planBLL.updatestate(lbId.Text, content, zhunbei, "器材确认");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else
            {
                if (trinfo.rowsnum > 0)
                {
                    tbZhunbei.Enabled = false;
                    btadd.Visible = false;
                    showlabplan();
                    showlab();

                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                }
            }
        }

        /// <summary>
        /// Handles only request-validation failures. It writes a message with a back link and
        /// clears the error so the normal error page is skipped. Any other error is left alone.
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
        /// Unlike showclass, this rejects an empty or unparsable date outright. It lists periods
        /// only for a date at least one day ahead, then focuses the period list.
        /// </summary>
        protected void btCha_Click(object sender, EventArgs e)
        {
            if (tbDate.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入日期。')</script>");
                return;
            }

            DateTime time = DateTime.Now.AddDays(1);

            try
            {
                time = Convert.ToDateTime(tbDate.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
                return;
            }

            TimeSpan sp = time.Date - DateTime.Now.Date;
            if (sp.Days > 0)
            {
                showclass();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请提前一天预定。')</script>");
                return;
            }

            Page.SetFocus(rblClaaid);
        }

        /// <summary>
        /// Deletes the attachment file from disk, then rebuilds the stored list from the remaining
        /// grid rows and rebinds. The folder is taken from the first six characters of the name.
        /// Upload names start with yyyyMMddHHmmss_, so those characters are the yyyyMM upload
        /// folder.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbn = ((LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename"));
            string strFolder = lspub.filemappath() + @"sy\attachment\" + lbn.Text.Substring(0, 6) + "\\" + lbn.Text.Trim();

            if (File.Exists(strFolder))
            {
                File.Delete(strFolder);
            }

            for (int g = 0; g < GridView1.Rows.Count; g++)
            {
                LinkButton lbnd = ((LinkButton)GridView1.Rows[g].FindControl("filename"));
                // Rows are excluded by name, so every row with the same name is dropped from the
                // list.
                if (lbnd.Text.Trim() != lbn.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lbnd.Text.Trim() + "|";
                }
            }

            // Removes the trailing separator. Deleting the only file leaves an empty string, which
            // clears the list.
            strFileIsSelected = strFileIsSelected.TrimEnd('|');

            // The result is not checked. show_syatt shows whatever list is stored after the call.
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text,  strFileIsSelected.Trim());
            show_syatt();
        }



        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbn = ((LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename"));
            // Names shorter than six characters cannot hold the yyyyMM folder prefix, so they are
            // not downloaded.
            if (lbn.Text.Length >= 6)
            {
                string yearmonth = lbn.Text.Substring(0, 6) + "\\";
                string strFolder = lspub.filemappath() + @"sy\attachment\" + yearmonth;
                downsyatt(strFolder, lbn.Text);

            }
        }

       

        /// <summary>
        /// Sends the file at strPath + strFilename to the browser as an attachment. It picks a
        /// content type from the extension and writes the whole file from a single buffer. Any
        /// exception results in a "download failed" alert.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string strExtension = "";
                // LastIndexOf takes the final extension, so "a.b.pdf" gives ".pdf". A name with no
                // dot skips the switch and leaves the content type empty, not
                // application/octet-stream.
                int i = strFilename.LastIndexOf(".");
                string strContentType = "";
                if (i >= 0)
                {
                    strExtension = strFilename.Substring(i).ToLower();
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

                //创建FileStream流对象 
                using (FileStream readFile = new FileStream(strPath + strFilename, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // UrlEncode keeps non-ASCII file names in an ASCII header value.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;

                    // The whole file is held in memory. Its length is cast to int for a single
                    // Read call.
                    byte[] bytes = new byte[readFile.Length];
                    readFile.Read(bytes, 0, (int)readFile.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();

                    readFile.Close();
                    readFile.Dispose();
                }
            }

            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");

            }
        }





        /// <summary>
        /// Binds GridView1 from syattachment and GridView_bbs from syattachment_bbs. Both are
        /// '|'-separated; blank entries are skipped and a blank field clears its grid. For example,
        /// "a|b||" gives two rows. With no plan row, both grids are left unchanged.
        /// </summary>
        private void show_syatt()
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
                    string[] file = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < file.Length; i++)
                    {
                        if (file[i].Trim() != "")
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = file[i];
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

                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {

                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] file = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < file.Length; i++)
                    {
                        if (file[i].Trim() != "")
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = file[i];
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
        /// Saves the upload under sy/attachment/yyyyMM with a yyyyMMddHHmmss_ prefix, then stores
        /// the current grid names plus the new name as the list.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            string _newFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";

            // The name prefix begins with the same yyyyMM as this folder. Download and delete
            // rebuild the folder from those first six characters.
            lspub.uploadfile(FileUpload1, @"sy/attachment/" + DateTime.Now.ToString("yyyyMM"), _newFileName);
            for (int g = 0; g < GridView1.Rows.Count; g++)
            {
                LinkButton lbnd = ((LinkButton)GridView1.Rows[g].FindControl("filename"));
                strFileIsSelected = strFileIsSelected + lbnd.Text + "|";
            }

            // No separator follows the new name, so the stored list never ends with '|'. downsyatt
            // and GridView1_RowDeleting look for the file under exactly this name.
            strFileIsSelected = strFileIsSelected + _newFileName + FileUpload1.FileName;

            trinfo = sy_planBLL.updatestate_syatt(lbId.Text,  strFileIsSelected.Trim() );
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            show_syatt();
        }

        /// <summary>
        /// Removes the entry from the syattachment_bbs list only. Unlike GridView1_RowDeleting, it
        /// does not delete any file from disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbn = ((LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename"));
         
            for (int g = 0; g < GridView_bbs.Rows.Count; g++)
            {
                LinkButton lbnd = ((LinkButton)GridView_bbs.Rows[g].FindControl("filename"));
                if (lbnd.Text.Trim() != lbn.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lbnd.Text.Trim() + "|";
                }
            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');

            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim());
            show_syatt();

        }

        /// <summary>
        /// Uses the same yyyyMM folder scheme as GridView1 downloads, under the same attachment
        /// root.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbn = ((LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename"));
            if (lbn.Text.Length >= 6)
            {
                string yearmonth = lbn.Text.Substring(0, 6) + "\\";
                string strFolder = lspub.filemappath() + @"sy\attachment\" + yearmonth;
                downsyatt(strFolder, lbn.Text);
            }
        }
    }
}
