/*
 * A search page for purchase applications. It filters the list by staff id, name, the bid,
 * contract, maintenance and pay options, year, month, manager and department. Selecting a row
 * opens that application's detail view. On first load it checks the session, fills the year and
 * month lists, and builds the department list from the user's permission rows; ViewManager then
 * fills the manager list and binds the grid. Selecting a row hides the list panel and shows the
 * detail table with the header, attachments, check history, items, payments, links to related
 * records and, for some states, a delete button. The shared dsinfo field is overwritten by almost
 * every query, so each method reads its result straight after its own call.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data;
using System.IO;

using GARTATRO.Model;
using CG.BLL;
using GARTATRO.BLL;

namespace Web.cg.show.application
{
    public class ApplicationSearch1 : System.Web.UI.Page
    {
        #region 控件
        protected HtmlHead Head1;
        protected HtmlForm fom;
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
        protected GridView GridView1;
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
        protected Label lbPay;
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
        #endregion
        #region 定义
        cg_class cgClass = new cg_class();
        CG.BLL.CG_Maintenancedetails MaintenancedetailsBLL = new CG.BLL.CG_Maintenancedetails();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Contract CGContractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmdetails PmdetailsBLL = new CG.BLL.CG_Pmdetails();
        CG.BLL.CG_Bidlist CGBidListBLL = new CG.BLL.CG_Bidlist();
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared query result. Callers check strException first and then read ds.Tables[0], before
        /// the next query replaces the field.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of the delete calls in btDel_Click; only its strException is checked.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced from Session["mg"] before any method reads mgid or mgname.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        #endregion
        #region 加载
        /// <summary>
        /// The first request checks the session, builds the filters and binds the list. Postbacks
        /// only recheck permissions; their event handlers do the rest.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A missing session sends the user to the site's default page.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                showyears();
                // Item texts from showyears have the form "<year>年". If the current year is not in
                // the list, the first item stays selected. The month list is matched the same way
                // with "月".
                ListItem litem = ddlYears.Items.FindByText(DateTime.Now.Year.ToString(mg.cu()) + "年");
                if (litem != null)
                {
                    ddlYears.SelectedIndex = ddlYears.Items.IndexOf(litem);
                }
                ListItem litem2 = ddlMonth.Items.FindByText(DateTime.Now.Month.ToString(mg.cu()) + "月");
                if (litem2 != null)
                {
                    ddlMonth.SelectedIndex = ddlMonth.Items.IndexOf(litem2);
                }
                // Permission categories are tried first. A failed lookup counts as having no
                // management rights and sends the user back to Application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // A "所有" row wins over specific departments. Entries already added are
                        // cleared, the full department list is bound, "所有" is appended last, and
                        // the loop stops. For rows A, B, 所有, the list ends as every department
                        // followed by "所有".
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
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
                            // Without a "所有" row, the list holds only the departments named in the
                            // permission rows, in row order.
                            DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }
                    // ViewManager fills the manager list for the selected department and binds the
                    // grid.
                    ViewManager();
                }
                else
                {
                    // Users without category rows fall back to their "采购" permission rows, which
                    // are handled the same way.
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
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
                                DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                            }
                        }
                        ViewManager();
                    }
                    else
                    {
                        // Neither source gave any rows, so the user is sent back to
                        // Application.aspx and no list is bound.
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        return;
                    }
                }
                // Binds the grid again with the year, month, department and manager values now
                // selected.
                gvshow();
            }
            else
            {
                // On postback, Response.Write with Response.End stops the request, so the posted
                // event handler does not run for a user who has lost the rights.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }
                // The second permission source is asked only when the first returns no rows. An
                // error or an empty result from it also ends the request.
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
                    {
                        Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        Response.End();
                    }
                }
            }

        }
        /// <summary>
        /// Fills ddlYears from the system year table. The text is the year plus "年" and the value
        /// is the bare year. A failed or empty query leaves one item for the current year, so the
        /// list is never empty.
        /// </summary>
        private void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem item = new ListItem();
                        item.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        item.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        ddlYears.Items.Add(item);
                    }
                }
            }
            if (ddlYears.Items.Count == 0)
            {
                ListItem item = new ListItem();
                item.Text = DateTime.Now.Year.ToString(mg.cu()) + "年";
                item.Value = DateTime.Now.Year.ToString(mg.cu());
                ddlYears.Items.Add(item);
            }
        }
        #endregion
        #region 显示申请单列表
        /// <summary>
        /// Sends every filter to the query, with the text boxes trimmed. For a DropDownList, Text
        /// returns the selected value, so the four option lists pass values just like the other
        /// lists. A manager item "所有" added as a plain string has "所有" as its value too.
        /// </summary>
        private void gvshow()
        {
            dsinfo = applicationBLL.selectapplicationM(tbStaffid.Text.Trim(), tbName.Text.Trim(), ddlContract.Text, ddlBid.Text, ddlMintenance.Text, ddlPay.Text, ddlYears.SelectedValue, ddlMonth.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // After binding, the list panel is shown and the detail table is hidden. This is how
            // back() returns to the list.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            pnApp.Visible = true;
            tbList.Visible = false;
        }

        #endregion

        #region 查询列表
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        #endregion

        #region 行选定
        /// <summary>
        /// Switches to the detail view for the chosen row and fills it from several queries.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            pnApp.Visible = false;
            tbList.Visible = true;
            BulletedList1.Items.Clear();
            // The iouid is read from the first cell's text, so the grid's first column must show
            // the iouid as plain text. Later methods read it from lbAppiouid.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
                hlPrint.NavigateUrl = "ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one '|'-separated string of file names. For
                    // example, "a.doc|b.pdf" gives two items, and a trailing '|' gives an empty
                    // item.
                    string[] fujian = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fujian.Length; i++)
                    {
                        BulletedList1.Items.Add(fujian[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbPay.Text = dt.Rows[0]["pay"].ToString();
                dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The step count must be in lbCheckerCount before dlCheck.DataBind.
                // dlCheck_ItemDataBound parses it to find the last step.
                lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu());
                dlCheck.DataSource = dsinfo.ds;
                dlCheck.DataBind();
                // Contract "否" with bid "直采" shows the direct-procurement grid. Any other pair
                // shows the item grid. Both set lbBudget.
                if (lbContract.Text == "否" && lbBid.Text == "直采")
                {
                    showDirectprocurement();
                }
                else
                {
                    showAppList();
                }
                gvshowpay();
                // Each link is hidden first and shown only when its related records exist, so a
                // link left over from an earlier selection does not stay visible.
                hlbid.Visible = false;
                // The bid link needs bid "竞争性采购" and at least one bid-list row.
                if (lbBid.Text == "竞争性采购" && CGBidListBLL.SelectBidlistRows(lbAppiouid.Text) > 0)
                {
                    hlbid.NavigateUrl = "/cg/show/bid/BidView.aspx?iouid=" + lbAppiouid.Text;
                    hlbid.Visible = true;
                }

                hlcontacts.Visible = false;
                hlpm.Visible = false;
                hlpmcheck.Visible = false;
                // When contract is "是", the contract, details and check links are each tested
                // separately. Any of them can appear without the others.
                if (lbContract.Text == "是")
                {
                    if (CGContractBLL.SelectRows(lbAppiouid.Text) > 0)
                    {
                        hlcontacts.NavigateUrl = "/cg/show/contract/ContractView.aspx?iouid=" + lbAppiouid.Text;
                        hlcontacts.Visible = true;
                    }
                    dsinfo = PmdetailsBLL.selectPmdetails(lbAppiouid.Text);
                    if (dsinfo.strException == null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            hlpm.NavigateUrl = "/cg/show/pm/PmView.aspx?iouid=" + lbAppiouid.Text;
                            hlpm.Visible = true;
                        }
                    }
                    dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
                    if (dsinfo.strException == null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            hlpmcheck.NavigateUrl = "/cg/show/pm/PmCheckView.aspx?iouid=" + lbAppiouid.Text;
                            hlpmcheck.Visible = true;
                        }
                    }
                }
                hlmaintenance.Visible = false;
                // The maintenance link is checked for any maintenance value other than "否" or
                // blank.
                if (lbMaintenance.Text != "否" && !string.IsNullOrWhiteSpace(lbMaintenance.Text))
                {
                    dsinfo = MaintenancedetailsBLL.selectMaintenancedetails(lbAppiouid.Text);
                    if (dsinfo.strException == null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            hlmaintenance.NavigateUrl = "/cg/show/maintenance/MaintenanceView.aspx?iouid=" + lbAppiouid.Text;
                            hlmaintenance.Visible = true;
                        }
                    }

                }
                // Delete appears only when the "采购" permission check returns "t" and the state is
                // one of the four listed states. Every other state hides it.
                if (lsPBLL.SelectPermissionStaff(mg.mgid, "采购") == "t")
                {
                    if (lbState.Text == "待审核" || lbState.Text == "审核中" || lbState.Text == "审核未通过" || lbState.Text == "待审批")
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
        #endregion

        #region 行绑定
        /// <summary>
        /// The hover script keeps the row's old background in a page-level variable c, and
        /// onmouseout restores it.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //当事件发生在GridView数据行上面时
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //当鼠标停留时更改背景色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
        #region 下载附件
        /// <summary>
        /// Downloads the clicked file from the folder GetCgPath gives for the current iouid. It
        /// relies on lbAppiouid still holding the selected application.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
        }
        #endregion
        /// <summary>
        /// Request-validation failures, such as markup typed into a filter box, get a short message
        /// with a back link. ClearError stops further error handling. Other errors go on as usual.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        #region 行退出
        protected void btBack_Click(object sender, EventArgs e)
        {
            back();
        }
        /// <summary>
        /// Clears the detail labels, rebinds the list through gvshow (which swaps the panels back),
        /// and unbinds the check list and item grid.
        /// </summary>
        private void back()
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
        #endregion

        #region 显示采购物品列表
        /// <summary>
        /// Adds up the "total" column as doubles to get the budget. For example, totals 100.5 and
        /// 20 give "120.5". With no rows, the panels and lbBudget are left as they were.
        /// </summary>
        private void showAppList()
        {
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }
                lbBudget.Text = total.ToString(mg.cu());
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();
                plAppList.Visible = true;
                plDirectprocurement.Visible = false;
            }
        }

        /// <summary>
        /// Same query and sum as showAppList, but binds the direct-procurement grid and shows its
        /// panel instead.
        /// </summary>
        private void showDirectprocurement()
        {
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }
                lbBudget.Text = total.ToString(mg.cu());
                gvDirectprocurement.DataSource = dsinfo.ds;
                gvDirectprocurement.DataBind();
                plAppList.Visible = false;
                plDirectprocurement.Visible = true;
            }
        }
        #endregion
        #region 审核流程显示
        /// <summary>
        /// Builds each check step's text from the decision label. Image1, the connector above the
        /// step, is set only after the first item. Decided steps show shixian.png and pending steps
        /// show xuxian.png. An unlisted decision leaves the text empty.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string checknote = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the end panel are reset for every item. Only the last decided step turns
            // them on.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    checknote = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) checknote += "审核留言：" + lbchecknote.Text + " ";
                    checknote += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    // The last step has ItemIndex equal to count minus one. With lbCheckerCount
                    // "3", item 2 is last, so a decided step there shows the closing image and
                    // panel.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    checknote = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) checknote += "审批留言：" + lbchecknote.Text + " ";
                    checknote += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending steps never get the end marker, even when last, because the flow is not
                // finished.
                case "待审核":
                    checknote = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    checknote = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    checknote = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) checknote += "审核留言：" + lbchecknote.Text + " ";
                    checknote += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    checknote = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) checknote += "审批留言：" + lbchecknote.Text + " ";
                    checknote += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    checknote = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) checknote += "说明：" + lbchecknote.Text + " ";
                    checknote += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = checknote;
        }
        #endregion
        #region 显示付款
        /// <summary>
        /// Binds the payment grid even when it is empty, so rows from an earlier selection are
        /// cleared. The panel shows only when there is at least one payment.
        /// </summary>
        private void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
            if(dsinfo.ds.Tables[0].Rows.Count>0)
            {
                plPay.Visible = true;
            }
            else
            {
                plPay.Visible = false;
            }
        }
        #endregion
        /// <summary>
        /// A new department rebuilds the manager list and rebinds the list through ViewManager.
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewManager();
        }
        /// <summary>
        /// Rebuilds ddlManager for the current user and department, then always rebinds the grid.
        /// If both permission lookups fail or return nothing, the list stays empty and gvshow gets
        /// an empty manager value.
        /// </summary>
        private void ViewManager()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            ddlManager.Items.Clear();
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // A single category row with role "采购" limits the manager filter to the user
                    // alone, shown as "id name".
                    if (dsinfo.ds.Tables[0].Rows.Count == 1 && dsinfo.ds.Tables[0].Rows[0]["role"].ToString() == "采购")
                    {
                        ddlManager.Items.Clear();
                        ListItem item = new ListItem();
                        item.Text = mg.mgid + " " + mg.mgname;
                        item.Value = mg.mgid;
                        ddlManager.Items.Add(item);
                    }
                    else
                    {
                        // Otherwise every "采购" staff member of the selected department is listed.
                        // Inserting "所有" at index 0 makes it the default selection.
                        dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                        if (dsinfo.strException == null)
                        {
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                                {
                                    ListItem item = new ListItem();
                                    item.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                                    item.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                                    ddlManager.Items.Add(item);
                                }
                            }
                        }
                        ddlManager.Items.Insert(0, "所有");
                    }
                }
                else
                {
                    // Users without category rows but with "采购" permission get the same department
                    // staff list, headed by "所有".
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException == null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            ddlManager.Items.Clear();
                            dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                            if (dsinfo.strException == null)
                            {
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                                    {
                                        ListItem item = new ListItem();
                                        item.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                                        item.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                                        ddlManager.Items.Add(item);
                                    }
                                }
                            }
                            ddlManager.Items.Insert(0, "所有");
                        }
                    }
                }
            }
            gvshow();
        }
        /// <summary>
        /// Deletes in order: first the item rows, then the attachment files, then the application
        /// record. Any failed step stops with an alert, and the steps already done stay done.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            trinfo = applicationBLL.delApplistIouid(lbAppiouid.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (BulletedList1.Items.Count > 0)
            {
                for (int i = 0; i < BulletedList1.Items.Count; i++)
                {
                    // Attachment paths are built from filemappath plus "cg\application\" and the
                    // listed file name. Files that do not exist are skipped.
                    string address = lspub.filemappath() + @"cg\application\" + BulletedList1.Items[i].Text;
                    if (File.Exists(address))
                    {
                        File.Delete(address);
                    }
                }
            }
            trinfo = applicationBLL.delapplication(lbAppiouid.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Returns to the list and rebinds it, so the deleted application no longer appears.
            back();
        }
    }
}
