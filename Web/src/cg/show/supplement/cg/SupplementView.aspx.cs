/*
 * Shows one supplementary procurement record read-only, selected by the `Iouid` query value. It
 * covers the application, budget lines, bid, contract with payment plan, performance check with
 * settlement audit, and the review history. On the first request `Page_Load` checks the session
 * and the "采购" permission, then stores the id in `lbAppiouid`. `ViewApp` then fills every section
 * in turn, and later handlers read the id back from that label. While the record's state is "补录编辑"
 * or "补录退回", edit buttons send the user to the section editors. In the same states a submit button
 * moves the record to "补录待审核" and logs the request. Attachment names are stored as '|'-separated
 * lists and downloaded by name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cg
{
    public class SupplementView : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlTable tbList;
        protected HyperLink hlPrint;
        protected Label lbTitle;
        protected Label lbAppiouid;
        protected Label lbBudget;
        protected Label lbStaffid;
        protected Label lbStaff;
        protected Label lbApplicationdate;
        protected Label lbBid;
        protected Label lbContract;
        protected Label lbMaintenance;
        protected Label lbFunds;
        protected Label lbState;
        protected Label lbFujian;
        protected BulletedList blApp;
        protected Panel plAppList;
        protected GridView gvAppList;
        protected Button btEditBid;
        protected Label BidTiTle;
        protected Label lbBidagent;
        protected Label lbContacts;
        protected Label lbBidagenttel;
        protected Label lbBidagentemail;
        protected Label lbBidnoticeid;
        protected BulletedList blBid;
        protected HyperLink hlBidWeb;
        protected Label lbBiddatestar;
        protected Label lbBidopendate;
        protected Label lbWinbider;
        protected Label lbWinbidprice;
        protected BulletedList blWin;
        protected Button btEditContact;
        protected Label lbContractTitle;
        protected Label lbOtherid;
        protected Label lbCompany;
        protected Label lbBusinesslicense;
        protected Label lbConsigner;
        protected Label lbLiaison;
        protected Label lbTel;
        protected Label lbEmail;
        protected Label lbAddress;
        protected Label lbDepositbank;
        protected Label lbBankaccount;
        protected BulletedList blCon;
        protected Label lbPrice;
        protected Label LbFixedPrice;
        protected GridView GridView2;
        protected Label lbSignname;
        protected Label lbCheckState;
        protected Label LbAudit;
        protected Label lbSigndate;
        protected Label lbEnddate;
        protected HtmlGenericControl divPmCheck;
        protected Button btEditPmCheck;
        protected Label lbFinalPrice;
        protected Label lbCheckDate;
        protected Label lbCheck;
        protected LinkButton lbtCheck;
        protected LinkButton lbtProjectChange;
        protected Label LbAuditPrice;
        protected Label LbAuditDate;
        protected LinkButton LbtAudit;
        protected DataList dtlCheckList;
        protected Button btSub;
        protected Button btBack;

        /// <summary>
        /// Business objects are created per request; `dsinfo` and `trinfo` are reused across calls
        /// and checked through `StrException`.
        /// </summary>
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CgPayPlan
            CgPayPlanBLL = new CG.BLL.CgPayPlan();

        private readonly CG.BLL.CgSupplementCheck
            CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();

        private readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        ///     页面加载。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 验证权限

            // All loading happens on the first request only; later postbacks keep what was
            // rendered.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Users without the "采购" permission get an alert and are sent to the application
                // page before any data is read.
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                // A missing or blank `Iouid` both end in the same alert and a redirect back to
                // `Supplement.aspx`.
                if (Request.QueryString["Iouid"] != null)
                {
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        lbAppiouid.Text = Request.QueryString["Iouid"];
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }

                ViewApp();
            }

            #endregion
        }

        /// <summary>
        ///     查看项目申请单。
        /// </summary>
        private void ViewApp()
        {
            tbList.Visible = true;
            blApp.Items.Clear();
            // The application row is the root of the page. If no row is found, none of the other
            // sections are loaded.
            dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dtapp = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dtapp.Rows[0]["staffid"].ToString();
                lbStaff.Text = dtapp.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dtapp.Rows[0]["applicationdate"].ToString();
                lbState.Text = dtapp.Rows[0]["state"].ToString();
                lbTitle.Text = dtapp.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                lbFunds.Text = dtapp.Rows[0]["funds"].ToString();
                // Attachment names are split on '|', e.g. "a.pdf|b.doc" becomes two list items;
                // with none, the attachment label is hidden.
                if (!string.IsNullOrWhiteSpace(dtapp.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    var strfj = dtapp.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strfj.Length; i++)
                        blApp.Items.Add(strfj[i]);
                }
                else
                    lbFujian.Visible = false;

                lbContract.Text = dtapp.Rows[0]["contract"].ToString();
                lbBid.Text = dtapp.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dtapp.Rows[0]["maintenance"].ToString();
                // Editing and submitting are offered only while the record is still being entered
                // or has been sent back; every other state renders the page read-only.
                if (string.Equals(dtapp.Rows[0]["state"].ToString(), "补录编辑", StringComparison.Ordinal) ||
                    string.Equals(dtapp.Rows[0]["state"].ToString(), "补录退回", StringComparison.Ordinal))
                {
                    btEditBid.Visible = true;
                    btEditContact.Visible = true;
                    btEditPmCheck.Visible = true;
                    btSub.Visible = true;
                }
                else
                {
                    btEditBid.Visible = false;
                    btEditContact.Visible = false;
                    btEditPmCheck.Visible = false;
                    btSub.Visible = false;
                }

                // Sections load in a fixed order. The bid, contract and check steps each overwrite
                // `dsinfo` or read their own tables, so the review list is fetched last with a
                // fresh query.
                ShowAppList();

                ViewBid();
                ViewContract();
                ViewPmCheck();
                dsinfo = CgSupplementCheckBLL.SelectList(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                dtlCheckList.DataSource = dsinfo.Ds.Tables[0];
                dtlCheckList.DataBind();
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            var ex = Server.GetLastError();
            // Handles only request-validation failures by writing a message with a back link and
            // clearing the error; any other exception is left to the normal error handling.
            var httpexception = HttpContext.Current.Server.GetLastError() as HttpRequestValidationException;
            if (httpexception != null)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        ///     返回。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtBackClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }

        /// <summary>
        ///     显示项目预算。
        /// </summary>
        private void ShowAppList()
        {
            // The budget label shows the summed plan amount for the application, and the grid
            // lists its budget lines.
            lbBudget.Text = ApplicationBLL.GetPlanSum(lbAppiouid.Text).ToString(mg.Cu());
            gvAppList.DataSource = ApplicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
            // The budget panel is made visible only when there is at least one line.
            if (gvAppList.Rows.Count > 0)
            {
                plAppList.Visible = true;
            }
        }

        private void ViewBid()
        {
            dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Only the first bid row is shown; the bid document and winning-bid attachments each
            // fill their own list from '|'-separated names.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                var dt = dsinfo.Ds.Tables[0];
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                blBid.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    var strfj = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < strfj.Length; i++)
                        blBid.Items.Add(strfj[i]);
                }

                hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWin.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    var strfj = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < strfj.Length; i++)
                        blWin.Items.Add(strfj[i]);
                }
            }
        }

        /// <summary>
        ///     附件列表事件。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            // Shared click handler for the attachment lists. The clicked item's text is the file
            // name, fetched from the folder named by the `iouid` query value (query keys match
            // regardless of case).
            if (sender is BulletedList bl)
                CgC.DownFile(Request.QueryString["iouid"], bl.Items[e.Index].Text, Page);
        }

        #region 合同

        private void ViewContract()
        {
            // Shows the first contract row if one exists, and only then loads the payment plan
            // through `ViewPrice`.
            var dt = ContractBLL.Select(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                lbContractTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbLiaison.Text = dt.Rows[0]["liaison"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                blCon.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    var strfj = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < strfj.Length; i++)
                        blCon.Items.Add(strfj[i]);
                }

                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                LbFixedPrice.Text = dt.Rows[0]["fixedprice"].ToString();
                LbAudit.Text = dt.Rows[0]["audit"].ToString();
                ViewPrice();
            }
        }

        #endregion

        #region 履约情况

        /// <summary>
        ///     履约情况查询
        /// </summary>
        private void ViewPmCheck()
        {
            // The performance-check block is shown only when a check row exists, and settlement
            // audit data is loaded only in that case.
            var dt = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                divPmCheck.Visible = true;
                lbCheckDate.Text = dt.Rows[0]["checkdate"].ToString();
                lbCheck.Text = dt.Rows[0]["state"].ToString();
                // The link texts here hold attachment file names that `LbtCheckClick` later
                // downloads.
                lbtCheck.Text = dt.Rows[0]["attachment"].ToString();
                lbtProjectChange.Text = dt.Rows[0]["projectchange"].ToString();
                lbFinalPrice.Text = dt.Rows[0]["finalprice"].ToString();
                ViewAudit();
            }
            else
                divPmCheck.Visible = false;
        }

        #endregion

        #region 结算审核资料

        private void ViewAudit()
        {
            // Fills the settlement date, attachment name and audited price from the first audit
            // row; with no rows the labels keep their previous text.
            var dt = CGAuditBLL.Select(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                LbAuditDate.Text = dt.Rows[0]["auditdate"].ToString();
                LbtAudit.Text = dt.Rows[0]["attachment"].ToString();
                LbAuditPrice.Text = dt.Rows[0]["auditprice"].ToString();
            }
        }

        #endregion

        /// <summary>
        ///     编辑。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtEditClick(object sender, EventArgs e)
        {
            // One handler serves all three edit buttons, choosing the editor page by button ID and
            // passing the current id along.
            if (sender is Button bt)
                switch (bt.ID)
                {
                    case "btEditBid":
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact":
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck":
                        Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                }
        }

        /// <summary>
        ///     提交。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtSubClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Moves the application to "补录待审核" first, then records a "申请审核" entry by this user in
            // the role "采购人员". Each step stops with an alert if its call reports an exception.
            trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录待审核");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "采购人员", "申请审核", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Reloading the record makes the new state hide the edit and submit buttons and shows
            // the new review entry.
            ViewApp();
        }

        private void ViewPrice()
        {
            // Binds the contract's payment plan, read by the same id, to `GridView2`.
            GridView2.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView2.DataBind();
        }

        protected void LbtCheckClick(object sender, EventArgs e)
        {
            if (sender is LinkButton lb)
                CgC.DownFile(Request.QueryString["iouid"], lb.Text, Page);
        }

        /// <summary>
        ///     处理表格行
        /// </summary>
        protected void GvAppListRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives every cell the same whole-percent width, e.g. 6 cells get 16%
            // each.
            var colSize = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", $"width:{colSize.ToString(mg.Cu())}%");
        }

        protected void LbtAuditClick(object sender, EventArgs e)
        {
            if (sender is LinkButton lb)
                CgC.DownFile(Request.QueryString["iouid"], lb.Text, Page);
        }
    }
}
