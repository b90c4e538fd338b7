/*
 * Drives a teaching-plan detail page: on the first request only, it loads the plan named by the id
 * query value, fills the labels and content editor, lists bookable dates for the first lab and
 * shows any existing lab booking. A plan whose state is "完成" is passed with Server.Transfer to a
 * read-only view page, chosen by the category of its lab booking. The dsinfo and trinfo fields are
 * reused by every query and update, and each call overwrites the previous result. Button handlers
 * save the contents, book a lab period, and maintain two pipe-separated attachment lists stored on
 * the plan, whose files sit in month-named folders.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.Model;
using GARTATRO.BLL;


using RL.BLL;

using KQ.BLL;

using CG.BLL;

using KH.BLL;

using GZ.BLL;

using DC.BLL;

using SB.BLL;

using SY.BLL;

using YS.BLL;

namespace Web.sy.show
{
    public partial class plandetails_pt : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holder for every query; each BLL call replaces it, and callers check
        /// strException before reading ds.Tables[0].
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Shared result of updates; rowsnum &gt; 0 is read as success and a non-null strException
        /// as failure.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Used below for the attachment root path (filemappath) and for saving uploaded files
        /// (uploadfile).
        /// </summary>
        lspublic lspub = new lspublic();
        mg mg = new mg();

        SY_Plan sy_planBLL = new SY_Plan();
        SY_Lab sy_labBLL = new SY_Lab();
        SY_Labplan sy_labplanBLL = new SY_Labplan();
        SY_Coursegrade coursegradeBLL = new SY_Coursegrade();
        LS_Staff staffBLL = new LS_Staff();

        System.Data.DataSet ds = new System.Data.DataSet();

        /// <summary>
        /// Empty at the start of each request, since the page object is recreated per request;
        /// handlers append file names to it to build the pipe-separated list written back to the
        /// plan.
        /// </summary>
        string strFileIsSelected = "";

        /// <summary>
        /// Setup runs only on the first request; postbacks keep control state through view state.
        /// Without a session entry the user is sent to the site root, and Response.Redirect ends
        /// the response, so the cast below is not reached. show() must run first: it fills lbId
        /// and, through viewclass(), ddlLab, which showdate() and showlabplan() then read.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];
                this.show();
                showdate();
                showlabplan();
            }
        }

        /// <summary>
        /// Offers the next two dates, starting tomorrow, whose lower-case English weekday name
        /// appears in the selected lab's '、'-separated days field. Example: days "monday、thursday"
        /// gives the next Monday and Thursday in date order. With only "friday", the first Friday
        /// is found within seven days, and because the list is then non-empty the loop runs on to
        /// the following Friday. If nothing matches within seven days, the list stays empty and the
        /// loop ends at k = 8.
        /// </summary>
        private void showdate()
        {
            dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0) return;
            string[] d = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');
            bool flag = false;
            int k = 1;
            do
            {
                // DayOfWeek.ToString().ToLower() yields names like "monday", so the stored days
                // must use that spelling to match.
                if (d.Contains(DateTime.Now.AddDays(k).DayOfWeek.ToString().ToLower()))
                {
                    ddlDate.Items.Add(DateTime.Now.AddDays(k).Date.ToString("yyyy-MM-dd"));
                }
                if (ddlDate.Items.Count == 2)
                {
                    flag = true;
                }
                k++;
            } while (!flag && (k <= 7 || ddlDate.Items.Count > 0));
        }

        /// <summary>
        /// Loads the plan from the id query value; a missing or empty id leaves the page unfilled.
        /// A plan in state "完成" is transferred to a read-only view. Otherwise the preview link
        /// hlYulan points at that same view, and the labels, editor, attachment grids and lab list
        /// are filled.
        /// </summary>
        private void show()
        {

            if ((Server.UrlDecode(Request.QueryString["id"]) != "") && (Request.QueryString["id"] != null))
            {
                lbId.Text = Request.QueryString["id"];

                dsinfo = sy_planBLL.selectSemester(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Copied out because the next query overwrites dsinfo, and the plan row is
                    // still needed for the fields below.
                    System.Data.DataTable dt = dsinfo.ds.Tables[0];

                    dsinfo = sy_labplanBLL.selectlabplan_c(lbId.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The category of the plan's first lab booking picks the view page: "实验"
                        // uses the sy1 page and "专业" the zy1 page. Any other value leaves the
                        // preview link unset. With no booking at all, the pt1 page is used
                        // instead.
                        switch (dsinfo.ds.Tables[0].Rows[0]["categories"].ToString().Trim())
                        {
                            case "实验":
                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                    // Server.Transfer ends processing of this request, so when the
                                    // plan is finished the break after it is not reached.
                                    Server.Transfer("plandetailsview_sy1.aspx?id=" + lbId.Text);
                                    break;
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "plandetailsview_sy1.aspx?id=" + lbId.Text;
                                    break;
                                }
                            case "专业":

                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text);
                                    break;
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "plandetailsview_zy1.aspx?id=" + lbId.Text;
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    else
                    {
                        if (dt.Rows[0]["state"].ToString() == "完成")
                        {
                            Server.Transfer("plandetailsview_pt1.aspx?id=" + lbId.Text);
                        }
                        else
                        {
                            hlYulan.NavigateUrl = "plandetailsview_pt1.aspx?id=" + lbId.Text;
                        }
                    }

                    lbTitle.Text = dt.Rows[0]["planname"].ToString();
                    tbZhunbei.Text = dt.Rows[0]["syzhunbei"].ToString();
                    lbCourse.Text = dt.Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dt.Rows[0]["coursecode"].ToString().Trim();
                    // Contents are HTML-encoded when saved by btTiaojiao_Click and
                    // btAddNotice_Click, so decoding here restores the editor text.
                    content1.Value = Server.HtmlDecode(dt.Rows[0]["sycontents"].ToString());
                    lbSemestername.Text = dt.Rows[0]["semestername"].ToString().Trim();

                    // Must follow the lbId assignment, since show_syatt queries by it; viewclass
                    // then fills ddlLab, which showdate reads next in Page_Load.
                    show_syatt();

                    viewclass();

                }

            }

        }

        /// <summary>
        /// Re-reads the plan state before saving, so a plan finished since the page loaded is not
        /// overwritten; in that case the request goes to the zy1 view instead. Only the editor
        /// contents are saved here, HTML-encoded, and rowsnum &gt; 0 chooses between the success
        /// and failure alerts.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            dsinfo = sy_planBLL.selectSemester(lbId.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    string sycontents_staff = HttpUtility.HtmlEncode(content1.InnerText);
                    trinfo = sy_planBLL.updatestate_zy(lbId.Text, sycontents_staff);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
                        return;
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
                        return;
                    }
                }
                else
                {
                    Server.Transfer("plandetailsview_zy1.aspx?id=" + lbId.Text);
                }

            }
        }

        /// <summary>
        /// Refills ddlLab from the course-grade record that matches the semester and course-code
        /// labels; its labname field holds lab names separated by '、', and only the first matching
        /// row is used.
        /// </summary>
        private void showlab()
        {
            ddlLab.Items.Clear();
            dsinfo = coursegradeBLL.selectCoursegrade(lbSemestername.Text, lbCoursecode.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] labs = dsinfo.ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
                for (int i = 0; i < labs.Length; i++)
                {
                    ddlLab.Items.Add(labs[i]);
                }
            }
        }

        /// <summary>
        /// Books a lab period in two steps. The plan first moves to the "器材确认" state with the
        /// current contents and preparation text. Only if that update touches a row is the booking
        /// inserted for the chosen lab, date and period. show() and showlabplan() then rerun so the
        /// labels and booking summary reflect the new state; the state is no longer "完成", so show()
        /// does not transfer away.
        /// </summary>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            

            string sycontents=  HttpUtility.HtmlEncode(content1.InnerText);
            string syzhunbei =tbZhunbei.Text.Trim();
            trinfo = sy_planBLL.updatestate(lbId.Text, sycontents, syzhunbei, "器材确认");

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                // ddlDate holds the yyyy-MM-dd strings written by showdate().
                DateTime date_actual = Convert.ToDateTime(ddlDate.Text, mg.cu());
                trinfo = sy_labplanBLL.inslabplan(ddlLab.Text, date_actual, rblClaaid.SelectedValue, lbId.Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                show();
                showlabplan();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交实验准备失败。')</script>");
                return;
            }
        }

        /// <summary>
        /// When the plan already has a lab booking, the selection controls are hidden and lbClassid
        /// becomes a summary: lab name, booking date, period, then the lab manager's name and, if
        /// non-empty, the manager's phone from the staff record. Each lookup returns early on an
        /// exception, leaving the summary as far as it got. Without a booking the label reads
        /// "普通教室" and btViewClass is shown so the user can open the selection panel.
        /// </summary>
        private void showlabplan()
        {
            dsinfo = sy_labplanBLL.selectlabplan(lbId.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                btViewClass.Visible = false;
                divclassid.Visible = false;
                // labdate is parsed and reformatted so that only its yyyy-MM-dd part appears,
                // whatever time part it carries.
                lbClassid.Text = "本课安排在" + dsinfo.ds.Tables[0].Rows[0]["labname"].ToString() + "， " + Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd") + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                // The argument is read from the current dsinfo before the call replaces it, so the
                // lab name comes from the booking row.
                dsinfo = sy_labBLL.selectlab_lab(dsinfo.ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text += "，  该功能室管理员：" + dsinfo.ds.Tables[0].Rows[0]["labmanagername"].ToString();

                    dsinfo = staffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
                lbClassid.Text = "普通教室";
                btViewClass.Visible = true;
            }
        }

        /// <summary>
        /// Lists the periods still free for the chosen lab and date. The lab's labclassnum field
        /// lists every period, separated by '、', and periods already booked for that lab on that
        /// date are left out. Example: labclassnum "1、2、3、4" with bookings for periods 2 and 4
        /// offers 第1节 and 第3节. Blank entries, such as those from a trailing separator, are skipped.
        /// </summary>
        private void showclass()
        {
            rblClaaid.Items.Clear();
            // Both lists need an entry, because the queries below read ddlLab.Text and parse
            // ddlDate.Text; otherwise the period list stays empty and the no-period alert below
            // fires.
            if (ddlLab.Items.Count > 0 && ddlDate.Items.Count > 0)
            {
                dsinfo = sy_labBLL.selectlab_lab(ddlLab.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                string[] id = dsinfo.ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                string[] d = dsinfo.ds.Tables[0].Rows[0]["days"].ToString().Split('、');

                dsinfo = sy_labplanBLL.selectlab_lab(ddlLab.Text, Convert.ToDateTime(ddlDate.Text, mg.cu()).Date);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                string[] idactual = new string[dsinfo.ds.Tables[0].Rows.Count];
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    idactual[i] = dsinfo.ds.Tables[0].Rows[i]["classid"].ToString();
                }
                for (int i = 0; i < id.Count(); i++)
                {
                    if (id[i].Trim() != "" && !idactual.Contains(id[i]))
                    {
                        System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                        item.Text = "第" + id[i] + "节";
                        item.Value = id[i];
                        rblClaaid.Items.Add(item);
                    }
                }
            }
            // The first free period is preselected so the submit button always posts a value; if
            // none is free, the submit button is hidden.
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

        #region 异常处理
        /// <summary>
        /// Handles only request-validation failures, which ASP.NET raises when posted input looks
        /// like markup. It writes a short message with a back link and clears the error so the
        /// default error page is not shown. Other errors are left in place and propagate as usual.
        /// </summary>
        protected void Page_Error(Object sender, EventArgs e)
        {
            Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        } 
        #endregion

        /// <summary>
        /// Rebuilds the free periods for the currently chosen lab and date, then moves focus to the
        /// period list.
        /// </summary>
        protected void btCha_Click(object sender, EventArgs e)
        {
            showclass();
            this.Page.SetFocus(rblClaaid);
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
        /// Rebinds ddlLab to the labs of the selected category and resets the period list and
        /// submit button, since an earlier period choice belonged to the previous lab. The
        /// preparation label and textbox are shown only for the "实验" category.
        /// </summary>
        private void viewclass()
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

        #region 实验附件
        /// <summary>
        /// Deletes the row's file from disk, then rewrites the plan's attachment list from the
        /// remaining rows. The folder is the first six characters of the name, which is the yyyyMM
        /// part of the timestamp prefix added by btUpload_Click. Example: with rows a, b and c,
        /// deleting b builds "a|c|", trimmed to "a|c"; deleting the only row stores an empty
        /// string. Every row with the same name as the deleted one is dropped.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton llbFileName = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            string saveFilepath = lspub.filemappath() + "sy\\attachment\\" + llbFileName.Text.Substring(0, 6) + "\\" + llbFileName.Text.Trim();
            if (System.IO.File.Exists(saveFilepath))
            {
                System.IO.File.Delete(saveFilepath);
            }
            //删上表记录

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lblFilename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (lblFilename.Text.Trim() != llbFileName.Text.Trim())
                {
                    strFileIsSelected += lblFilename.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            // Re-reads the stored list so the grid shows what was saved.
            show_syatt();
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row downloads its file; names shorter than six characters cannot carry
            // the yyyyMM folder prefix and are ignored.
            LinkButton llbFileName = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (llbFileName.Text.Length >= 6)
            {
                //保存路径
                string strPath = lspub.filemappath() + "sy\\attachment\\" + llbFileName.Text.Substring(0, 6) + "\\";
                downsyatt(strPath, llbFileName.Text);
            }
        }

        /// <summary>
        /// Sends the whole file as an attachment. The content type comes from the lower-cased
        /// extension, with octet-stream for unknown extensions and an empty type when the name has
        /// no dot. The name in Content-Disposition is URL-encoded so non-ASCII characters survive
        /// in the header, and Response.End stops the page once the bytes are flushed.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                //文件扩展名
                string strExtension = "";
                int strIndex = strFilename.LastIndexOf(".");
                string strContentType = "";
                if (strIndex >= 0)
                {
                    strExtension = strFilename.Substring(strIndex).ToLower();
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

                // FileShare.Read lets other readers open the file while it is sent; a failure to
                // open or read it ends in the download-failed alert.
                using (System.IO.FileStream stream = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文
                    Response.ContentType = strContentType;
                    // The buffer is sized to the whole file, so the entire file is held in memory
                    // before it is written.
                    byte[] byteDt = new byte[stream.Length];

                    //读取文件  
                    stream.Read(byteDt, 0, Convert.ToInt32(stream.Length));
                    Response.BinaryWrite(byteDt);
                    Response.Flush();
                    Response.End();
                    stream.Close();
                    stream.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                return;
            }
        }

        /// <summary>
        /// Loads both pipe-separated attachment fields of the plan, syattachment into GridView1 and
        /// syattachment_bbs into GridView_bbs, one row per non-blank name. An empty field binds a
        /// null source, which clears that grid. The delete and upload handlers call this afterwards
        /// so the grids match what was stored.
        /// </summary>
        private void show_syatt()
        {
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
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt.Columns.Add("filename");

                    // Blank entries are skipped, so a doubled or trailing '|' adds no empty row.
                    string[] temp = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i].Trim() != "")
                        {
                            System.Data.DataRow dr = dt.NewRow();
                            dr[0] = temp[i];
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
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
                {
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt.Columns.Add("filename");

                    string[] temp = dsinfo.ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i].Trim() != "")
                        {
                            System.Data.DataRow dr = dt.NewRow();
                            dr[0] = temp[i];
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

        /// <summary>
        /// Saves the upload under sy/attachment/yyyyMM with a yyyyMMddHHmmss_ prefix, then stores
        /// the names of the current grid rows plus the new name. Example: existing rows a and b
        /// give "a|b|" followed by the prefixed new name; with an empty grid the list is the new
        /// name alone. The prefix's first six characters name the folder that the download and
        /// delete handlers rebuild.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            string fileguid = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + System.DateTime.Now.ToString("yyyyMM"), fileguid);
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lblFilename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lblFilename.Text + "|";
            }
            strFileIsSelected += fileguid + FileUpload1.FileName;
            trinfo = sy_planBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            show_syatt();
        }
        #endregion

        #region 实验态度
        /// <summary>
        /// Rewrites the syattachment_bbs list from every row except the deleted one, in the same
        /// way as GridView1_RowDeleting; unlike that handler, it removes no file from disk.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton llbFileName = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            //删上表记录

            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                LinkButton lblFilename = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (lblFilename.Text.Trim() != llbFileName.Text.Trim())
                {
                    strFileIsSelected += lblFilename.Text.Trim() + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.updatestate_syatt_bbs(lbId.Text, strFileIsSelected.Trim());
            show_syatt();
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Downloads from the same month-folder scheme as the attachment grid, so these names
            // are expected to carry the same yyyyMM prefix.
            LinkButton llbFileName = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (llbFileName.Text.Length >= 6)
            {
                //保存路径
                string strPath = lspub.filemappath() + "sy\\attachment\\" + llbFileName.Text.Substring(0, 6) + "\\";

                downsyatt(strPath, llbFileName.Text);
            }
        } 
        #endregion
    }
}
