/*
 * Code-behind for a page that shows one teaching plan, chosen by the id query string. The teacher
 * can edit and save the plan's content, keep two '|'-separated attachment lists, and book a lab, a
 * date and a class period. On first load it requires a session "mg" object. Show then loads the
 * plan and either transfers a finished plan to a read-only view page or fills the labels, the
 * attachment grids and the lab list. ShowDate offers upcoming open dates for the selected lab, and
 * ShowLabPlan shows any existing booking. Each data call returns a DataSetInfo or TransitInfo, and
 * when its StrException is not null that message is shown in a browser alert.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using GARTATRO.BLL;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.show
{
    public partial class StPlanDetailsPt : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holder that nearly every query overwrites, so each method reads its tables
        /// right after its own call and before calling anything else.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Shared result of update and insert calls; callers check StrException first and then
        /// SuccessRows.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Page_Load replaces this with the session object only on the first request, so on
        /// postbacks mg.Cu() is called on the instance created here.
        /// </summary>
        private Mg mg = new Mg();
        private readonly SYPlan sy_planBLL = new SYPlan();
        private readonly SYLab sy_labBLL = new SYLab();
        private readonly SYLabPlan sy_labplanBLL = new SYLabPlan();
        private readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// Accumulates '|'-joined attachment names inside one handler; a new page instance per
        /// request means it starts empty each time.
        /// </summary>
        private string strFileIsSelected = "";
        /// <summary>
        /// Editor content for the plan, set from the URL-decoded sycontents column, or from
        /// HiddenField1 after a failed submit so typed text is not lost.
        /// </summary>
        public string InitialContent
        {
            get;
            set;
        }
         /// <summary>
         /// All loading happens on the first GET only; postbacks rely on view state and on the
         /// handlers below.
         /// </summary>
         protected void Page_Load(object sender, EventArgs e)
         {
             if (!Page.IsPostBack)
             {
                 if (Session["mg"] == null)
                 {
                     Response.Redirect("/Default.aspx");
                 }
                 mg = (Mg) Session["mg"];
                 // Order matters: Show binds ddlLab through ViewClass, and ShowDate reads
                 // ddlLab.Text, so ShowDate must come after Show.
                 Show();
                 ShowDate();
                 ShowLabPlan();
             }
        }

        /// <summary>
        /// Fills ddlDate with up to two upcoming dates, starting tomorrow, on which the selected
        /// lab is open. Example: days "monday、wednesday" on a Tuesday adds Wednesday at o=1 and
        /// Monday at o=6, then stops because the list holds two dates.
        /// </summary>
        private void ShowDate()
        {
            dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0) return;
            // The days column is split on '、', and each part is compared with the lowercase
            // English DayOfWeek name, such as "friday".
            var strings = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');
            var b = false;
            var o = 1;
            // The loop stops once two dates are found. If nothing matched within seven days it
            // stops with the list empty. If one weekday matched, it keeps going past seven days
            // until that weekday comes round again.
            do
            {
                if (strings.Contains(DateTime.Now.AddDays(o).DayOfWeek.ToString().ToLower()))
                {
                    ddlDate.Items.Add(DateTime.Now.AddDays(o).Date.ToString("yyyy-MM-dd"));
                }

                if (ddlDate.Items.Count == 2)
                {
                    b = true;
                }

                o++;
            } while (!b && (o <= 7 || ddlDate.Items.Count > 0));
        }

        /// <summary>
        /// Loads the plan named by the id query string and either hands a finished plan to a view
        /// page or fills the edit form, the attachments and the lab list.
        /// </summary>
        private void Show()
        {
            // Both the decoded and the raw id must be non-blank before any query runs; otherwise
            // the page stays empty.
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) &&
                !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
            {
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planBLL.SelectSemester(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The plan table is kept in dt because dsinfo is overwritten by the lab-plan
                    // query on the next line.
                    var dt = dsinfo.Ds.Tables[0];
                    dsinfo = sy_labplanBLL.SelectC(lbId.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }

                    // The view page is chosen by the booking's categories: "实验" goes to the Sy
                    // page, "专业" to the Zy page, and no booking goes to the Pt page. A "完成" plan
                    // is transferred there; any other state only gets the preview link. Any other
                    // category sets neither.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        switch (dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString().Trim())
                        {
                            case "实验":
                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("StPlanDetailsViewSy.aspx?id=" + lbId.Text);
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "StPlanDetailsViewSy.aspx?id=" + lbId.Text;
                                }

                                break;
                            case "专业":
                                if (dt.Rows[0]["state"].ToString() == "完成")
                                {
                                    Server.Transfer("StPlanDetailsViewZy.aspx?id=" + lbId.Text);
                                }
                                else
                                {
                                    hlYulan.NavigateUrl = "StPlanDetailsViewZy.aspx?id=" + lbId.Text;
                                }

                                break;
                        }
                    else if (dt.Rows[0]["state"].ToString() == "完成")
                    {
                        Server.Transfer("StPlanDetailsViewPt.aspx?id=" + lbId.Text);
                    }
                    else
                    {
                        hlYulan.NavigateUrl = "StPlanDetailsViewPt.aspx?id=" + lbId.Text;
                    }

                    lbTitle.Text = dt.Rows[0]["planname"].ToString();
                    tbZhunbei.Text = dt.Rows[0]["syzhunbei"].ToString();
                    lbCourse.Text = dt.Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dt.Rows[0]["coursecode"].ToString().Trim();
                    // sycontents is stored URL-encoded and is decoded here before it goes to the
                    // editor.
                    InitialContent = HttpUtility.UrlDecode(dt.Rows[0]["sycontents"].ToString());
                    lbSemestername.Text = dt.Rows[0]["semestername"].ToString().Trim();
                    ShowSyAtt();
                    ViewClass();
                }
            }
        }

        /// <summary>
        /// Re-reads the plan state, then saves HiddenField1's content through UpdateStateZy unless
        /// the plan is already "完成", in which case the request goes to the read-only view.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            dsinfo = sy_planBLL.SelectSemester(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() != "完成")
                {
                    trinfo = sy_planBLL.UpdateStateZy(lbId.Text, HiddenField1.Value);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");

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
                    Server.Transfer("StPlanDetailsViewPt.aspx?id=" + lbId.Text);
                }
            }
        }

        /// <summary>
        /// Submits the plan: first sets its state to "器材确认" with the preparation text and content,
        /// then books the chosen lab, date and period. The booking is inserted only when the state
        /// update changed at least one row.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            var strzhunbei = tbZhunbei.Text.Trim();
            trinfo = sy_planBLL.UpdateState(lbId.Text, HiddenField1.Value, strzhunbei, "器材确认");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                // Restores the editor content from the hidden field, since the postback would
                // otherwise leave InitialContent unset.
                InitialContent = HiddenField1.Value;
                return;
            }

            if (trinfo.SuccessRows > 0)
            {
                // The date text is parsed with the culture from mg.Cu(), matching the yyyy-MM-dd
                // strings ShowDate put into ddlDate.
                var dt = Convert.ToDateTime(ddlDate.Text, mg.Cu());
                trinfo = sy_labplanBLL.Ins(ddlLab.Text, dt, rblClaaid.SelectedValue, lbId.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    InitialContent = HiddenField1.Value;
                    return;
                }

                // Reloads the plan and the booking so the page shows the new state and hides the
                // booking controls.
                Show();
                ShowLabPlan();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('提交实验准备失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
        }

        /// <summary>
        /// Shows the plan's current booking, adding the lab manager's name and, when present, the
        /// phone number. Without a booking it shows the ordinary-classroom text and offers the
        /// button that reveals the booking panel.
        /// </summary>
        private void ShowLabPlan()
        {
            dsinfo = sy_labplanBLL.Select(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btViewClass.Visible = false;
                divclassid.Visible = false;
                // The booking label is built from labname, labdate reformatted to yyyy-MM-dd, and
                // classid.
                lbClassid.Text = "本课安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"] + "， " 
                                 + Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(),mg.Cu()).ToString("yyyy-MM-dd")
                                 + "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"] + "节";

                // Uses the booking's labname to look up the lab record, which holds the manager's
                // name and staff id.
                dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text += "，  该功能室管理员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"].ToString();
                 
                    dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
                    if(dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // The phone is appended only when a staff row exists and its 电话 column is not
                    // blank.
                    if (dsinfo.Ds.Tables[0].Rows.Count>0 && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                    {
                        lbClassid.Text += "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                    }
                }
            }
            else
            {
                // With no booking row, the plan counts as using an ordinary classroom, and
                // btViewClass lets the user open the booking panel.
                lbClassid.Text = "普通教室";
                btViewClass.Visible = true;
            }
        }

        /// <summary>
        /// Lists the periods still free for the selected lab and date. Example: labclassnum
        /// "1、2、3、4" with period 2 already booked gives the choices "第1节", "第3节" and "第4节".
        /// </summary>
        private void ShowClass()
        {
            rblClaaid.Items.Clear();
            if (ddlLab.Items.Count > 0 && ddlDate.Items.Count > 0)
            {
                dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // labclassnum holds all of the lab's periods, separated by '、'; blank parts are
                // skipped below.
                var strs = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
                dsinfo = sy_labplanBLL.Select(ddlLab.Text, Convert.ToDateTime(ddlDate.Text, mg.Cu()).Date);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Collects the classid of every existing booking for this lab and date so those
                // periods are left out.
                var listclassid = new string[dsinfo.Ds.Tables[0].Rows.Count];
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    listclassid[i] = dsinfo.Ds.Tables[0].Rows[i]["classid"].ToString();
                }

                foreach (var t in strs)
                {
                    if (!string.IsNullOrWhiteSpace(t) && !listclassid.Contains(t))
                    {
                        var items = new System.Web.UI.WebControls.ListItem {Text = "第" + t + "节", Value = t};
                        rblClaaid.Items.Add(items);
                    }
                }
            }

            // When any period is free, the first one is preselected and the submit button shown;
            // otherwise the button is hidden and an alert says no period is available.
            if (rblClaaid.Items.Count > 0)
            {
                rblClaaid.Items[0].Selected = true;
                btTiaojiao.Visible = true;
                return;
            }
            btTiaojiao.Visible = false;
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
        }

        /// <summary>
        /// Catches request-validation failures, such as markup in posted fields, writes a short
        /// message with a back link, and clears the error so the request does not go on to the
        /// default error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            if (ex is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Recomputes the free periods for the chosen lab and date and moves focus to the period
        /// list.
        /// </summary>
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowClass();
            Page.SetFocus(rblClaaid);
        }

        /// <summary>
        /// Only reveals the booking panel; its contents come from ViewClass.
        /// </summary>
        protected void BtViewClassClick(object sender, EventArgs e)
        {
            divclassid.Visible = true;
        }

        protected void RblCategoriesSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewClass();
        }

        /// <summary>
        /// Resets the booking controls for the selected category: it clears the periods, hides
        /// submit and rebinds ddlLab with that category's labs. ddlDate is filled only by ShowDate
        /// on first load, so it is not recomputed here.
        /// </summary>
        private void ViewClass()
        {
            rblClaaid.Items.Clear();
            btTiaojiao.Visible = false;
            ddlLab.Items.Clear();
            // A failed lab query leaves ddlLab empty without an alert, unlike the other queries.
            dsinfo = sy_labBLL.SelectLab(rblCategories.SelectedValue);
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ddlLab.DataSource = dsinfo.Ds.Tables[0];
                    ddlLab.DataTextField = "labname";
                    ddlLab.DataBind();
                }
            }

            // The preparation label and textbox are shown only for the "实验" category.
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
        /// Deletes one attachment: it removes the stored file, rebuilds the '|'-joined list from
        /// the rows that remain, saves it and rebinds the grids.
        /// </summary>
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lt =
                (System.Web.UI.WebControls.LinkButton) GridView1.Rows[e.RowIndex].FindControl("filename");
            // The file's folder is the first six characters of its name, the yyyyMM part of the
            // timestamp prefix added by BtUploadClick.
            var strPath = LsC.FileMappath() + "sy\\attachment\\" + lt.Text.Substring(0, 6) + "\\" + lt.Text.Trim();
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }

            // Names are compared after trimming, so every row carrying the deleted name is dropped
            // from the saved list.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                System.Web.UI.WebControls.LinkButton lte =
                    (System.Web.UI.WebControls.LinkButton) GridView1.Rows[i].FindControl("filename");
                if (lte.Text.Trim() != lt.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + lte.Text.Trim() + "|";
                }
            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        /// <summary>
        /// Downloads the clicked attachment from its month folder; names shorter than six
        /// characters cannot hold the folder prefix and are ignored.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lt =
                (System.Web.UI.WebControls.LinkButton) GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lt.Text.Length >= 6)
            {
                string strReturnPath = LsC.FileMappath() + "sy\\attachment\\" + lt.Text.Substring(0, 6) + "\\";
                DownSyAtt(strReturnPath, lt.Text);
            }
        }

        /// <summary>
        /// Streams a stored file to the browser as an attachment, with a content type chosen from
        /// its extension, and reports any failure as an alert.
        /// </summary>
        private void DownSyAtt(string strPath, string strFilename)
        {
            try
            {
                string filepath = "";
                var extenName = "";
                int extenLoc = strFilename.LastIndexOf("."); //取得最后一个.的位置
                // A name with no dot leaves filepath empty, so the response is sent with an empty
                // content type.
                if (extenLoc >= 0)
                {
                    extenName = strFilename.Substring(extenLoc).ToLower(); //取得后缀名
                    switch (extenName)
                    {
                        case ".doc":
                            filepath = "application/msword";
                            break;
                        case ".docx":
                            filepath = "application/msword";
                            break;
                        case ".xls":
                            filepath = "application/ms-excel";
                            break;
                        case ".xlsx":
                            filepath = "application/ms-excel";
                            break;
                        case ".ppt":
                            filepath = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            filepath = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            filepath = "application/pdf";
                            break;
                        case ".jpg":
                            filepath = "image/jpeg";
                            break;
                        case ".gif":
                            filepath = "image/gif";
                            break;
                        case ".png":
                            filepath = "image/png";
                            break;
                        default:
                            filepath = "application/octet-stream";
                            break;
                    }
                }

                // Opening with FileShare.Read lets other readers use the file during the download;
                // a missing file throws and ends up in the catch below.
                using (FileStream fileStream = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition",
                        "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = filepath;

                    // The whole file is read into a single buffer sized from the stream length and
                    // written in one call.
                    var buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, (int) fileStream.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            catch
            {
                // Any exception during the download becomes a generic alert, and the page carries
                // on rendering.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Rebinds both attachment grids from the plan's syattachment and syattachment_bbs columns.
        /// Each column is a '|'-separated list turned into a one-column "filename" table; if the
        /// query returns no row, the grids are left as they are.
        /// </summary>
        private void ShowSyAtt()
        {
            dsinfo = sy_planBLL.SelectSyatt(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString()))
                {
                    var dtAdd = new DataTable();
                    dtAdd.Columns.Add("filename");
                    // Blank parts are skipped, so "a.doc||b.pdf" gives two rows.
                    var strs = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < strs.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(strs[i]))
                        {
                            var dr = dtAdd.NewRow();
                            dr[0] = strs[i];
                            dtAdd.Rows.Add(dr);
                        }
                    }

                    GridView1.DataSource = dtAdd;
                    GridView1.DataBind();
                }
                else
                {
                    // Binding null clears the grid when the list is empty, so a removed last
                    // attachment disappears.
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }

                //公告管理
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString()))
                {
                    var dtAdd = new DataTable();
                    dtAdd.Columns.Add("filename");
                    var strs = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
                    for (var i = 0; i < strs.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(strs[i]))
                        {
                            var dr = dtAdd.NewRow();
                            dr[0] = strs[i];
                            dtAdd.Rows.Add(dr);
                        }
                    }

                    GridView_bbs.DataSource = dtAdd;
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
        /// Uploads the chosen file into a yyyyMM folder under sy/attachment, appends its stamped
        /// name to the current grid list and saves the list.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            if (!FileUpload1.HasFile)
            {
                return;
            }
            // The yyyyMMddHHmmss_ prefix makes names unique per second; its first six characters
            // are the folder name that the download and delete handlers rebuild.
            var strFlag = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
            LsC.UploadFile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strFlag + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));
            // The saved list is rebuilt from the rows currently displayed in GridView1, not
            // re-read from the database.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                System.Web.UI.WebControls.LinkButton lt =
                    (System.Web.UI.WebControls.LinkButton) GridView1.Rows[i].FindControl("filename");
                strFileIsSelected = strFileIsSelected + lt.Text + "|";
            }

            // The new name has no trailing '|', so the joined list needs no trimming before it is
            // saved.
            strFileIsSelected = strFileIsSelected + strFlag + FileUpload1.FileName;
            trinfo = sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ShowSyAtt();
        }

        /// <summary>
        /// Removes one entry from the syattachment_bbs list; unlike GridView1RowDeleting it leaves
        /// the stored file in place.
        /// </summary>
        protected void GridView_bbs_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lt =
                (System.Web.UI.WebControls.LinkButton) GridView_bbs.Rows[e.RowIndex].FindControl("filename");

            for (var i = 0; i < GridView_bbs.Rows.Count; i++)
            {
                var ltb =
                    (System.Web.UI.WebControls.LinkButton) GridView_bbs.Rows[i].FindControl("filename");
                if (ltb.Text.Trim() != lt.Text.Trim())
                {
                    strFileIsSelected = strFileIsSelected + ltb.Text.Trim() + "|";
                }
            }

            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
            ShowSyAtt();
        }

        /// <summary>
        /// Downloads an entry of the second list from the same month-folder layout used by
        /// GridView1.
        /// </summary>
        protected void GridView_bbs_SelectedIndexChanging(object sender,
            System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lt =
                (System.Web.UI.WebControls.LinkButton) GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
            if (lt.Text.Length >= 6)
            {
                string strReturnPath = LsC.FileMappath() + "sy\\attachment\\" + lt.Text.Substring(0, 6) + "\\";
                DownSyAtt(strReturnPath, lt.Text);
            }
        }
    }
}
