/*
 * Shows one plan, chosen by the "id" query string, so that its content, preparation text,
 * attachment lists and lab booking can be edited. On the first load the page checks the session,
 * then show() fills the labels and, through viewclass(), the lab list; showdate() then offers
 * upcoming dates for the first lab, and showlabplan() reports any booking already made. Attachment
 * names are stored on the plan as '|'-separated lists, and each file sits under sy\attachment\ in
 * a folder named by the first six characters of its name. Every lookup overwrites the shared
 * dsinfo or trinfo field, so each result is read before the next query.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.IO;
using DC.BLL;
using KQ.BLL;
using RL.BLL;
using System.Linq;
using DataSet = System.Data.DataSet;
using System.Web;

namespace Web.sy.show
{
    public partial class st_plandetails_pt : Page
    {

         

        /// <summary>
        /// Shared result of the latest lookup. A non-null strException means the query failed;
        /// otherwise ds.Tables[0] holds the rows. Each method overwrites it, and later code reads
        /// only the newest result.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result of the latest update. strException reports a failure, and rowsnum greater than
        /// zero is taken as success.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced by the object stored in Session["mg"] on the first load. Its cu() value is
        /// later passed to every Convert.ToDateTime call.
        /// </summary>
        private mg mg = new mg();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Coursegrade coursegradeBLL = new SY.BLL.SY_Coursegrade();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        DataSet ds = new DataSet();
        /// <summary>
        /// Accumulates the '|'-joined attachment list during one request. A new page instance is
        /// made for each request, so the field starts empty in every handler that builds it.
        /// </summary>
        string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            

            // Setup runs only on the first GET. On postbacks, the control values come back from
            // view state.
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so the cast below never
                // runs without a session object.
                if (Session["mg"] == null)
                    Response.Redirect("/default.aspx");
                mg = (mg)Session["mg"];
               
                // show() must run before showdate(), because show() calls viewclass(), which binds
                // ddlLab, and showdate() reads the selected lab from ddlLab.Text.
                show();
               
                showdate();
                // Runs after show(), so lbId.Text already holds the plan id that the booking
                // lookup uses.
                showlabplan();
            }
        }
        /// <summary>
        /// Fills ddlDate with at most two upcoming dates on which the selected lab is open. It
        /// starts from tomorrow (jj = 1) and compares each weekday against the lab's "days" column.
        /// </summary>
        void showdate()
        {
            dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;

            }

            // If the lab is unknown or ddlLab is empty, no dates are added and ddlDate stays
            // empty. showclass() then lists no periods.
            if (dsinfo.ds.Tables[0].Rows.Count == 0) return;
            // The "days" value is split on '、'. It is matched against
            // DayOfWeek.ToString().ToLower(), so entries must be lowercase English day names such
            // as "monday".
            string[] wdaystr = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');
            bool bb = false;
            // Example: days "monday、wednesday", with today a Sunday. jj = 1 adds Monday, jj = 2
            // adds nothing, and jj = 3 adds Wednesday, which makes the count 2 and ends the loop.
            int jj = 1;
            do
            {
                if (wdaystr.Contains(DateTime.Now.AddDays(jj).DayOfWeek.ToString().ToLower()))
                {
                    ddlDate.Items.Add(DateTime.Now.AddDays(jj).Date.ToString("yyyy-MM-dd"));
                }
                if (ddlDate.Items.Count == 2)
                {
                    bb = true;
                }
                jj++;
            }
            while (bb == false && (jj <= 7 || ddlDate.Items.Count > 0));
        }
        /// <summary>
        /// Loads the plan named by the query-string id and decides which read-only view page
        /// belongs to it. A completed plan is handed over to that page; otherwise the page fills
        /// its own fields from the plan row.
        /// </summary>
        void show()
        {
            
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                lbId.Text = Request.QueryString["id"];

                // The plan row (dt) supplies the state, the title, the course and the stored
                // content used below.
                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.ds.Tables[0];
                    // A lab booking for this plan decides the view page. With a booking, its
                    // "categories" value picks the _sy or _zy page; without one, the _pt page is
                    // used.
                    dsinfo = sy_labplanBLL.selectlabplan_c(lbId.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;

                    }

                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // A category other than the two cases matches nothing, so hlYulan keeps
                        // its markup value and no transfer happens.
                        switch (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString().Trim())
                        {
                            case "实验":
                                // When the state is "完成", Server.Transfer hands the request to the
                                // view page and ends this page's processing. Otherwise only the
                                // preview link is set.
                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                     Server.Transfer("st_plandetailsview_sy.aspx?id=" + lbId.Text); 
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "st_plandetailsview_sy.aspx?id=" + lbId.Text;
                                }

                                break;
                            case "专业":
                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("st_plandetailsview_zy.aspx?id=" + lbId.Text);
                                    
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "st_plandetailsview_zy.aspx?id=" + lbId.Text;
                                }
                                break;

                        }
                    }
                    else
                    {
                        if (dt.Rows[0]["state"].ToString() == "完成")
                        {
                            Server.Transfer("st_plandetailsview_pt.aspx?id=" + lbId.Text);
                        }
                        else
                        {
                            hlYulan.NavigateUrl = "st_plandetailsview_pt.aspx?id=" + lbId.Text;
                        }
                    }

                    lbTitle.Text = dt.Rows[0]["planname"].ToString();
                    tbZhunbei.Text = dt.Rows[0]["syzhunbei"].ToString();
                    lbCourse.Text = dt.Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dt.Rows[0]["coursecode"].ToString().Trim();
                    // The content is saved HTML-encoded (see btTiaojiao_Click) and is decoded here
                    // before it is placed as inner HTML.
                    content1.InnerHtml = Server.HtmlDecode(dt.Rows[0]["sycontents"].ToString());
                    lbSemestername.Text = dt.Rows[0]["semestername"].ToString().Trim();
                    show_syatt();//显示课前课后附件
                    // Rebinds the lab list from the current category, clears the period choices
                    // and hides the submit button.
                    viewclass();//设置上课教室列表
                }


            }
        }
        /// <summary>
        /// Saves the edited content while the plan is not yet "完成". For a completed plan it
        /// transfers to plandetailsview_zy1.aspx instead.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;

            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The state is read again from the database rather than from the page, so a plan
                // completed since this page loaded is not overwritten.
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    // InnerText is HTML-encoded before saving, which is the form that show()
                    // decodes on display.
                    string strContent = HttpUtility.HtmlEncode(content1.InnerText);
                    trinfo = sy_planBLL.updatestate_zy(lbId.Text, strContent);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
                        return;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存失败。')</script>");
                        return;
                    }
                }
                else
                {
                    Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text);
                    
                }
            }
        }
        void showlab()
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
                string[] strs = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                for (int i = 0; i < strs.Length; i++)
                {
                    ddlLab.Items.Add(strs[i]);
                }
            }
        }
        /// <summary>
        /// Submits the plan with state "器材确认", then books the chosen lab, date and period for it.
        /// </summary>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            string strContent = HttpUtility.HtmlEncode(content1.InnerText);
            string strZhunbei = tbZhunbei.Text.Trim();
            // The content, the trimmed preparation text and the new state are written in one
            // update. The booking below is inserted only when that update reports at least one
            // changed row.
            trinfo = sy_planBLL.updatestate(lbId.Text, strContent, strZhunbei, "器材确认");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {

                // ddlDate holds "yyyy-MM-dd" strings produced by showdate(), and they are parsed
                // back with the value from mg.cu().
                DateTime dtdate = Convert.ToDateTime(ddlDate.Text, mg.cu());
                trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, dtdate, rblClaaid.SelectedValue, lbId.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                // Reloads the page data so the new booking shows. show() also clears the lab and
                // period controls and hides the submit button, and showlabplan() then hides the
                // booking section.
                show();
                showlabplan();
                return;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交实验准备失败。')</script>");
                return;
            }
        }
        /// <summary>
        /// Reports the plan's existing lab booking, if there is one. It also appends the lab
        /// manager's name and phone, taken from two further lookups.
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
                btViewClass.Visible = false;
                divclassid.Visible = false;
                // Builds text of the form "本课安排在<lab>， <yyyy-MM-dd>第<classid>节" from the first
                // booking row.
                lbClassid.Text = "本课安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";
                // The argument is read from the booking result before dsinfo is reassigned to the
                // lab lookup.
                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = lbClassid.Text + "，  该功能室管理员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();
                    // The staff lookup uses the lab row's "labmanagerid". The phone is appended
                    // only when the "电话" column is non-empty.
                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;

                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows[0]["电话"].ToString() != "")
                            lbClassid.Text = lbClassid.Text + "，  电话：" + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                    }
                }
            }
            else
            {
                // With no booking, the class is shown as "普通教室", and btViewClass is shown so the
                // user can open the booking section.
                lbClassid.Text = "普通教室";
                btViewClass.Visible = true;
            }
        }
        /// <summary>
        /// Lists the periods of the selected lab that are still free on the selected date, by
        /// removing the booked classids from the lab's configured periods.
        /// </summary>
        void showclass()
        {

            rblClaaid.Items.Clear();
            // Without both a lab and a date, no query runs, and the empty list falls through to
            // the "no periods" alert below.
            if (ddlLab.Items.Count > 0 && ddlDate.Items.Count > 0)
            {
                dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }

                // Assumes the lab lookup returned a row; the period list comes from "labclassnum",
                // split on '、'.
                string[] strclass = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] wdaystr = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');

                dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, Convert.ToDateTime(ddlDate.Text, mg.cu()).Date);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }

                // Collects the periods already booked for this lab on this date.
                string[] classid = new string[dsinfo.ds.Tables[0].Rows.Count];
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    classid[i] = dsinfo.ds.Tables[0].Rows[i]["classid"].ToString();
                }

                for (int i = 0; i < strclass.Count(); i++)
                {
                    // Blank entries are skipped. Example: labclassnum "1、2、3" with period 2 booked
                    // gives the choices 第1节 and 第3节. The comparison uses the untrimmed entry.
                    if (strclass[i].Trim() != "" && !(classid).Contains(strclass[i]))
                    {
                        ListItem li = new ListItem();

                        li.Text = "第" + strclass[i] + "节";
                        li.Value = strclass[i];
                        rblClaaid.Items.Add(li);
                    }
                }
            }
            // The first free period is preselected, so rblClaaid.SelectedValue always has a value
            // when the submit button is visible.
            if (rblClaaid.Items.Count > 0)
            {
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
                return;
            }
            else
            {
                btTiaojiao.Visible = false;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
                return;
            }
        }
        /// <summary>
        /// Handles only request-validation failures, which happen when posted text looks like
        /// markup. It writes a message with a back link and clears the error so the default error
        /// handling does not run. Other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception error = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" +
                   "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            showclass();
            Page.SetFocus(rblClaaid);
        }
        protected void btViewClass_Click(object sender, EventArgs e)
        {
            divclassid.Visible = true;
        }
        protected void rblCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewclass();
        }
        /// <summary>
        /// Rebinds ddlLab to the labs of the selected category and resets the period choices. If
        /// the lookup fails, the list simply stays empty.
        /// </summary>
        void viewclass()
        {
            rblClaaid.Items.Clear();
            btTiaojiao.Visible = false;
            ddlLab.Items.Clear();
            dsinfo = sy_labBLL.selectlab(rblCategories.SelectedValue);
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ddlLab.DataSource = dsinfo.ds.Tables[0];
                    ddlLab.DataTextField = "labname";
                    ddlLab.DataBind();
                }
            }
            // The preparation field is shown only for the "实验" category.
            if (rblCategories.SelectedValue == "实验")
            {
                lbZhunbei.Visible = true;
                tbZhunbei.Visible = true;
            }
            else
            {
                lbZhunbei.Visible = false;
                tbZhunbei.Visible = false;
            }
        }
        /// <summary>
        /// Deletes an attachment file from disk and removes its name from the plan's saved list,
        /// then rebinds both grids.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbname = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");

            // The folder is the first six characters of the name, which is the yyyyMM part of the
            // timestamp prefix added by btUpload_Click. A name shorter than six characters makes
            // Substring throw.
            string downFile = lspub.filemappath() + "sy\\attachment\\" + lbname.Text.Substring(0, 6) + "\\" + lbname.Text.Trim();
            if (File.Exists(downFile))
            {
                File.Delete(downFile);
            }
            // Rebuilds the list from the grid rows, leaving out every row whose trimmed name
            // matches. Example: rows A, B, C with B deleted gives "A|C|", which is trimmed to
            // "A|C".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton filename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (filename.Text.Trim() != lbname.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + filename.Text.Trim() + "|";
                }

            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');  //去除最后一个 |
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());//保存列表

            show_syatt();


        }
        /// <summary>
        /// The grid's select command starts a download of that row's file. Names shorter than six
        /// characters are ignored, because the folder cannot be derived from them.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbname = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lbname.Text.Length >= 6)
            {
                string strfilepath = lspub.filemappath() + "sy\\attachment\\" + lbname.Text.Substring(0, 6) + "\\";
                downsyatt(strfilepath, lbname.Text);
            }

        }
        /// <summary>
        /// Streams one file as an attachment. The content type is chosen from the lowercased
        /// extension; unknown extensions get application/octet-stream, and a name without a dot
        /// leaves the type empty.
        /// </summary>
        void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string strExceptName;
                int i = strFilename.LastIndexOf(".");
                string strContentType = "";
                if (i >= 0)
                {
                    strExceptName = strFilename.Substring(i).ToLower();
                    switch (strExceptName)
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
                // The whole file is read into memory and written in one BinaryWrite. A missing
                // file or any read error ends in the catch and its "下载失败。" alert.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded in the Content-Disposition header, and the
                    // response uses the GB2312 charset.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;
                    byte[] fileBuffer = new byte[fs.Length];
                    fs.Read(fileBuffer, 0, (int)fs.Length);
                    Response.BinaryWrite(fileBuffer);
                    Response.Flush();
                    // Response.End stops the page, so no page markup is added after the file
                    // bytes.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }

            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
                return;
            }

        }

        /// <summary>
        /// Splits the plan's two '|'-separated attachment columns into one-column "filename" tables
        /// and binds them to GridView1 and GridView_bbs.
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
                    DataTable dsfile = new DataTable();
                    dsfile.Columns.Add("filename");
                    string[] statusfile = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int j = 0; j < statusfile.Length; j++)
                    {
                        // Empty segments, such as the one a trailing '|' produces, are skipped.
                        if (statusfile[j].Trim() != "")
                        {
                            DataRow dr = dsfile.NewRow();
                            dr[0] = statusfile[j];
                            dsfile.Rows.Add(dr);
                        }
                    }
                    GridView1.DataSource = dsfile;
                    GridView1.DataBind();
                }
                else
                {
                    // Binding null clears rows left from an earlier binding when the list is now
                    // empty.
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {
                    DataTable dsfile = new DataTable();
                    dsfile.Columns.Add("filename");
                    string[] statusfile = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int j = 0; j < statusfile.Length; j++)
                    {
                        if (statusfile[j].Trim() != "")
                        {
                            DataRow dr = dsfile.NewRow();
                            dr[0] = statusfile[j];
                            dsfile.Rows.Add(dr);
                        }
                    }
                    GridView_bbs.DataSource = dsfile;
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
        /// Saves the chosen file and appends its stored name to the plan's attachment list.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The prefix is a timestamp to the second followed by "_". Its first six characters
            // match the yyyyMM folder name below, which is how delete and download find the file
            // again.
            string strPrefix = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strPrefix);
            // The existing names come from the grid rows, not from the database, so the list saved
            // is what the page showed plus the new name.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton filename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected = strFileIsSelected + filename.Text + "|";

            }

            strFileIsSelected = strFileIsSelected + strPrefix + FileUpload1.FileName;
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            show_syatt();
        }
        /// <summary>
        /// Removes a name from the plan's second attachment list and saves that list. Unlike
        /// GridView1_RowDeleting, it does not touch the file on disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbname = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");


            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton filename = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (filename.Text.Trim() != lbname.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + filename.Text.Trim() + "|";
                }

            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');  //去除最后一个 |
            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim());//保存列表

            show_syatt();


        }
        /// <summary>
        /// Downloads from the second list using the same folder rule as GridView1: sy\attachment\
        /// plus the name's first six characters.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbname = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lbname.Text.Length >= 6)
            {
                string strfilepath = lspub.filemappath() + "sy\\attachment\\" + lbname.Text.Substring(0, 6) + "\\";
                downsyatt(strfilepath, lbname.Text);
            }

        }

    }
}
