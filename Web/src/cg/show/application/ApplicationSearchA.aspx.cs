/*
 * Code-behind for a search page over procurement applications. Two search modes fill GridView1: a
 * single keyword search (GvShow1) and a filtered search by staff id, year, month, status
 * dropdowns, department and manager (GvShow). FormatDt renames the result columns and keeps the
 * table in Session["dt1"], so the in-result filter and the Excel export work on the last shown
 * table. Clicking a grid row posts back a select, which loads one application's details, approval
 * trail, item or direct-purchase list, payments and links to related pages into a client-side
 * popup. Delete and close both return through Back, which reruns whichever search mode is visible.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.application
{
    public class ApplicationSearchA : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl divsearchone;
        protected TextBox tbName;
        protected Button btnQuery;
        protected LinkButton lbtSearchmore;
        protected HtmlGenericControl divsearchmore;
        protected DropDownList ddlYears;
        protected DropDownList ddlMonth;
        protected DropDownList ddlBid;
        protected DropDownList ddlContract;
        protected DropDownList ddlMintenance;
        protected DropDownList ddlPay;
        protected DropDownList DdlDepartment;
        protected DropDownList ddlManager;
        protected TextBox tbStaffid;
        protected Button btQuery2;
        protected LinkButton lbtSearch;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected Button BtExcel;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected HyperLink hlPrint;
        protected Label lbTitle;
        protected Label lbAppiouid;
        protected Button btDel;
        protected Label lbBudget;
        protected Label lbNumChinese;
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
        protected Button BtC;
        protected Literal Literal1;

        /// <summary>
        /// Business-layer helpers are created once per page instance. A new instance is built for
        /// every request, so none of these fields carries state between postbacks.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        private readonly CGCheck checkBLL = new CGCheck();
        private readonly CGApplication applicationBLL = new CGApplication();
        /// <summary>
        /// dsinfo and trinfo hold the result of the most recent query or delete call. Each caller
        /// checks StrException before using them.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// mg starts as an empty Mg on every request. It is only filled from Session["mg"] in
        /// Page_Load's first request and in the row-select handler, and later code in the same
        /// request reads it.
        /// </summary>
        private Mg mg = new Mg();
        private readonly CGPay payBLL = new CGPay();
        private readonly LSPublic LSPublicBLL = new LSPublic();

        #region 页面初始加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs on the first request only. On postbacks the dropdowns keep their items
            // and selections through view state.
            if (!IsPostBack)
            {
                // Without a session user, the visitor is sent to the site's default page before
                // any list is built.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                // This clears a result table left from an earlier visit, so export or filter
                // cannot act on stale data before the first search.
                Session.Remove("dt1");
                CgC.ShowYears(ddlYears);
                // The current month is matched by display text; for example, in March the item
                // "3月" is selected. If no item has that text, the dropdown keeps its default.
                var item = ddlMonth.Items.FindByText(DateTime.Now.Month.ToString(mg.Cu()) + "月");

                if (item != null)
                {
                    ddlMonth.SelectedIndex = ddlMonth.Items.IndexOf(item);
                }

                // Departments are filled for this user first, because the manager list depends on
                // the department that ends up selected.
                CgC.SetDepM(DdlDepartment, mg.MgId);
                CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
            }
        }

        private void GvShow()
        {
            // This is the filtered search mode. Every filter control is passed as is, and the
            // dropdowns' Text gives their selected values.
            dsinfo = applicationBLL.SelectApplicationM(tbStaffid.Text.Trim(), ddlContract.Text, ddlBid.Text,
                ddlMintenance.Text, ddlPay.Text, ddlYears.SelectedValue, ddlMonth.SelectedValue, ddlManager.SelectedValue,
                DdlDepartment.SelectedValue);
            // On a data-layer error, the message is shown as a browser alert and the grid keeps
            // its previous contents.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = FormatDt(dsinfo.Ds.Tables[0]);
            GridView1.DataBind();
        }

        private void GvShow1()
        {
            // A blank keyword stops the search with an alert, so the keyword query never runs with
            // no condition.
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('请填写查询条件。')</script>");
                return;
            }

            dsinfo = applicationBLL.SelectApplicationM(tbName.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = FormatDt(dsinfo.Ds.Tables[0]);
            GridView1.DataBind();
        }

        /// <summary>
        /// Renames the raw columns to the captions shown in the grid and export, then sets the
        /// visibility of the export button and the filter box from the row count. One or more rows
        /// show export. The filter box is shown only for two or more rows, since filtering a single
        /// row adds nothing.
        /// </summary>
        private DataTable FormatDt(DataTable dt)
        {
            // An empty table is left with its original column names, which is harmless because
            // nothing is shown or exported.
            if (dt.Rows.Count > 0)
            {
                dt.Columns["appiouid"].ColumnName = "申请编号";
                dt.Columns["title"].ColumnName = "项目名称";
                dt.Columns["budget"].ColumnName = "预估金额";
                dt.Columns["staffid"].ColumnName = "申请人编号";
                dt.Columns["staff"].ColumnName = "申请人姓名";
                dt.Columns["applicationdate"].ColumnName = "申请时间";
                dt.Columns["contract"].ColumnName = "是否签订合同";
                dt.Columns["bid"].ColumnName = "采购方式";
                dt.Columns["maintenance"].ColumnName = "是否维保";
                dt.Columns["pay"].ColumnName = "是否付清款项";
                dt.Columns["state"].ColumnName = "处理状态";
                BtExcel.Visible = true;
                if (dt.Rows.Count > 1)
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

            // The shown table is saved even when it is empty. BtExcelClick and BtSearchClick both
            // read this entry.
            Session["dt1"] = dt;

            return dt;
        }

        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }


        /// <summary>
        /// Runs when a row's click posts back a select, as set up in GridView1RowDataBound. It
        /// fills the detail panel for that application.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            BulletedList1.Items.Clear();

            // The application id is read from the first grid cell, so the id column must stay
            // first in the query result.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // If no row matches the id, the detail panel is left as it was and no popup script is
            // emitted.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // This emits a call to the page's client-side doSubmit2 function, which runs after
                // the response loads.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataTable dt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;

                // The attachment field holds file names joined by '|'. Each name becomes a
                // clickable item; for example, "a.doc|b.pdf" yields two items. BtDelClick later
                // reads these same items to delete the files.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    var t = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < t.Length; i++)
                    {
                        BulletedList1.Items.Add(t[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbCheckerCount.Text = "0";
                // The check list is bound twice. The first bind only counts the trail entries into
                // lbCheckerCount, while the count is still "0", so no item is marked last. The
                // second bind runs DlCheckItemDataBound with the real count, so the final entry
                // can be drawn as the end of the trail.
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                dlCheck.DataBind();

                // An application with no contract ("否") and the direct-purchase method "直采" shows
                // the direct-procurement grid. Every other combination shows the planned item
                // list.
                if (string.Equals(lbContract.Text, "否") && string.Equals(lbBid.Text, "直采"))
                {
                    ShowDirectProcurement();
                }
                else
                {
                    ShowAppList();
                }

                GvShowPay();

                // Each related-page link is hidden first, then shown only when its condition
                // holds. This stops a link from a previously selected application from staying
                // visible.
                hlbid.Visible = false;
                // The bid link needs both the competitive-purchase method and an existing row in
                // cg_bidlist for this id.
                if (string.Equals(lbBid.Text, "竞争性采购") && LSPublicBLL.ExistValue("cg_bidlist", "bidid", lbAppiouid.Text))
                {
                    hlbid.NavigateUrl = "/cg/show/bid/BidView.aspx?iouid=" + lbAppiouid.Text;
                    hlbid.Visible = true;
                }

                hlcontacts.Visible = false;
                hlpm.Visible = false;
                hlpmcheck.Visible = false;
                // Contract, project-management and acceptance links are considered only when a
                // contract was signed ("是"). Each one also needs its own table to hold a row for
                // the id.
                if (string.Equals(lbContract.Text, "是"))
                {
                    if (LSPublicBLL.ExistValue("cg_contract", "conid", lbAppiouid.Text))
                    {
                        hlcontacts.NavigateUrl = "/cg/show/contract/ContractView.aspx?iouid=" + lbAppiouid.Text;
                        hlcontacts.Visible = true;
                    }

                    if (LSPublicBLL.ExistValue("cg_pmdetails", "conid", lbAppiouid.Text))
                    {
                        hlpm.NavigateUrl = "/cg/show/pm/PmView.aspx?iouid=" + lbAppiouid.Text;
                        hlpm.Visible = true;
                    }

                    if (LSPublicBLL.ExistValue("cg_pmcheck", "appiouid", lbAppiouid.Text))
                    {
                        hlpmcheck.NavigateUrl = "/cg/show/pm/PmCheckView.aspx?iouid=" + lbAppiouid.Text;
                        hlpmcheck.Visible = true;
                    }
                }

                hlmaintenance.Visible = false;
                // A blank maintenance value counts the same as "否", and neither shows the
                // maintenance link.
                if (!string.Equals(lbMaintenance.Text, "否") && !string.IsNullOrWhiteSpace(lbMaintenance.Text) && LSPublicBLL.ExistValue("cg_maintenancedetails", "appiouid", lbAppiouid.Text))
                {
                    hlmaintenance.NavigateUrl = "/cg/show/maintenance/MaintenanceView.aspx?iouid=" + lbAppiouid.Text;
                    hlmaintenance.Visible = true;
                }

                // Delete is offered only to staff with the "采购" permission, and only while the
                // application is pending or was rejected: awaiting review, under review, review
                // failed, or awaiting approval.
                if (LSPermissionBLL.ExistStaff(mg.MgId, "采购"))
                {
                    if (string.Equals(lbState.Text, "待审核") || string.Equals(lbState.Text, "审核中") || string.Equals(lbState.Text, "审核未通过") || string.Equals(lbState.Text, "待审批"))
                    {
                        btDel.Visible = true;
                    }
                    else
                    {
                        btDel.Visible = false;
                    }
                }
                else
                {
                    btDel.Visible = false;
                }
            }

        }

        /// <summary>
        /// Each data row gets a hover highlight and a click handler. The handler posts back
        /// "Select$" plus the row index to the GridView, so clicking anywhere on a row selects it
        /// without a select button.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent,
                    "Select$" + e.Row.RowIndex);
            }
        }

        /// <summary>
        /// The clicked list item's text is the file name, and the selected application id decides
        /// where the file is looked up.
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            CgC.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Only request-validation failures are handled here. The user gets a message with a back
        /// link, and the error is cleared so the default error page is not shown. Any other error
        /// is left for normal handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            if (Context.Server.GetLastError() is HttpRequestValidationException)
            {
                Context.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                Context.Server.ClearError();
            }
        }


        /// <summary>
        /// The budget is the sum from the plan, also written out in Chinese numerals. The panels
        /// switch only when the list has rows, so an empty list leaves both panels as they were.
        /// </summary>
        private void ShowAppList()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            lbNumChinese.Text = LSPublicBLL.NumtoChinese(lbBudget.Text);
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
            if (gvAppList.Rows.Count > 0)
            {
                plAppList.Visible = true;
                plDirectprocurement.Visible = false;
            }
        }

        /// <summary>
        /// Same source as ShowAppList, but it fills the direct-procurement grid and does not set
        /// the Chinese-numeral label.
        /// </summary>
        private void ShowDirectProcurement()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            gvDirectprocurement.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvDirectprocurement.DataBind();
            if (gvDirectprocurement.Rows.Count > 0)
            {
                plAppList.Visible = false;
                plDirectprocurement.Visible = true;
            }
        }

        /// <summary>
        /// Builds one line of the approval trail from the entry's decision, approver, note and
        /// time. Image1 is the connector above an entry, so the first entry gets none. A decided
        /// entry gets a solid connector (shixian), and a pending one gets a dashed connector
        /// (xuxian). Image2 and the end panel mark the last entry, found by comparing ItemIndex
        /// with lbCheckerCount minus one. Only decided entries can be marked as the end.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            var msg = "";
            var lbShow = (Label)e.Item.FindControl("lbShow");
            var lbCheckerName = (Label)e.Item.FindControl("lbcheckername");
            var lbCheckDecided = (Label)e.Item.FindControl("lbcheckdecided");
            var lbCheckNote = (Label)e.Item.FindControl("lbchecknote");
            var lbCheckTime = (Label)e.Item.FindControl("lbchecktime");
            var image1 = (Image)e.Item.FindControl("Image1");
            var image2 = (Image)e.Item.FindControl("Image2");
            var plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // These reset to hidden and empty so that only the cases below can turn on the end
            // marker.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // A decision text that matches no case leaves msg empty and adds no connector image.
            switch (lbCheckDecided.Text)
            {
                case "审核通过":
                    msg = lbCheckerName.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审核留言：" + lbCheckNote.Text + " ";
                    }

                    msg = msg + "审核时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    // With three entries, lbCheckerCount is "3", so only ItemIndex 2 gets the end
                    // marker. During the counting bind the count is "0", so nothing matches.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "审批通过":
                    msg = lbCheckerName.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审批留言：" + lbCheckNote.Text + " ";
                    }

                    msg = msg + "审批时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "待审核":
                    msg = "等待" + lbCheckerName.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "待审批":
                    msg = "等待" + lbCheckerName.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "审核未通过":
                    msg = lbCheckerName.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审核留言：" + lbCheckNote.Text + " ";
                    }

                    msg = msg + "审核时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "审批未通过":
                    msg = lbCheckerName.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "审批留言：" + lbCheckNote.Text + " ";
                    }

                    msg = msg + "审批时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
                case "转审":
                    msg = lbCheckerName.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbCheckNote.Text))
                    {
                        msg = msg + "说明：" + lbCheckNote.Text + " ";
                    }

                    msg = msg + "操作时间：" + lbCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }

                    break;
            }

            lbShow.Text = msg;
        }

        /// <summary>
        /// The payment panel is shown only when the application has payment rows.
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
        /// Changing department rebuilds the manager list for it and reruns the filtered search with
        /// the new manager selection.
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            CgC.SetManager(ddlManager, "采购", DdlDepartment.SelectedItem.Value);
            GvShow();
        }

        /// <summary>
        /// Deletes the selected application in order: its list rows, then its attachment files,
        /// then the application record. A failure in the first step stops before any file is
        /// removed. Then Back refreshes the grid and closes the popup.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            trinfo = applicationBLL.DelAppListIouid(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // The file names come from BulletedList1 as it was filled when the row was selected,
            // and they persist through view state.
            for (var i = 0; i < BulletedList1.Items.Count; i++)
            {
                CgC.DelFile(lbAppiouid.Text, BulletedList1.Items[i].Text);
            }

            trinfo = applicationBLL.DelApplication(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            Back();
        }

        /// <summary>
        /// Splits the width evenly across the cells using integer percent; for example, 8 cells
        /// gives 100 / 8 = 12% each. Header rows are included because this runs for every row type.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var i = 100 / e.Row.Cells.Count;
            for (var j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Choosing "all" years hides the month filter. Either way, the filtered search reruns at
        /// once.
        /// </summary>
        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.Equals(ddlYears.SelectedItem.Value, "all"))
            {
                ddlMonth.Visible = false;
            }
            else
            {
                ddlMonth.Visible = true;
            }

            GvShow();
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            GvShow1();
        }
        /// <summary>
        /// Shared by both mode-switch link buttons. It clears the current results, the filter box,
        /// the export button and the saved table, then shows the keyword panel when the sender is
        /// lbtSearch and the multi-filter panel otherwise.
        /// </summary>
        protected void LbtSearchClick(object sender, EventArgs e)
        {
            tbSearch.Text = string.Empty;
            divSearch.Visible = false;
            Session.Remove("dt1");
            GridView1.DataSource = null;
            GridView1.DataBind();
            BtExcel.Visible = false;

            if (((LinkButton)sender).ID == "lbtSearch")
            {
                divsearchone.Visible = true;
                divsearchmore.Visible = false;
            }
            else
            {
                divsearchone.Visible = false;
                divsearchmore.Visible = true;
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table was last saved. After a filter, that is the filtered subset
            // and not the full search result.
            LsC.DtToExcel((DataTable)(Session["dt1"]), Page);
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filter runs on the saved table and replaces it. Repeated filters therefore
            // narrow the result further until a new search restores the full set.
            var dt2 = LSPublicBLL.DtSearch((DataTable)(Session["dt1"]), tbSearch.Text.Trim());
            Session["dt1"] = dt2;
            GridView1.DataSource = dt2;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            Back();
        }

        /// <summary>
        /// Clears the detail labels and reruns the search in whichever mode panel is visible, so
        /// the grid reflects any delete. It then unbinds the trail and item list and emits a call
        /// to the client-side btnclose function.
        /// </summary>
        private void Back()
        {
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbNumChinese.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            if (divsearchone.Visible)
            {
                GvShow1();
            }
            else
            {
                GvShow();
            }

            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        #endregion
    }
}
