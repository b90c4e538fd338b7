/*
 * An ASP.NET Web Forms admin page that lists procurement (采购) applications and shows one of them
 * in detail. The list comes from a query built from the year, month, bid, contract, maintenance,
 * pay, department, manager, staff id and name filters. Selecting a row hides the list panel and
 * fills a detail table with the application's fields, attachments, check steps, item list,
 * payments and links to related views. Session["dt1"] holds the table last shown in the list, and
 * both the in-page search and the Excel export read it. Every request needs a Session["mg"] value
 * and passes a permission check.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.admin.CgList
{
    /// <summary>
    /// Page class whose two views are toggled by visibility: pnApp holds the list and tbList holds
    /// the detail table.
    /// </summary>
    public class CgList : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel pnApp;
        protected DropDownList ddlYears;
        protected DropDownList ddlMonth;
        protected DropDownList ddlBid;
        protected DropDownList ddlContract;
        protected DropDownList ddlMintenance;
        protected DropDownList ddlPay;
        protected DropDownList DdlDepartment;
        protected DropDownList ddlManager;
        protected TextBox tbStaffid;
        protected TextBox tbName;
        protected Button btQuery2;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected Button BtExcel;
        protected HtmlTable tbList;
        protected HyperLink hlPrint;
        protected Label lbTitle;
        protected Label lbAppiouid;
        protected Button btDel;
        protected Label lbBudget;
        protected Label lbStaffid;
        protected Label lbStaff;
        protected Label lbApplicationdate;
        protected Label lbBid;
        protected Label lbContract;
        protected Label lbMaintenance;
        protected Label lbState;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected Label lbCheckTitle;
        protected Label lbCheckerCount;
        protected DataList dlCheck;
        protected Panel plAppList;
        protected GridView gvAppList;
        protected Panel plDirectprocurement;
        protected GridView gvDirectprocurement;
        protected Panel plPay;
        protected GridView gvPay;
        protected HyperLink hlbid;
        protected HyperLink hlcontacts;
        protected HyperLink hlpm;
        protected HyperLink hlpmcheck;
        protected HyperLink hlmaintenance;
        protected Button btBack;

        /// <summary>
        /// Business-layer objects, created once per request with the page instance; most of them
        /// are used only by the delete handler.
        /// </summary>
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly LsClass LsC = new LsClass();
        readonly CgClass CgC = new CgClass();
        readonly CG.BLL.CGMaintenance maintenanceBLL = new CG.BLL.CGMaintenance();
        readonly CG.BLL.CGPmlist pmlistBLL = new CG.BLL.CGPmlist();
        readonly CG.BLL.CGPmDetails PmdetailsBLL = new CG.BLL.CGPmDetails();
        readonly CG.BLL.CGMaintenanceDetails MaintenancedetailsBLL = new CG.BLL.CGMaintenanceDetails();
        readonly CG.BLL.CGBidlist bidlistBLL = new CG.BLL.CGBidlist();
        readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// dsinfo and trinfo hold the result of the most recent business-layer call; each handler
        /// reassigns them before checking StrException.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Replaced in Page_Load by the Session["mg"] value; its Cu() supplies the culture used for
        /// number and month formatting on this page.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly CG.BLL.CGPay payBLL = new CG.BLL.CGPay();
        readonly CG.BLL.CgPayPlan payplanBLL = new CG.BLL.CgPayPlan();
        /// <summary>
        /// Runs on every request, including postbacks, before any control event handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (null == Session["mg"])
            {
                // With only a URL argument, Redirect ends the response, so the cast below runs
                // only when a session value exists.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission check runs on postbacks too, so each button handler is covered
            // without a check of its own.
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // Removes any table left by an earlier visit, so search and export cannot reuse it
                // if the first query fails.
                Session.Remove("dt1");
                CgC.ShowYears(ddlYears);
                // Selects the current month by its display text; in March this looks for the item
                // "3月". If no item has that text, the list keeps its default selection.
                ListItem sdr = this.ddlMonth.Items.FindByText(DateTime.Now.Month.ToString(mg.Cu()) + "月");
                if (sdr != null)
                {
                    this.ddlMonth.SelectedIndex = this.ddlMonth.Items.IndexOf(sdr);
                }
                // The department list is filled first because the manager list below is built from
                // the selected department.
                LsC.SetDepAll(DdlDepartment);
                CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
                GvShow();
            }
        }

        /// <summary>
        /// Runs the list query with every filter value and binds the result to GridView1. On a
        /// query error it shows an alert and returns, leaving the grid and Session["dt1"] as they
        /// were.
        /// </summary>
        void GvShow()
        {
            dsinfo = applicationBLL.SelectApplicationM(tbStaffid.Text.Trim(), tbName.Text.Trim(), ddlContract.Text, ddlBid.Text, ddlMintenance.Text, ddlPay.Text, ddlYears.SelectedValue, ddlMonth.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Columns are renamed only when rows exist, so the grid headers and the Excel export
            // both show the Chinese names.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dsinfo.Ds.Tables[0].Columns["appiouid"].ColumnName = "申请编号";
                dsinfo.Ds.Tables[0].Columns["title"].ColumnName = "项目名称";
                dsinfo.Ds.Tables[0].Columns["budget"].ColumnName = "预估金额";
                dsinfo.Ds.Tables[0].Columns["staffid"].ColumnName = "申请人编号";
                dsinfo.Ds.Tables[0].Columns["staff"].ColumnName = "申请人姓名";
                dsinfo.Ds.Tables[0].Columns["applicationdate"].ColumnName = "申请时间";
                dsinfo.Ds.Tables[0].Columns["contract"].ColumnName = "是否签订合同";
                dsinfo.Ds.Tables[0].Columns["bid"].ColumnName = "采购方式";
                dsinfo.Ds.Tables[0].Columns["maintenance"].ColumnName = "是否维保";
                dsinfo.Ds.Tables[0].Columns["pay"].ColumnName = "是否付清款项";
                dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "处理状态";
                BtExcel.Visible = true;
                // The search box appears only for two or more rows. With one row, export is shown
                // and search is hidden; with none, both are hidden.
                if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // Stored even when empty; this is the same table bound to the grid, and later search
            // and export start from it.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Always switches back to the list view, so this also closes the detail table.
            pnApp.Visible = true;
            tbList.Visible = false;
        }
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
        /// Opens the detail view for the chosen row. The application id is read from the row's
        /// first cell, so the grid's first column must stay the application number.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            pnApp.Visible = false;
            tbList.Visible = true;
            // Cleared first so attachments from a previously opened application do not build up in
            // the list.
            BulletedList1.Items.Clear();
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataTable myDt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = myDt.Rows[0]["staffid"].ToString();
                lbStaff.Text = myDt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = myDt.Rows[0]["applicationdate"].ToString();
                lbState.Text = myDt.Rows[0]["state"].ToString();
                lbTitle.Text = myDt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                // The attachment field is a '|'-separated list of file names. For example,
                // "a.doc|b.pdf" gives two list items, and each item's text is later passed as the
                // file name to BulletedList1Click.
                if (!string.IsNullOrWhiteSpace(myDt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] myfile = myDt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < myfile.Length; i++)
                    {
                        BulletedList1.Items.Add(myfile[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                lbContract.Text = myDt.Rows[0]["contract"].ToString();
                lbBid.Text = myDt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = myDt.Rows[0]["maintenance"].ToString();
                // The check list is bound twice. During the first bind the count label is "0", so
                // DlCheckItemDataBound compares each index with -1 and marks no item as last. The
                // second bind runs with the real count. For example, with three checks the count
                // becomes "3" and item 2 gets the end marker.
                lbCheckerCount.Text = "0";
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                dlCheck.DataBind();

                //购买清单
                if (lbContract.Text == "否" && lbBid.Text == "直采")
                {
                    ShowDirectProcurement();
                }
                else
                {
                    ShowAppList();
                }
                // Payments are loaded for every application, whichever item grid was chosen above.
                GvShowPay();
                //竞争性谈判书
                if (lbBid.Text == "竞争性采购")
                {

                    hlbid.NavigateUrl = "/cg/show/bid/BidView.aspx?iouid=" + lbAppiouid.Text;
                    hlbid.Visible = true;
                }
                else
                {
                    hlbid.Visible = false;
                }
                //合同
                if (lbContract.Text == "是")
                {
                    hlcontacts.NavigateUrl = "/cg/show/contract/ContractView.aspx?iouid=" + lbAppiouid.Text;
                    hlcontacts.Visible = true;
                    //项目管理文件
                    hlpm.NavigateUrl = "/cg/show/pm/PmView.aspx?iouid=" + lbAppiouid.Text;
                    hlpm.Visible = true;
                    hlpmcheck.NavigateUrl = "/cg/show/pm/PmCheckView.aspx?iouid=" + lbAppiouid.Text;
                    hlpmcheck.Visible = true;
                }
                else
                {
                    hlcontacts.Visible = false;
                    hlpm.Visible = false;
                    hlpmcheck.Visible = false;
                }
                //维保服务清单
                if (lbMaintenance.Text != "否")
                {
                    hlmaintenance.NavigateUrl = "/cg/show/maintenance/MaintenanceView.aspx?iouid=" + lbAppiouid.Text;
                    hlmaintenance.Visible = true;
                }
                else
                {
                    hlmaintenance.Visible = false;
                }
            }
        }

        /// <summary>
        /// Adds a hover highlight to data rows. The earlier background colour is saved in the
        /// page-global JavaScript variable c and restored on mouse out.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Downloads the clicked attachment from the current application's folder, using the item
        /// text as the file name.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            LsC.DownFile(CgC.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Handles only request-validation errors. It writes a short message with a back link and
        /// clears the error so normal error handling does not continue. Other errors pass through
        /// unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Returns to the list view. Only these labels are cleared here; the others are overwritten
        /// the next time a row is selected.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            tbList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            // Re-running the query also restores Session["dt1"], undoing any narrowing left by an
            // earlier search.
            GvShow();
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
        }
        /// <summary>
        /// Shows the budget as the plan sum in the session culture, then binds the item grid. Its
        /// panel is shown only when the grid has rows.
        /// </summary>
        private void ShowAppList()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString(mg.Cu());
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
            // The list panel is shown only when the grid has rows. With no items, both panels
            // are hidden.
            if (gvAppList.Rows.Count > 0)
            {
                plAppList.Visible = true;
                plDirectprocurement.Visible = false;
            }
            else
            {
                plAppList.Visible = false;
                plDirectprocurement.Visible = false;
            }
        }
        /// <summary>
        /// Works like ShowAppList but binds the direct-procurement grid. It shows only that panel,
        /// or neither panel when there are no rows.
        /// </summary>
        private void ShowDirectProcurement()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString(mg.Cu());
            gvDirectprocurement.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvDirectprocurement.DataBind();
            if (gvDirectprocurement.Rows.Count > 0)
            {
                plAppList.Visible = false;
                plDirectprocurement.Visible = true;
            }
            else
            {
                plAppList.Visible = false;
                plDirectprocurement.Visible = false;
            }
        }

        /// <summary>
        /// Builds each check step's status text from the hidden labels in the item template. A
        /// decided step shows the checker, decision, optional note and time. A pending step shows a
        /// waiting message. Every step after the first gets a connector image: one image for
        /// decided steps, another for pending ones.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            string strshow;
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset on every item so that only the last decided step shows the end image and the
            // finished panel.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strshow = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strshow = strshow + "审核留言：" + lbchecknote.Text + " ";
                }
                strshow = strshow + "审核时间：" + lbchecktime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // The last index is count minus one, with the count read from lbCheckerCount. With
                // 3 checkers, index 2 is last. This match happens only on the second bind in
                // GridView1SelectedIndexChanging.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strshow = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = strshow;
        }

        /// <summary>
        /// Binds the payment records for the current application id. The payment panel is visible
        /// only when rows come back.
        /// </summary>
        private void GvShowPay()
        {
            gvPay.DataSource = payBLL.SelectPay(lbAppiouid.Text);
            gvPay.DataBind();
            if (gvPay.Rows.Count > 0)
            {
                plPay.Visible = true;
            }
            else
            {
                plPay.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the manager list for the newly selected department before the query runs, so
        /// the query uses the manager list belonging to that department.
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
            GvShow();
        }

        /// <summary>
        /// Deletes the open application and its related records. It refuses when cg_pay already has
        /// a row whose conid equals the application id. Otherwise it deletes checks, project
        /// details and lists, maintenance details and records, project checks, contract, pay plan,
        /// bid records, items and finally the application. The first failure shows an alert and
        /// stops the sequence. Records deleted before that failure are not restored by this code.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            if (LSPublicBLL.ExistValue("cg_pay", "conid", lbAppiouid.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经存在支付记录，项目不可删除')</script>");
                return;
            }
            trinfo = checkBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = PmdetailsBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = pmlistBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = MaintenancedetailsBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = maintenanceBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = pmcheckBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = contractBLL.Del(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = payplanBLL.DelIouid(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = bidlistBLL.DelBidIouid(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = applicationBLL.DelAppListIouid(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = applicationBLL.DelApplication(lbAppiouid.Text); ;
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // The application's folder is removed only after every record deletion has succeeded.
            // Refreshing the list also returns the page to the list view.
            CgC.DelPath(lbAppiouid.Text);
            GvShow();
        }

        /// <summary>
        /// Gives each cell an equal percentage width by integer division. With 11 columns each cell
        /// gets 100 / 11 = 9%, which totals 99%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int iWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + iWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Exports whatever Session["dt1"] holds: the last query result, narrowed by any later
        /// search, with Chinese column names when the query returned rows.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        /// <summary>
        /// Filters the stored table and overwrites Session["dt1"] with the result, so repeated
        /// searches narrow the rows further. If nothing matches, the search box hides itself, and a
        /// new query is the way to get the full list back.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            DataTable myDt = LSPublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = myDt;
            GridView1.DataSource = myDt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                this.BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
