/*
 * Shows a finance-side review screen for a purchase application that is being filled in after the
 * fact, and lets a reviewer approve it or send it back. On the first request, Page_Load checks the
 * session and the finance permission, then stores the id from the query string in lbAppiouid.
 * ViewApp uses that id to load the application, bid, contract, price plan, payments, acceptance
 * check, audit and review history. The submit and return handlers write new states through the
 * business-layer objects, then call ViewApp again so the page shows the new state. Each handler
 * re-reads the user from Session, because the fields are rebuilt on every request.
 */
using System;
using System.Data;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show.supplement.cw
{
    /// <summary>
    /// Code-behind for the supplement review page; the protected control fields below are matched
    /// by ID to the page markup.
    /// </summary>
    public class SupplementCheckView : System.Web.UI.Page
    {
        /// <summary>
        /// Read-only display controls plus the edit, submit and return buttons; the handlers switch
        /// their visibility according to the application state.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlTable tbList;
        protected System.Web.UI.WebControls.HyperLink hlPrint;
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.Label lbAppiouid;
        protected System.Web.UI.WebControls.Label lbBudget;
        protected System.Web.UI.WebControls.Label lbStaffid;
        protected System.Web.UI.WebControls.Label lbStaff;
        protected System.Web.UI.WebControls.Label lbApplicationdate;
        protected System.Web.UI.WebControls.Label lbBid;
        protected System.Web.UI.WebControls.Label lbContract;
        protected System.Web.UI.WebControls.Label lbMaintenance;
        protected System.Web.UI.WebControls.Label lbFunds;
        protected System.Web.UI.WebControls.Label lbState;
        protected System.Web.UI.WebControls.Label lbFujian;
        protected System.Web.UI.WebControls.BulletedList blApp;
        protected System.Web.UI.WebControls.Panel plAppList;
        protected System.Web.UI.WebControls.GridView gvAppList;
        protected System.Web.UI.WebControls.Button btEditBid;
        protected System.Web.UI.WebControls.Label BidTiTle;
        protected System.Web.UI.WebControls.Label lbBidagent;
        protected System.Web.UI.WebControls.Label lbContacts;
        protected System.Web.UI.WebControls.Label lbBidagenttel;
        protected System.Web.UI.WebControls.Label lbBidagentemail;
        protected System.Web.UI.WebControls.Label lbBidnoticeid;
        protected System.Web.UI.WebControls.BulletedList blBid;
        protected System.Web.UI.WebControls.HyperLink hlBidWeb;
        protected System.Web.UI.WebControls.Label lbBiddatestar;
        protected System.Web.UI.WebControls.Label lbBidopendate;
        protected System.Web.UI.WebControls.Label lbWinbider;
        protected System.Web.UI.WebControls.Label lbWinbidprice;
        protected System.Web.UI.WebControls.BulletedList blWin;
        protected System.Web.UI.WebControls.Button btEditContact;
        protected System.Web.UI.WebControls.Label lbContractTitle;
        protected System.Web.UI.WebControls.Label lbOtherid;
        protected System.Web.UI.WebControls.Label lbCompany;
        protected System.Web.UI.WebControls.Label lbBusinesslicense;
        protected System.Web.UI.WebControls.Label lbConsigner;
        protected System.Web.UI.WebControls.Label lbLiaison;
        protected System.Web.UI.WebControls.Label lbTel;
        protected System.Web.UI.WebControls.Label lbEmail;
        protected System.Web.UI.WebControls.Label lbAddress;
        protected System.Web.UI.WebControls.Label lbDepositbank;
        protected System.Web.UI.WebControls.Label lbBankaccount;
        protected System.Web.UI.WebControls.BulletedList blCon;
        protected System.Web.UI.WebControls.Label lbPrice;
        protected System.Web.UI.WebControls.Label LbFixedPrice;
        protected System.Web.UI.WebControls.GridView GridView2;
        protected System.Web.UI.WebControls.Label lbSignname;
        protected System.Web.UI.WebControls.Label lbCheckState;
        protected System.Web.UI.WebControls.Label LbAudit;
        protected System.Web.UI.WebControls.Label lbSigndate;
        protected System.Web.UI.WebControls.Label lbEnddate;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPmCheck;
        protected System.Web.UI.WebControls.Button btEditPmCheck;
        protected System.Web.UI.WebControls.Label lbFinalPrice;
        protected System.Web.UI.WebControls.Label lbCheckDate;
        protected System.Web.UI.WebControls.Label lbCheck;
        protected System.Web.UI.WebControls.LinkButton lbtCheck;
        protected System.Web.UI.WebControls.LinkButton lbtProjectChange;
        protected System.Web.UI.WebControls.Label LbAuditPrice;
        protected System.Web.UI.WebControls.Label LbAuditDate;
        protected System.Web.UI.WebControls.LinkButton LbtAudit;
        protected System.Web.UI.WebControls.Button btEditPay;
        protected System.Web.UI.WebControls.GridView gvPay;
        protected System.Web.UI.WebControls.DataList dtlCheckList;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Button btSub;
        protected System.Web.UI.WebControls.Button btReturn;
        protected System.Web.UI.WebControls.TextBox tbRetrun;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator11;
        protected System.Web.UI.WebControls.LinkButton BtSubmit;

        /// <summary>
        /// Helper used by all three download handlers to send an attachment, identified by
        /// application id and file name, back through this Page.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        /// <summary>
        /// Shared result holder for queries; ViewApp, ViewBid and the history load each overwrite
        /// it, and a non-null StrException means the call failed.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared result holder for updates; every write in the submit and return handlers is
        /// checked through its StrException before the next write runs.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// All loading happens on the first GET only; postbacks rely on the values the controls
        /// kept in view state, including the application id held in lbAppiouid.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A missing "mg" session entry means nobody is logged in, so the user is sent to
                // the site root.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg) Session["mg"];
                // Only staff in the finance category may view; others get an alert and a
                // client-side redirect, and return stops the page from loading data.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // The application id comes only from the "Iouid" query value; a blank or missing
                // value alerts and redirects back to the list instead of loading anything.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
                ViewApp();
            }
        }

        /// <summary>
        /// Reads the application row and fills the header, then calls the section loaders in a
        /// fixed order: ShowAppList, ViewBid, ViewContract (which calls ViewPrice), GvShowPay,
        /// ViewPmCheck (which calls ViewAudit), and finally the review history. It is also called
        /// after a submit or return, to refresh the state shown.
        /// </summary>
        private void ViewApp()
        {
            tbList.Visible = true;
            // The attachment list is cleared first, because ViewApp runs again after postbacks and
            // would otherwise add duplicate items.
            blApp.Items.Clear();
            dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // If the id matches no application row, every section stays as rendered and nothing
            // below runs.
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
                    // Attachments are stored as one '|'-separated string, for example
                    // "a.pdf|b.doc", which becomes two items. Trim only affects the ends of the
                    // whole string, so "a|b|" still produces an empty third item.
                    var atts = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < atts.Length; i++)
                    {
                        blApp.Items.Add(atts[i]);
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
                // Edit, submit and return controls are shown only while the state is "补录待审核"; once
                // a submit or return changes the state, the refreshing ViewApp call hides them.
                if (dt.Rows[0]["state"].ToString() == "补录待审核")
                {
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

                // The section loaders overwrite dsinfo, so the code below only uses its local dt
                // and re-queries dsinfo for the history list.
                ShowAppList();
                ViewBid();
                ViewContract();
                GvShowPay();
                ViewPmCheck();
                // The review history list is bound last. If this query fails, the sections above
                // are already filled and only the history is missing.
                dsinfo = CgSupplementCheckBLL.SelectList(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                dtlCheckList.DataSource = dsinfo.Ds.Tables[0];
                dtlCheckList.DataBind();

                Panel1.Visible = true;
            }
        }

        /// <summary>
        /// Handles only request-validation failures, meaning posted text the framework flags as
        /// markup. It writes a short message with a back link and clears the error so it goes no
        /// further; any other exception passes through unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            var lastErr = Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheck.aspx");
        }

        /// <summary>
        /// The budget label shows the plan total for the application, and the item list panel is
        /// made visible only when the grid gets at least one row. The panel is never hidden here,
        /// so its default visibility applies when the grid is empty.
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
        /// Fills the bid section from the first bid row. On a query error it alerts and returns,
        /// but ViewApp still goes on to load the later sections.
        /// </summary>
        private void ViewBid()
        {
            dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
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
                // Both bid attachment lists are cleared before they are filled, for the same
                // repeat-call reason as the application list, and they use the same '|' splitting.
                blBid.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    var atts = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < atts.Length; i++)
                    {
                        blBid.Items.Add(atts[i]);
                    }
                }
                hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWin.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    var atts = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < atts.Length; i++)
                    {
                        blWin.Items.Add(atts[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Shared click handler for attachment lists; the clicked item's text is the stored file
        /// name, which is passed with the application id to the download helper.
        /// </summary>
        protected void BlFujianClick(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            var bl = (System.Web.UI.WebControls.BulletedList) sender;
            if (bl != null)
            {
                CgC.DownFile(lbAppiouid.Text, bl.Items[e.Index].Text, this.Page);
            }
        }

        /// <summary>
        /// Fills the contract section from the first row returned. The price plan grid is only
        /// bound when a contract exists, so without a contract GridView2 is left unbound.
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
                // checkstate and fixedprice feed later decisions: BtSubClick maps "是" in
                // lbCheckState to an accepted contract, and "否" in LbFixedPrice chooses the
                // non-fixed-price payment page.
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                LbFixedPrice.Text = dt.Rows[0]["fixedprice"].ToString();
                LbAudit.Text = dt.Rows[0]["audit"].ToString();
                blCon.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    var atts = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < atts.Length; i++)
                    {
                        blCon.Items.Add(atts[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();

                ViewPrice();
            }
        }

        /// <summary>
        /// Shared handler for the four edit buttons; it uses the sender's control ID to choose the
        /// supplement page and passes the application id along. An unknown ID does nothing.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            var bt = (System.Web.UI.WebControls.Button) sender;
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
                        // "否" (not fixed-price) goes to SupplementPayB, anything else to
                        // SupplementPay. BtSubClick makes the same choice, so the two must stay in
                        // step.
                        if (LbFixedPrice.Text == "否")
                        {
                            Response.Redirect("SupplementPayB.aspx?Iouid=" + lbAppiouid.Text);
                        }
                        else
                        {
                            Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Approves the supplement. It needs at least one payment row, picks a path by funding
        /// type, writes the state changes in order, then updates every payment row with the final
        /// state.
        /// </summary>
        protected void BtSubClick(object sender, EventArgs e)
        {
            // With no payment rows, the reviewer is alerted and sent to the matching payment entry
            // page. The id is URL-escaped and then JavaScript-string-encoded, because it is placed
            // inside a quoted script literal.
            if (gvPay.Rows.Count == 0)
            {
                if (LbFixedPrice.Text == "否")
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('需要录入付款记录。即将跳转到录入页面。');window.location.href='SupplementPayB.aspx?Iouid=" +
                        System.Web.HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(lbAppiouid.Text)) + "'</script>");
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('需要录入付款记录。即将跳转到录入页面。');window.location.href='SupplementPay.aspx?Iouid=" +
                        System.Web.HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(lbAppiouid.Text)) + "'</script>");
                }

                return;
            }

            // Session is checked again because mg is a fresh default object on each postback; only
            // Page_Load's first-request branch set it before.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg) Session["mg"];

            // "专项支付" funding moves the application to the re-check state "补录待复核" and logs "申请复核".
            // Any other funding completes directly, and the payment rows then get "完成".
            var state = "补录待复核";
            if (lbFunds.Text == "专项支付")
            {
                #region 提交到复核阶段

                //项目状态被修改
                trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, state);
                // Each write is followed by its own error check. A failure stops the later writes,
                // but this method does not revert the ones already made.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //字典状态被修改
                trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "审核人员", "申请复核", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                #endregion
            }
            else
            {
                state = "完成";
                #region 提交到已完成状态

                //招标状态被修改
                trinfo = BidListBLL.UpdateBidList(lbAppiouid.Text, "签订合同");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                //合同状态被修改
                var checkstate = "合同签订";
                // Example: lbCheckState "是" makes both the contract and application state "验收合格";
                // any other value gives "合同签订".
                if (lbCheckState.Text == "是")
                {
                    checkstate = "验收合格";
                }

                trinfo = ContractBLL.Up1(lbAppiouid.Text, checkstate);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                //项目状态被修改
                trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, checkstate);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                //字典状态被修改
                trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "审核人员", "审核通过", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                #endregion
            }

            //付款计划状态修改
            for (var i = 0; i < gvPay.Rows.Count; i++)
            {
                // Cell positions follow the gvPay column order: 0 is the payment key, 6 the
                // amount, 7 the pay method, 8 the recorder and 9 the date, so reordering the grid
                // columns breaks this loop.
                var paystate = gvPay.Rows[i].Cells[9].Text.Trim();
                var payway = string.Empty;
                // A GridView renders empty cells as "&nbsp;", so that text and blank text are both
                // treated as no value. An empty method then stays an empty string, and an empty
                // recorder falls back to "补录".
                if (gvPay.Rows[i].Cells[7].Text.Trim() != "&nbsp;" &&
                    !string.IsNullOrWhiteSpace(gvPay.Rows[i].Cells[7].Text))
                {
                    payway = gvPay.Rows[i].Cells[7].Text.Trim();
                }

                var recorder = "补录";
                if (gvPay.Rows[i].Cells[8].Text.Trim() != "&nbsp;" &&
                    !string.IsNullOrWhiteSpace(gvPay.Rows[i].Cells[8].Text))
                {
                    recorder = gvPay.Rows[i].Cells[8].Text.Trim();
                }

                // Date and amount are parsed from the rendered cell text; Convert throws on text
                // it cannot parse, such as an empty date cell, which leaves the loop with the
                // earlier rows already updated.
                trinfo = PayBLL.Up(gvPay.Rows[i].Cells[0].Text, state,
                    Convert.ToDateTime(gvPay.Rows[i].Cells[9].Text.Trim()),
                    Convert.ToDecimal(gvPay.Rows[i].Cells[6].Text, mg.Cu()), payway, recorder, mg.MgId, mg.MgName,
                    DateTime.Now, DateTime.Now);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            // Reloading shows the new state, hides the edit controls and adds the new history
            // entry.
            ViewApp();
        }

        /// <summary>
        /// Only opens the client-side dialog for the return reason; nothing is saved here. A
        /// showDialog function must exist on the rendered page.
        /// </summary>
        protected void BtReturnClick(object sender, EventArgs e)
        {
            var scriptStr = "\r\n                    <script type='text/javascript'>\r\n                        showDialog();\r\n                    </script>";
            ClientScript.RegisterStartupScript(GetType(), "ShowPopupScript", scriptStr);
        }

        /// <summary>
        /// Sends the supplement back with a reason: it checks the input, sets the application to
        /// "补录退回", and records the reason in the review history.
        /// </summary>
        protected void BtReturnSubClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg) Session["mg"];

            if (string.IsNullOrWhiteSpace(tbRetrun.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('请填写退回原因。')</script>");
                return;
            }

            // Length is counted before trimming, so surrounding spaces count toward the 200 limit;
            // for example, 201 characters are rejected, while the saved text is trimmed.
            if (tbRetrun.Text.Length > 200)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('退回原因限定200字以内。')</script>");
                return;
            }

            //项目状态被修改
            trinfo = ApplicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录退回");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            //字典状态被修改
            trinfo = CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.MgId, mg.MgName, "审核人员", "补录退回",
                tbRetrun.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ViewApp();
        }

        /// <summary>
        /// Business object for the price plan grid. Like the other business fields, it is created
        /// anew on each request.
        /// </summary>
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();

        /// <summary>
        /// Binds the contract price plan. It is only called from ViewContract, so it runs only when
        /// a contract row exists.
        /// </summary>
        private void ViewPrice()
        {
            GridView2.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView2.DataBind();
        }

        private readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();

        /// <summary>
        /// The acceptance-check section is shown only when a check record exists. The audit section
        /// is loaded only in that case, so audit data without a check record is never shown.
        /// </summary>
        private void ViewPmCheck()
        {
            var dt = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                divPmCheck.Visible = true;
                lbCheckDate.Text = dt.Rows[0]["checkdate"].ToString();
                lbCheck.Text = dt.Rows[0]["state"].ToString();
                // The link buttons show the attachment file names; their click handlers download
                // the file whose name is that text.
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

        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();

        /// <summary>
        /// Fills the audit labels from the first row if there is one; with no row, the labels keep
        /// their defaults.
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
        /// Downloads the acceptance-check or project-change file, using the link text as the file
        /// name together with the id kept in lbAppiouid.
        /// </summary>
        protected void LbtCheckClick(object sender, EventArgs e)
        {
            var bl = (System.Web.UI.WebControls.LinkButton) sender;
            if (bl != null)
            {
                CgC.DownFile(lbAppiouid.Text, bl.Text, this.Page);
            }
        }

        /// <summary>
        /// Binds the payment rows whose cells BtSubClick later reads by position, and whose row
        /// count decides whether submitting is allowed.
        /// </summary>
        private void GvShowPay()
        {
            gvPay.DataSource = PayBLL.SelectPay(lbAppiouid.Text);
            gvPay.DataBind();
        }

        /// <summary>
        /// Gives every cell in a row the same percentage width by integer division. For example, 7
        /// columns give 100 / 7 = 14, so each cell is 14% wide and the total is 98%.
        /// </summary>
        protected void GvAppListRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var percent = 100 / e.Row.Cells.Count; //计算列的的宽度百分比
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Reads the id from the query string rather than from the label; query-string lookup in
        /// ASP.NET ignores case, so "iouid" matches the "Iouid" key Page_Load checks.
        /// </summary>
        protected void LbtAuditClick(object sender, EventArgs e)
        {
            var bl = (System.Web.UI.WebControls.LinkButton) sender;
            if (bl != null)
            {
                CgC.DownFile(Request.QueryString["iouid"], bl.Text, this.Page);
            }
        }

        #region 页面初始化

        /// <summary>
        /// The current user is set in Page_Load on the first request and re-read from Session in
        /// each handler that writes; on other postbacks it stays a fresh default object.
        /// </summary>
        private Mg mg = new Mg();
        private readonly CGApplication ApplicationBLL = new CGApplication();
        private readonly CGBidlist BidListBLL = new CGBidlist();

        //付款计划
        private readonly CGPay PayBLL = new CGPay();
        private readonly CGContract ContractBLL = new CGContract();
        /// <summary>
        /// Used only by Page_Load's finance permission check.
        /// </summary>
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Writes and reads the review history; each Ins call records the user, a role, an action
        /// and an optional reason.
        /// </summary>
        private readonly CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();

        #endregion
    }
}
