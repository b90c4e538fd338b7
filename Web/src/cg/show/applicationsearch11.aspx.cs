/*
 * Runs a search page for purchase applications and a detail view for one selected application. On
 * the first request, Page_Load fills the year list, preselects the current year and month, and
 * loads the departments the session user may manage. It then calls ViewManager, which fills the
 * manager list and runs the first search through gvshow. Selecting a grid row swaps the result
 * panel for a detail table that shows the approval chain, line items, payments, related links and
 * downloadable attachments. Every query writes its result to the shared dsinfo field, and the
 * selected application id is carried between handlers in the lbAppiouid label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
namespace Web.cg.show
{
    public partial class applicationsearch11 : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer objects used for the page's lookups; each query result comes back as a
        /// datasetinfo holding either a DataSet or an exception message.
        /// </summary>
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holder that every query overwrites, so any rows a method needs must be
        /// read before its next BLL call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// The logged-in user taken from Session["mg"]; its mgid drives every permission lookup.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling and preselecting the period lists only on the first request keeps a user's
            // later choices from being reset on postbacks.
            if (!IsPostBack)
            {
                showyears();
                // Items are matched by display text, which is the year followed by 年. showyears
                // adds such an item for the current year when the years table is empty, so at
                // least that case always matches.
                ListItem newItem = ddlYears.Items.FindByText(System.DateTime.Now.Year.ToString() + "年");
                if (newItem != null)
                {
                    ddlYears.SelectedIndex = ddlYears.Items.IndexOf(newItem);
                }
                // ddlMonth is matched on the month number without padding, so March looks for an
                // item whose text is 3月, not 03月.
                ListItem newItem1 = ddlMonth.Items.FindByText(System.DateTime.Now.Month.ToString() + "月");
                if (newItem1 != null)
                {
                    ddlMonth.SelectedIndex = ddlMonth.Items.IndexOf(newItem1);
                }
            }
            // Response.Redirect with one argument ends the response, so the cast below is not
            // reached without a session user.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // A lookup error and an empty result both end the response with an alert, on every
            // request, before the manager list and grid load, so the page shows no results.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//如果有负责部门内容
            {
                if (!IsPostBack)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // A row whose managed department is 所有 (all) replaces any departments
                        // added so far with the full department list, followed by a 所有 entry.
                        if (string.Equals(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString(), "所有"))
                        {
                            DdlDepartment.Items.Clear();
                            dsinfo = departBLL.selectdepartment();
                            DdlDepartment.DataSource = dsinfo.ds;
                            DdlDepartment.DataTextField = "department";
                            DdlDepartment.DataBind();
                            DdlDepartment.Items.Add("所有");
                            // The break is required because dsinfo now holds the department list,
                            // and continuing the loop would read managedepartment rows from the
                            // wrong table.
                            break;
                        }
                        else
                        {
                            DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());//添加权限部门
                        }
                    }
                    // ViewManager reads DdlDepartment.Text, so the department list must be filled
                    // first; it also calls gvshow, which then runs a second time on the next line.
                    ViewManager();
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }



        /// <summary>
        /// Repeats Page_Load's department fill but reports failure instead of ending the response.
        /// It returns -1 after registering an alert on a lookup error or when there are no
        /// permission rows, and otherwise returns the number of department items.
        /// </summary>
        private int Permission()
        {
            int iret = -1;
            // If there is no session user, Redirect ends the request before the mg cast.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
            if (dsinfo.strException != null)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return iret;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//如果有负责部门内容
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Same all-departments switch as Page_Load; the break stops the loop from
                    // reading the department table that now sits in dsinfo.
                    if (string.Equals(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString(), "所有"))
                    {
                        DdlDepartment.Items.Clear();
                        dsinfo = departBLL.selectdepartment();
                        DdlDepartment.DataSource = dsinfo.ds;
                        DdlDepartment.DataTextField = "department";
                        DdlDepartment.DataBind();
                        DdlDepartment.Items.Add("所有");
                        break;
                    }
                    else
                    {
                        DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());//添加权限部门
                    }
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return iret;
            }
            // The count includes the trailing 所有 item when the full department list was loaded.
            iret = DdlDepartment.Items.Count;
            return iret;
        }


        /// <summary>
        /// Each year row becomes an item whose text has 年 appended and whose value is the bare
        /// year, which gvshow passes on through SelectedValue.
        /// </summary>
        private void showyears()//获取预算年份
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem newItem = new ListItem();
                    newItem.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                    newItem.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                    ddlYears.Items.Add(newItem);
                }
            }
            // Runs on a lookup error as well as on an empty table, so the list never ends up
            // empty.
            if (ddlYears.Items.Count == 0)
            {
                ListItem newItem = new ListItem();
                newItem.Text = System.DateTime.Now.Year.ToString() + "年";
                newItem.Value = System.DateTime.Now.Year.ToString();
                ddlYears.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Runs the search with the current filter values; the yes/no and type lists pass their
        /// Text, while year, month, manager and department pass SelectedValue.
        /// </summary>
        private void gvshow()
        {
            dsinfo = applicationBLL.selectapplicationM(tbStaffid.Text.Trim(), tbName.Text.Trim(), ddlContract.Text, ddlBid.Text, ddlMintenance.Text, ddlInstallment.Text, ddlPay.Text, ddlYears.SelectedValue, ddlMonth.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);
            // On a failed search the previous grid contents and panel visibility stay as they
            // were.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // A successful search always returns to the list view, hiding any open detail table.
            pnApp.Visible = true;
            tbList.Visible = false;
        }
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// Shows the detail view for the clicked row. The application id is read from the first
        /// cell, so the grid's first column must hold it.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            pnApp.Visible = false;
            tbList.Visible = true;
            // Attachment items are cleared first so that a record without attachments shows none
            // left over from an earlier selection.
            BulletedList1.Items.Clear();
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))//附件
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one bar-separated string; "a.doc|b.pdf" becomes
                    // two list items. A bar at the end would add an empty item.
                    string[] strarr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strarr.Length; i++)
                    {
                        BulletedList1.Items.Add(strarr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbInstallment.Text = dt.Rows[0]["installment"].ToString();
                lbPay.Text = dt.Rows[0]["pay"].ToString();
                // Loads the approval records of type 申请 for this application. A failure returns
                // before line items, payments and links are refreshed.
                dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The checker count must be stored before DataBind, because dlCheck_ItemDataBound
                // reads it to find the last approver.
                lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                dlCheck.DataSource = dsinfo.ds;
                dlCheck.DataBind();
                // Only a non-contract (否) direct purchase (直采) uses the direct-procurement grid;
                // every other combination uses the regular line-item grid, and both read the same
                // line-item query.
                if (string.Equals(lbContract.Text, "否") && string.Equals(lbBid.Text, "直采"))//如果是直采
                {
                    showDirectprocurement();
                }
                else
                {
                    showAppList();
                }
                gvshowpay();
                // The tender link appears only for bid type 招标; the contract, project and
                // project-check links appear only when contract is 是.
                if (string.Equals(lbBid.Text, "招标"))
                {
                    hlbid.NavigateUrl = "bidview.aspx?iouid=" + lbAppiouid.Text;
                    hlbid.Visible = true;
                }
                else
                {
                    hlbid.Visible = false;
                }
                if (string.Equals(lbContract.Text, "是"))
                {
                    hlcontacts.NavigateUrl = "contactsview.aspx?iouid=" + lbAppiouid.Text;
                    hlcontacts.Visible = true;

                    hlpm.NavigateUrl = "pmview.aspx?iouid=" + lbAppiouid.Text;
                    hlpm.Visible = true;

                    hlpmcheck.NavigateUrl = "pmcheckview.aspx?iouid=" + lbAppiouid.Text;
                    hlpmcheck.Visible = true;
                }
                else
                {
                    hlcontacts.Visible = false;
                    hlpm.Visible = false;
                    hlpmcheck.Visible = false;
                }
                // Any maintenance value other than 否 shows the maintenance link, including an
                // empty one.
                if (!string.Equals(lbMaintenance.Text, "否"))
                {
                    hlmaintenance.NavigateUrl = "maintenanceview.aspx?iouid=" + lbAppiouid.Text;
                    hlmaintenance.Visible = true;
                }
                else
                {
                    hlmaintenance.Visible = false;
                }
            }

        }
        /// <summary>
        /// Adds hover highlighting to data rows only, so header and footer rows keep their style.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // 判断当前遍历项是否是数据项(DataRow),以区分是头、尾还是其他  
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //为RowDataBound时,给鼠标滑过时的背景色变色代码.鼠标移出,清空背景色  
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                // The colour saved in the page-global variable c by onmouseover is restored here,
                // so the two handlers must stay paired.
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Streams one attachment from the application upload folder to the browser as a file
        /// download. The file name is the clicked list item's text appended to that folder.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string folder = lspub.filemappath() + "cg\\application\\";
            string filepath = folder + BulletedList1.Items[e.Index].Text;
            try
            {
                // Rejects names that resolve outside the upload folder, such as ones containing
                // ..\ segments, before any file is opened.
                if (!IsUnderFolder(folder, filepath))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string fileExtension = "";
                string fileName = BulletedList1.Items[e.Index].Text;
                // The extension is taken from the last dot and lowercased, so "Report.Final.PDF"
                // maps to application/pdf. A name with no dot leaves fileType empty.
                int i = fileName.LastIndexOf(".");
                string fileType = "";
                if (i >= 0)
                {
                    fileExtension = fileName.Substring(i).ToLower();
                    switch (fileExtension)
                    {
                        case ".doc":
                            fileType = "application/msword";
                            break;
                        case ".docx":
                            fileType = "application/msword";
                            break;
                        case ".xls":
                            fileType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            fileType = "application/ms-excel";
                            break;
                        case ".ppt":
                            fileType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            fileType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            fileType = "application/pdf";
                            break;
                        case ".jpg":
                            fileType = "image/jpeg";
                            break;
                        case ".gif":
                            fileType = "image/gif";
                            break;
                        case ".png":
                            fileType = "image/png";
                            break;
                        default:
                            fileType = "application/octet-stream";
                            break;
                    }
                }
                // The whole file is read into one buffer sized from its length and written in a
                // single BinaryWrite.
                using (FileStream files = new FileStream(filepath, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so that non-ASCII file names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = fileType;
                    byte[] byData = new byte[files.Length];
                    files.Read(byData, 0, (int)files.Length);
                    Response.BinaryWrite(byData);
                    Response.Flush();
                    // Response.End stops page processing, so nothing after this line in the page
                    // runs for the download request.
                    Response.End();
                    files.Close();
                    files.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Tests containment by comparing normalized full paths, ignoring case. A separator is
        /// appended to the root so that a sibling such as ...\application2\x.doc does not pass as
        /// inside ...\application\.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Handles only request-validation errors by writing a message with a back link and
        /// clearing the error. Any other error is left for normal error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e) //错误处理程序
        {
            Exception exc = Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");

                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// Returns from the detail view to the list and reruns the search with the current filters.
        /// It clears only some of the detail labels and empties the approval and line-item lists.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            tbList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            gvshow();
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
        }

        /// <summary>
        /// Sums the total column of the line items into lbBudget. For example, rows with totals
        /// 100.5 and 20 show 120.5.
        /// </summary>
        private void showAppList()
        {
            double Total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no rows, the budget label, grid and panel visibility are left as they were.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    Total = Total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbBudget.Text = Total.ToString();
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();
                plAppList.Visible = true;
                plDirectprocurement.Visible = false;
            }
        }
        /// <summary>
        /// Same totalling as showAppList, but it binds the direct-procurement grid and shows its
        /// panel instead.
        /// </summary>
        private void showDirectprocurement()
        {
            double Total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    Total = Total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbBudget.Text = Total.ToString();
                gvDirectprocurement.DataSource = dsinfo.ds;
                gvDirectprocurement.DataBind();
                plAppList.Visible = false;
                plDirectprocurement.Visible = true;
            }
        }
        /// <summary>
        /// Builds the text and connector images for one approver in the chain. It reads the
        /// template labels, which already hold this item's bound values when the event fires.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string showstr = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image imgxian = (Image)e.Item.FindControl("Image1");
            Image imgjila = (Image)e.Item.FindControl("Image2");
            Panel panCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Defaults are set for every item: no closing image and no completion panel. Only the
            // last decided approver turns these on.
            imgjila.ImageUrl = "";
            panCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                showstr = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    showstr = showstr + "审核留言：" + lbchecknote.Text + " ";
                }
                showstr = showstr + "审核时间：" + lbchecktime.Text;
                // The upper connector is drawn for every item after the first: solid (shixian) for
                // a decided approver and dashed (xuxian) for a pending one.
                if (e.Item.ItemIndex > 0)
                {
                    imgxian.ImageUrl = "/css/images/shixian.png";
                }
                // With lbCheckerCount at 3, only the item at index 2 can show the closing image
                // and completion panel, and only when that approver has a decision.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    imgjila.ImageUrl = "/css/images/shixian.png";
                    panCheckOver.Visible = true;
                }
            }
            else
            {
                // An approver without a decision is shown as waiting, as in 等待 followed by the
                // name and 审核.
                showstr = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    imgxian.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = showstr;
        }

        /// <summary>
        /// Binds the payment records before checking their count, so an empty result clears the
        /// grid and also hides its panel.
        /// </summary>
        private void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)//如果有付款单
            {
                plPay.Visible = true;
            }
            else
            {
                plPay.Visible = false;
            }
        }
        /// <summary>
        /// A department change reloads the manager list, and through ViewManager also reruns the
        /// search.
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewManager();
        }
        /// <summary>
        /// Fills ddlManager for the selected department and then runs the search. If the user has
        /// staff-permission rows for that department, the list holds the department's procurement
        /// (采购) staff under a leading 所有 item; otherwise it holds only the current user.
        /// </summary>
        private void ViewManager()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermissionAllStaff(mg.mgid, DdlDepartment.Text);//查询庶务负责人
            // On a lookup error the manager list keeps its previous items, but the search below
            // still runs.
            if (dsinfo.strException == null)
            {
                ddlManager.Items.Clear();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                    // If this second lookup fails or returns no rows, the list stays empty after
                    // the Clear above, and SelectedValue is then an empty string.
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            ListItem newItem = new ListItem();
                            newItem.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                            newItem.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                            ddlManager.Items.Add(newItem);
                        }
                        // The inserted item has 所有 as both text and value, and it is passed to the
                        // search as the manager filter.
                        ddlManager.Items.Insert(0, "所有");
                    }
                }
                else
                {
                    ListItem newItem = new ListItem();
                    newItem.Text = mg.mgid + " " + mg.mgname;
                    newItem.Value = mg.mgid;
                    ddlManager.Items.Add(newItem);
                }
            }
            // The search always runs after the manager list changes, so the grid reflects the new
            // default manager selection.
            gvshow();
        }
    }
}
