/*
 * Shows one procurement application that was entered after the fact, chosen by the Iouid query
 * value, so a finance reviewer can approve it or send it back. Page_Load checks the session
 * operator and the "财务管理" permission, then stores the Iouid in lbAppiouid, and every later query
 * and handler reads its key from that label. ViewApp fills the application, line-item, bid,
 * contract, payment-plan, acceptance, audit, payment and review-history sections. Approval moves
 * the bid, acceptance, contract, application and payment records forward in order and writes a
 * review record; a return resets the application state and records the reason, and both then call
 * ViewApp again.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cwgl
{
    public partial class SupplementCheckViewM : System.Web.UI.Page
    {
        //CG权限表
        readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();

        //CG申请
        readonly CGApplication ApplicationBLL = new CGApplication();
        //投标
        readonly CGBidlist BidListBLL = new CGBidlist();
        //合同
        readonly CGContract ContractBLL = new CGContract();

        //验收表
        readonly CGPmCheck PmCheckBLL = new CGPmCheck();

        //验收登记表
        readonly CGPmlist PmListBLL = new CGPmlist();

        //监理审计
        readonly CGAudit CGAuditBLL = new CGAudit();

        /// <summary>
        /// Reads the review history shown in dtlCheckList and inserts one review record on each
        /// approval or return.
        /// </summary>
        readonly CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();

        /// <summary>
        /// Supplies the payment-plan rows bound to GridView2 and the planned total that BtSubClick
        /// compares with the amount already paid.
        /// </summary>
        readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();

        /// <summary>
        /// Used here only through DownFile, which gets the application key, a file name and this
        /// page.
        /// </summary>
        readonly CgClass CgC = new CgClass();


        /// <summary>
        /// Supplies the gvPay rows, marks single payments complete and returns the total paid for
        /// the application.
        /// </summary>
        readonly CGPay PayBLL = new CGPay();
        //返回数据集
        DataSetInfo dsinfo = new DataSetInfo();

        //返回结构
        TransitInfo trinfo = new TransitInfo();

        //操作员
        Mg mg = new Mg();

        /// <summary>
        /// All loading happens on the first request only; on postbacks the labels keep their values
        /// through view state, and the handlers rely on lbAppiouid.Text still holding the key.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // If the operator lacks the finance permission, a startup alert is shown and the
                // browser is sent to the application list; the return skips ViewApp, so no data is
                // loaded.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        return;
                    
                }
                // A missing or blank Iouid sends the user back to Supplement.aspx, because every
                // section below is queried by this key.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
                ViewApp();
            }

        }



        /// <summary>
        /// Rebuilds the whole page from the database and is called after approval or return as
        /// well, so button visibility follows the new state; blApp is cleared first so repeated
        /// calls do not duplicate the attachment list.
        /// </summary>
        private void ViewApp()
        {
            tbList.Visible = true;
            blApp.Items.Clear();
            dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            // A non-null StrException means the BLL call failed; its text is shown in an alert and
            // none of the other sections are loaded.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no matching application row nothing else is filled in, and controls keep their
            // markup or previous visibility.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names separated by '|'; for example
                    // "a.pdf|b.doc" gives two list items, each of which BlFujianClick can download
                    // by its text.
                    var s2 = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < s2.Length; i++)
                    {
                        blApp.Items.Add(s2[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbFunds.Text = dt.Rows[0]["funds"].ToString();
                // The action buttons and Panel1 appear only while the application state is exactly
                // "补录待复核" (ordinal comparison); after an approval or return changes the state, the
                // next ViewApp hides them.
                if (string.Equals(dt.Rows[0]["state"].ToString(), "补录待复核", StringComparison.Ordinal))
                {
                    //同意
                    btEditBid.Visible = true;
                    btEditContact.Visible = true;
                    btEditPmCheck.Visible = true;
                    btEditPay.Visible = true;
                    btSub.Visible = true;
                    btReturn.Visible = true;
                    Panel1.Visible = true;
                }
                else
                {
                    btEditBid.Visible = false;
                    btEditContact.Visible = false;
                    btEditPmCheck.Visible = false;
                    btEditPay.Visible = false;
                    btSub.Visible = false;
                    btReturn.Visible = false;
                    Panel1.Visible = false;
                }
                // These loaders each query by the same key on their own, and ViewBid reassigns the
                // shared dsinfo field, so dsinfo is loaded again below before the review list is
                // bound.
                ShowAppList();
                ViewBid();
                ViewContract();
                ViewPmCheck();
                GvShowPay();
                dsinfo = CgSupplementCheckBLL.SelectList(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                dtlCheckList.DataSource = dsinfo.Ds.Tables[0];
                dtlCheckList.DataBind();
                Panel1.Visible = true;
            }

        }

        /// <summary>
        /// Handles only request-validation failures, such as markup-like text posted in the
        /// return-reason box: it writes a message with a back link and clears the error so it does
        /// not spread further, and any other exception is left unhandled.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            var exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }


        protected void BtBackClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckM.aspx");
        }

        /// <summary>
        /// The budget label shows the plan sum for the application; plAppList is made visible when
        /// line items exist but is never hidden here.
        /// </summary>
        private void ShowAppList()
        {
            lbBudget.Text = ApplicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            gvAppList.DataSource = ApplicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
            if (gvAppList.Rows.Count > 0)
            {
                plAppList.Visible = true;
            }

        }


        /// <summary>
        /// BtSubClick reads the first cell of each gvPay row as the payment identifier, so the
        /// column order in the grid markup matters.
        /// </summary>
        private void GvShowPay()
        {
            gvPay.DataSource = PayBLL.SelectPay(lbAppiouid.Text);
            gvPay.DataBind();
        }
        /// <summary>
        /// Only the first bid row is shown; blBid and blWin are cleared before they are filled so a
        /// reload does not append duplicates.
        /// </summary>
        private void ViewBid()
        {
            dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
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
                    var s2 = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < s2.Length; i++)
                    {
                        blBid.Items.Add(s2[i]);
                    }
                }
                // The bid website value is used directly as the link target.
                hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWin.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    var s2 = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < s2.Length; i++)
                    {
                        blWin.Items.Add(s2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the bulleted attachment lists; e.Index selects the clicked item, and its text
        /// is the file name passed with the application key to DownFile.
        /// </summary>
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            var bl = (BulletedList)sender;
            if (bl != null)
            {
                CgC.DownFile(lbAppiouid.Text, bl.Items[e.Index].Text, this.Page);
            }
        }

        /// <summary>
        /// Only the first contract row is used; with no contract, the contract labels and the
        /// payment-plan grid stay unfilled.
        /// </summary>
        private void ViewContract()
        {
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
                    // BtSubClick reads this value: when it is "是", approval also decides the
                    // acceptance state.
                    lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                    LbFixedPrice.Text = dt.Rows[0]["fixedprice"].ToString();
                    LbAudit.Text = dt.Rows[0]["audit"].ToString();
                    blCon.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        var s2 = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (var i = 0; i < s2.Length; i++)
                        {
                            blCon.Items.Add(s2[i]);
                        }
                    }
                    lbPrice.Text = dt.Rows[0]["price"].ToString();
                    lbSignname.Text = dt.Rows[0]["signname"].ToString();
                    lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                    lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                    // The payment plan is loaded only when a contract row exists.
                    ViewPrice();
             
            }
        }

        /// <summary>
        /// The acceptance attachment name becomes the link text, which LbtCheckClick later uses as
        /// the file to download; audit data is loaded only when an acceptance record exists.
        /// </summary>
        private void ViewPmCheck()
        {
            var dt = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                divPmCheck.Visible = true;
                lbCheckDate.Text = dt.Rows[0]["checkdate"].ToString();
                lbCheck.Text = dt.Rows[0]["state"].ToString();
                lbtCheck.Text = dt.Rows[0]["attachment"].ToString();
                lbtProjectChange.Text = dt.Rows[0]["projectchange"].ToString();
                lbFinalPrice.Text = dt.Rows[0]["finalprice"].ToString();
                ViewAudit();
            }
            else
            {
                divPmCheck.Visible = false;
            }

        }

        /// <summary>
        /// Shows the first audit row; the attachment name becomes LbtAudit's text for
        /// LbtAuditClick.
        /// </summary>
        private void ViewAudit()
        {
            var dt = CGAuditBLL.Select(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                LbAuditDate.Text = dt.Rows[0]["auditdate"].ToString();
                LbtAudit.Text = dt.Rows[0]["attachment"].ToString();
                LbAuditPrice.Text = dt.Rows[0]["auditprice"].ToString();
            }
        }

        /// <summary>
        /// One handler serves the four edit buttons and chooses the target by control ID, passing
        /// the current key; any other ID does nothing.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            var bt = (Button)sender;
            if (bt != null)
            {
                switch (bt.ID)
                {
                    case "btEditBid":
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact":
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck":
                        Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPay":
                        Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                }
            }
        }

        /// <summary>
        /// 报账复核通过
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSubClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // Approval first sets the bid to "签订合同", then works out the state that the contract
            // and application will both receive.
            mg = (Mg)Session["mg"];
            //0、修改项目中标状态变为"签订合同"
            trinfo = BidListBLL.UpdateBidList(lbAppiouid.Text, "签订合同");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // stateCheck stays "签订合同" unless the contract requires acceptance and the acceptance
            // record holds one of the two supplementary results; for example, checkstate "是" with
            // "补录验收合格" turns the record into "验收合格" and stateCheck into "验收合格", and any other
            // acceptance state leaves both unchanged.
            var stateCheck = "签订合同";
            if (string.Equals(lbCheckState.Text, "是", StringComparison.Ordinal))
            {
                var statePmc = PmCheckBLL.GetState(lbAppiouid.Text);
                switch (statePmc)
                {
                    case "补录验收合格":
                        PmCheckBLL.UpState("验收合格", lbAppiouid.Text);
                        stateCheck = "验收合格";
                        break;
                    case "补录验收不合格":
                        PmCheckBLL.UpState("验收不合格", lbAppiouid.Text);
                        stateCheck = "验收不合格";
                        break;
                }
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            // A registration row with state "项目实施" is inserted only when no acceptance result was
            // reached; once accepted or rejected, the insert is skipped.
            if (string.Equals(stateCheck, "签订合同", StringComparison.Ordinal))
            {
                trinfo = PmListBLL.Ins(lbAppiouid.Text, lbTitle.Text, "项目实施", mg.MgId, mg.MgName);
            }

            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //1、修改合同状态
            trinfo = ContractBLL.Up1(lbAppiouid.Text, stateCheck);
            // Contract and application both receive the same stateCheck, so they end in matching
            // states; a failure at any checked step returns at once, and earlier updates stay in
            // place.
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //2、修改CG表状态
            trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, stateCheck);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //判断并处理分阶段付款的情况
            if (gvPay.Rows.Count > 0)
            {
                // Every payment row shown in gvPay is marked "完成", keyed by its first cell; the
                // loop stops at the first error, so rows before it stay updated.
                for (var i = 0; i < gvPay.Rows.Count; i++)
                {
                    //将付款表的进度改变
                    trinfo = PayBLL.UpdatePay(gvPay.Rows[i].Cells[0].Text, "完成");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // Only for applications flagged with a payment plan: the pay flag is set only once the
            // total paid reaches the planned sum; for example, 8000 paid against 10000 planned
            // changes nothing, while 10000 paid calls UpdateStatePay with "是".
            if (ApplicationBLL.GetPayPlan(lbAppiouid.Text) == "是")
            {
                var sumPrice = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
                //付款计划需要全部付致才能完结合同
                if (PayBLL.GetPaySum(lbAppiouid.Text) >= sumPrice)
                {
                    trinfo = ApplicationBLL.UpdateStatePay(lbAppiouid.Text, stateCheck, "是");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            // Records who approved, in the reviewer role, with an empty reason; the following
            // ViewApp shows the new state and review history.
            trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "复核人员", "复核通过", "");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewApp();

        }


        /// <summary>
        /// Changes no data; it only emits a script that calls showDialog on the rendered page to
        /// open the return-reason input, whose submit is handled by BtReturnSubClick.
        /// </summary>
        protected void BtReturnClick(object sender, EventArgs e)
        {
            const string script = "\r\n                    <script type='text/javascript'>\r\n                        showDialog();\r\n                    </script>";
            ClientScript.RegisterStartupScript(this.GetType(), "ShowPopupScript", script);
        }

        /// <summary>
        /// 报账复核退回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtReturnSubClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            // A return needs a non-blank reason of at most 200 characters; without one, nothing is
            // changed.
            mg = (Mg)Session["mg"];
            //退回原因
            if (string.IsNullOrWhiteSpace(tbRetrun.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写退回原因。')</script>");
                return;
            }
            // Length is measured before Trim, so leading and trailing spaces count toward the 200
            // limit even though the stored reason is trimmed.
            if (tbRetrun.Text.Length > 200)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('退回原因限定200字以内。')</script>");
                return;
            }
            //修改状态
            trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录退回");
            // The application is set to "补录退回" before the review record is written; if that insert
            // fails, the state change stays.
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //写项目流水表
            trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "复核人员", "复核退回", tbRetrun.Text.Trim());
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewApp();
        }
        /// <summary>
        /// 查看附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtCheckClick(object sender, EventArgs e)
        {
            // The link text, set by ViewPmCheck, is the acceptance attachment's file name.
            var lb = (LinkButton)sender;
            if (lb != null)
            {
                CgC.DownFile(lbAppiouid.Text, lb.Text, this.Page);
            }
        }

        /// <summary>
        /// Binds the payment plan rows for the contract section; called only from ViewContract.
        /// </summary>
        private void ViewPrice()
        {
            GridView2.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView2.DataBind();
        }

        /// <summary>
        /// Gives each cell an equal share of the row width using integer division, so the shares
        /// can total under 100%; for example, 7 cells get 100 / 7 = 14% each, 98% in all.
        /// </summary>
        protected void GvAppListRowCreated(object sender, GridViewRowEventArgs e)
        {

            e.Row.Style.Add("word-break", "overflow-wrap");
            var cellWith = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {

                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWith.ToString(mg.Cu()) + "%");

            }
        }
        /// <summary>
        /// 监理审批附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtAuditClick(object sender, EventArgs e)
        {
            // Downloads the audit attachment named by the link text that ViewAudit set.
            var lb = (LinkButton)sender;
            if (lb != null)
            {
                CgC.DownFile(lbAppiouid.Text, lb.Text, this.Page);
            }

        }
    }
}
