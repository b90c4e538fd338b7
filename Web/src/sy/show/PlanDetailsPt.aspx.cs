/*
 * Shows one plan, picked by the "id" query value, for editing and for booking a lab session. On
 * first load it fills the plan fields, the lab list and the offered dates, and shows any lab
 * arrangement already made. If the plan's state is "完成" it hands the request to a read-only view
 * page instead. Later postbacks use lbId, which keeps the id, to look up available class periods,
 * submit the preparation and booking, and upload, download or remove files in two attachment
 * lists. Each lookup overwrites the shared dsinfo and each update overwrites trinfo, so row values
 * are read before the next call.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sy.show
{
    public partial class PlanDetailsPt : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls keep their values across postbacks, so all first-time filling happens only
            // on the initial request.
            if (Page.IsPostBack) return;
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when the session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Show must run before ShowDate: it fills ddlLab through ViewClass, and ShowDate reads
            // ddlLab.Text.
            Show();
            ShowDate();
            ShowLabPlan();
        }

        private void ShowDate() //得到实验提交可选择日期
        {
            // Uses whichever lab ddlLab shows first. The lab's "days" field lists lowercase
            // English weekday names separated by '、'.
            dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0) return;
            var arrDay = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');
            bool intIsEnough = false;
            // Starts at tomorrow and offers at most two dates. It looks no more than 14 days
            // ahead. For example, with days "monday、wednesday" and today a Sunday: i=1 (Monday) is
            // added, i=2 (Tuesday) is not, and i=3 (Wednesday) is added. The count is then 2, so
            // the loop stops.
            int i = 1;
            do
            {
                // DayOfWeek.ToString() gives the English enum name, such as "Monday". Lowercasing
                // it is what lets it match the stored names.
                if (arrDay.Contains(DateTime.Now.AddDays(i).DayOfWeek.ToString().ToLower()))
                {
                    ddlDate.Items.Add(DateTime.Now.AddDays(i).Date.ToString("yyyy-MM-dd"));
                }
                if (ddlDate.Items.Count == 2 || i >= 14) intIsEnough = true;
                i += 1;
            } while (!intIsEnough);
        }

        /// <summary>
        /// Shared result holder. It is replaced by every select call in this class, so a method
        /// must read the fields it needs before its next lookup.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
        private readonly SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
        private readonly SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Holds the '|'-joined attachment list being rebuilt. A new page object is made for each
        /// request, so it starts empty on every postback.
        /// </summary>
        string strFileIsSelected = "";
        public string InitialContent { get; set; }

        private void Show()
        {
            // Both the raw and the URL-decoded id must be non-blank. Otherwise nothing is loaded
            // and the page stays empty.
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) &&
                !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    var tableSemester = dsinfo.Ds.Tables[0]; //计划列表
                    // A lab arrangement row for this plan decides which view page to use: its
                    // "categories" value selects the Sy or Zy page. With no arrangement, the Pt
                    // page is used.
                    dsinfo = sy_labplanBLL.SelectC(lbId.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // A category other than the two listed leaves hlYulan without a URL.
                        switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString().Trim())
                        {
                            case "实验":
                                // A plan whose state is "完成" is not shown here. The request moves
                                // to the matching view page. Otherwise only the preview link gets
                                // that address.
                                if (tableSemester.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("PlanDetailsViewSy1.aspx?id=" + lbId.Text);
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "PlanDetailsViewSy1.aspx?id=" + lbId.Text;
                                }
                                break;

                            case "专业":
                                if (tableSemester.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("PlanDetailsViewZy1.aspx?id=" + lbId.Text);
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "PlanDetailsViewZy1.aspx?id=" + lbId.Text;
                                }
                                break;
                        }
                    }
                    else
                    {
                        if (tableSemester.Rows[0]["state"].ToString() == "完成")
                        {
                            Server.Transfer("PlanDetailsViewPt1.aspx?id=" + lbId.Text);
                        }
                        else
                        {
                            hlYulan.NavigateUrl = "PlanDetailsViewPt1.aspx?id=" + lbId.Text;
                        }
                    }
                    lbTitle.Text = tableSemester.Rows[0]["planname"].ToString();
                    tbZhunbei.Text = tableSemester.Rows[0]["syzhunbei"].ToString();
                    lbCourse.Text = tableSemester.Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = tableSemester.Rows[0]["coursecode"].ToString().Trim();

                    // The stored content is URL-encoded, so it is decoded before it goes into
                    // InitialContent.
                    InitialContent = HttpUtility.UrlDecode(tableSemester.Rows[0]["sycontents"].ToString());

                    lbSemestername.Text = tableSemester.Rows[0]["semestername"].ToString().Trim();

                    ShowSyAtt();
                    // ViewClass fills ddlLab for the current category. ShowDate, which runs next
                    // in Page_Load, depends on that.
                    ViewClass();
                }
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            // Re-reads the state on each click, because the plan may have been completed since the
            // page loaded.
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    // Saves the HiddenField1 content without changing the booking. A completed
                    // plan is sent to the Zy view page instead.
                    trinfo = sy_planBLL.UpdateStateZy(lbId.Text, HiddenField1.Value);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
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
                    Server.Transfer("PlanDetailsViewZy1.aspx?id=" + lbId.Text);
                }
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            string strZhunbei = tbZhunbei.Text.Trim();
            // Saves the content, the preparation text and the new state "器材确认" first. The lab
            // booking is inserted only when at least one row was updated.
            trinfo = sy_planBLL.UpdateState(lbId.Text, HiddenField1.Value, strZhunbei, "器材确认");

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                // On each failure path the submitted HiddenField1 value is put back into
                // InitialContent, instead of the content loaded from the database.
                InitialContent = HiddenField1.Value;
                return;
            }

            if (trinfo.SuccessRows > 0)
            {
                // Parses the chosen date with the same mg.Cu() argument used elsewhere in this
                // class for dates.
                var dtSubmit = Convert.ToDateTime(ddlDate.Text, mg.Cu());

                // Books the chosen lab, date and class period for this plan. The period comes from
                // rblClaaid, which ShowClass filled.
                trinfo = sy_labplanBLL.Ins(ddlLab.Text, dtSubmit, rblClaaid.SelectedValue, lbId.Text);

                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    InitialContent = HiddenField1.Value;
                    return;
                }
                // Reloads the plan and the arrangement, so the page now shows the booking summary
                // and hides the booking controls.
                Show();
                ShowLabPlan();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交实验准备失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
        }

        private void ShowLabPlan() //展示实验安排详情
        {
            // An arrangement row means the plan is already booked. The booking panel and its
            // button are then hidden, and a summary of lab, date and period is shown.
            dsinfo = sy_labplanBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btViewClass.Visible = false;
                divclassid.Visible = false;
                lbClassid.Text = "本课安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"] + "， " + Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd")
                                 + "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"] + "节";

                // The lab name is read from the current dsinfo while the call's argument is
                // evaluated, before the assignment replaces it with the lab row.
                dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text += "，  该功能室管理员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"];
                    // The same pattern applies: labmanagerid comes from the lab row, and the staff
                    // lookup then replaces it. The phone is appended only when the "电话" column is
                    // not blank.
                    dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                            lbClassid.Text += "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"];
                    }
                }
            }
            else
            {
                // With no arrangement, the plan counts as using an ordinary classroom, and the
                // button that opens the booking panel is shown.
                lbClassid.Text = "普通教室";
                btViewClass.Visible = true;
            }
        }

        private void ShowClass() //可选课节
        {
            // Cleared first, so an empty lab or date list leaves no stale periods and leads to the
            // "no periods" branch below.
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && ddlDate.Items.Count > 0)
            {
                dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // This reads Rows[0] directly, so it relies on SelectLabB returning the lab row
                // for the selected name.
                var arrClass = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、'); //实验室可用课节
                var arrDay = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、'); //实验室可用日期
                // Gets the arrangements already made for this lab on the chosen date. Each row's
                // classid is a period that is taken.
                dsinfo = sy_labplanBLL.Select(ddlLab.Text, Convert.ToDateTime(ddlDate.Text, mg.Cu()).Date);  //实验室和日期实验安排
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                var numClass = dsinfo.Ds.Tables[0].Rows.Count; //已经安排节数
                string[] arrClassJy = new string[numClass]; //已经安排节
                for (int i = 0; i < numClass; i++)
                {
                    arrClassJy[i] = dsinfo.Ds.Tables[0].Rows[i]["classid"].ToString();
                }
                // Offers each non-blank lab period that is not already booked. For example,
                // labclassnum "1、2、3、4" with booked classids "2" and "4" offers 第1节 and 第3节. The
                // match is exact string equality, with no trimming.
                for (int i = 0; i < arrClass.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(arrClass[i]) && !arrClassJy.Contains(arrClass[i]))
                    {
                        var li = new ListItem { Text = "第" + arrClass[i] + "节", Value = arrClass[i] };
                        rblClaaid.Items.Add(li);
                    }
                }
            }
            if (rblClaaid.Items.Count > 0)
            {
                // The first free period is preselected, so the submit button always has a
                // SelectedValue to send.
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
            }
            else
            {
                btTiaojiao.Visible = false;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
            }
        }

        //无效字符处理
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            // Only request-validation failures are handled. The message and a back link are
            // written, and ClearError stops the normal error handling. Other errors pass on
            // unchanged.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">" + "返回" + "</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtChaClick(object sender, EventArgs e) //查找可用课节
        {
            ShowClass();
            Page.SetFocus(rblClaaid);
        }

        protected void BtViewClassClick(object sender, EventArgs e)
        {
            divclassid.Visible = true;
        }

        protected void RblCategoriesSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewClass();
        }

        private void ViewClass()
        {
            // Changing the category changes the lab list, so the periods found for the old lab are
            // cleared and the submit button is hidden until a new search.
            rblClaaid.Items.Clear();
            btTiaojiao.Visible = false;

            ddlLab.Items.Clear();
            dsinfo = sy_labBLL.SelectLab(rblCategories.SelectedValue);
            // On an error or an empty result, ddlLab stays empty and no alert is shown.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                ddlLab.DataSource = dsinfo.Ds.Tables[0];
                ddlLab.DataTextField = "labname";
                ddlLab.DataBind();
            }

            // The preparation label and box are shown only for the "实验" category.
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

        //删除附件
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var lb = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            // The folder is the first six characters of the stored name. BtUploadClick prefixes
            // each name with yyyyMMddHHmmss_ and saves it under sy/attachment/yyyyMM, so those six
            // characters are the upload's year and month.
            string strMappath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\" + lb.Text.Trim();
            if (File.Exists(strMappath))
            {
                File.Delete(strMappath);
            }
            // Rebuilds the list from the rows still in the grid, skipping each row whose trimmed
            // name equals the deleted one. Duplicate names all go together. For example, rows a, b
            // and c with b deleted give "a|c|", and TrimEnd then gives "a|c".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                var filename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                if (filename.Text.Trim() == lb.Text.Trim()) continue;
                strFileIsSelected += filename.Text.Trim() + "|";
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            //修改数据库
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            // Rebinds both grids from the stored lists, so the deleted row disappears from the
            // page.
            ShowSyAtt();
        }

        //下载附件
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            var lb = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            // Names shorter than six characters have no folder prefix to derive, so nothing is
            // downloaded for them.
            if (lb.Text.Length >= 6)
            {
                var strPath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
                DownSyAtt(strPath, lb.Text);
            }
        }

        //下载附件
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string strExt = "";
                // The content type comes from the lowercased extension. Unknown extensions get
                // application/octet-stream, and a name with no '.' leaves contentType empty.
                int pos = strFilename.LastIndexOf(".");
                string contentType = "";
                if (pos >= 0)
                {
                    strExt = strFilename.Substring(pos).ToLower();
                    switch (strExt)
                    {
                        case ".doc":
                            contentType = "application/msword";
                            break;
                        case ".docx":
                            contentType = "application/msword";
                            break;
                        case ".xls":
                            contentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            contentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contentType = "application/pdf";
                            break;
                        case ".jpg":
                            contentType = "image/jpeg";
                            break;
                        case ".gif":
                            contentType = "image/gif";
                            break;
                        case ".png":
                            contentType = "image/png";
                            break;
                        default:
                            contentType = "application/octet-stream";
                            break;
                    }
                }

                // Reads the whole file into memory and sends it as an attachment, with the name
                // URL-encoded in Content-Disposition.
                using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = contentType;
                    byte[] fileContents = new byte[fs.Length];
                    fs.Read(fileContents, 0, (int)fs.Length);
                    Response.BinaryWrite(fileContents);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any exception, such as a missing file, ends here and produces only an alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        private void ShowSyAtt()
        {
            // Binds two lists from one row: syattachment feeds GridView1 and syattachment_bbs
            // feeds GridView_bbs.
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
                    var dtable = new DataTable();
                    dtable.Columns.Add("filename");
                    // Entries are split on '|' and blank ones are skipped. For example,
                    // "a.doc||b.pdf" gives two rows. A blank field binds null, which empties the
                    // grid.
                    var arrfile = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < arrfile.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(arrfile[i]))
                        {
                            var dr = dtable.NewRow();
                            dr[0] = arrfile[i];
                            dtable.Rows.Add(dr);
                        }
                    }
                    GridView1.DataSource = dtable;
                    GridView1.DataBind();
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }

                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim()))
                {
                    var dtable = new DataTable();
                    dtable.Columns.Add("filename");
                    var arrfile = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (int i = 0; i < arrfile.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(arrfile[i]))
                        {
                            var dr = dtable.NewRow();
                            dr[0] = arrfile[i];
                            dtable.Rows.Add(dr);
                        }
                    }
                    GridView_bbs.DataSource = dtable;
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
            // The yyyyMMddHHmmss_ prefix keeps names apart. Its first six characters match the
            // yyyyMM folder, which is how the delete and download handlers find the file again.
            string strPrefix = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            LsC.UploadFile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strPrefix + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));
            // Joins the names already in the grid, each followed by '|', and then appends the new
            // name without a separator. Rows "a" and "b" plus the new name N give "a|b|N", and an
            // empty grid gives just "N".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                var filename = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += filename.Text + "|";
            }
            // The stored name uses FileUpload1.FileName, so it keeps the extension, while the name
            // passed to UploadFile above is built without it.
            strFileIsSelected += strPrefix + FileUpload1.FileName;
            //修改数据库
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
            var lb = (LinkButton)GridView_bbs.Rows[e.RowIndex].FindControl("filename");
            // Builds the remaining names the same way as GridView1RowDeleting. It only rewrites
            // syattachment_bbs and removes no file from disk.
            for (int i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                var filename = (LinkButton)GridView_bbs.Rows[i].FindControl("filename");
                if (filename.Text.Trim() == lb.Text.Trim()) continue;
                strFileIsSelected += filename.Text.Trim() + "|";
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            //修改数据库
            trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Downloads from the same sy\attachment\yyyyMM folder scheme as GridView1.
            var lb = (LinkButton)GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lb.Text.Length >= 6)
            {
                var strPath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
                DownSyAtt(strPath, lb.Text);
            }
        }
    }
}
