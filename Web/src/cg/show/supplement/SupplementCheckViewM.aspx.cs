/*
 * Shows one application record and lets a reviewer approve or return it. The record is chosen by
 * the Iouid query string, and the page shows its line items, bid, contract, payment plan,
 * acceptance check, payments and recheck history. Page_Load checks the session user and a
 * permission category, puts the id into lbAppiouid, and then viewApp fills every section;
 * lbAppiouid.Text is the key that every loader and handler reads. The loaders run one after
 * another and share the dsinfo field, each overwriting the last result. Approving or returning
 * writes through the CG.BLL classes, stops at the first reported error, and ends by calling
 * viewApp again to redisplay the record.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CG.BLL;

namespace Web.cg.show.supplement
{
    public partial class SupplementCheckViewM : Page
    {
        /// <summary>
        /// Used together with cgClass by the two download handlers: cgClass.GetCgPath gives the
        /// folder for this application and lspub.DownFile sends the named file.
        /// </summary>
        lspublic lspub = new lspublic();
        cg_class cgClass = new cg_class();
        private CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        private CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        private CG.BLL.CG_Pmlist pmlistBLL = new CG.BLL.CG_Pmlist();
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holder for every query; each loader overwrites it, so each loader reads
        /// its rows before the next call replaces them.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result of update and insert calls; a non-null strException is treated as failure and
        /// stops the handler after an alert.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced from Session["mg"] in Page_Load and in each submit handler; showAppList needs
        /// mg.cu() for number parsing, so mg must be read from the session before viewApp runs.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading happens only on the first request; on postbacks the labels and grids keep
            // their values through view state, and the handlers refresh them by calling viewApp
            // themselves.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                    return;
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                //检查权限
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
                // A failed permission query shows its message and leaves the page unfilled.
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                // Any returned row counts as permission for the "财务管理" category; no rows sends the
                // user to the application list instead.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Without an Iouid there is nothing to show, so the user is alerted and sent
                    // back to Supplement.aspx.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                    {
                        lbAppiouid.Text = Request.QueryString["Iouid"];
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // Reached only when the session, permission and id checks have all passed.
                viewApp();
            }
        }
        /// <summary>
        /// Loads the application header and then calls each section loader with lbAppiouid.Text; it
        /// is also the refresh step after approve or return.
        /// </summary>
        private void viewApp()
        {
            tbList.Visible = true;
            // Clearing first keeps repeated calls from appending the same attachment names twice.
            blApp.Items.Clear();
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // If no application row matches the id, no other section is loaded and the panels keep
            // whatever visibility they already had.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "~/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names joined by '|', e.g. "a.pdf|b.doc"
                    // gives two list items; Trim only removes outer spaces, so spaces beside an
                    // inner '|' stay part of a name.
                    string[] filename = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        blApp.Items.Add(filename[i]);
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
                lbFunds.Text = dt.Rows[0]["funds"].ToString();
                //补录中模块有新增于修改页面
                if (string.Equals(dt.Rows[0]["state"].ToString(), "补录待复核"))
                {
                    btEditBid.Visible = true;
                    btEditContact.Visible = true;
                    btEditPmCheck.Visible = true;
                    btSub.Visible = true;
                    btReturn.Visible = true;
                    Panel1.Visible = true;
                }
                else
                {
                    btEditBid.Visible = false;
                    btEditContact.Visible = false;
                    btEditPmCheck.Visible = false;
                    btSub.Visible = false;
                    btReturn.Visible = false;
                    Panel1.Visible = false;
                }
                // These loaders each overwrite dsinfo, which is why the recheck history query
                // below is made only after they have all run.
                showAppList();
                viewbid();
                viewcontract();
                viewPmCheck();
                gvshowpay();

                // The supplement-check list is passed through OlderInfo.Old to get the same
                // strException/ds shape as the other queries; it is bound to dtlCheckList as the
                // recheck history.
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectList(lbAppiouid.Text));
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                dtlCheckList.DataBind();


                // Runs after the state check, so every successful load ends with Panel1 shown and
                // the return-reason Panel2 hidden; only the buttons keep the state-dependent
                // visibility.
                Panel1.Visible = true;
                Panel2.Visible = false;
            }

        }
        /// <summary>
        /// Only request-validation failures are handled here, for example markup-like text typed
        /// into the return reason; clearing the error replaces the standard error page with a short
        /// message and a back link, while other errors pass through.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            //处理特殊错误
            //滤过跨站。
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckM.aspx");
        }
        /// <summary>
        /// Sums the "total" column over all line items, parsed with the culture from mg.cu(); for
        /// example totals "100.5" and "200" give 300.5 in lbBudget. A value that does not parse
        /// throws.
        /// </summary>
        private void showAppList()
        {
            double dinveice = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    dinveice += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }
                lbBudget.Text = dinveice.ToString();
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();
                // The list panel is only made visible when rows exist; with no rows it keeps its
                // earlier visibility and lbBudget keeps its old text.
                plAppList.Visible = true;
            }
        }
        /// <summary>
        /// Binds the payments even when there are none; btSub_Click later reads this grid's cells,
        /// so its column layout is part of the approve logic.
        /// </summary>
        private void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
        }
        /// <summary>
        /// Only the first bid row is shown; the two attachment lists hold tender files and
        /// winning-bid files separately.
        /// </summary>
        private void viewbid()
        {
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                // Cleared before refilling for the same reason as blApp, since viewApp runs again
                // after each submit.
                blBid.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] filename = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        blBid.Items.Add(filename[i]);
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
                    string[] filename = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        blWin.Items.Add(filename[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Shared click handler for the attachment lists; e.Index picks the clicked item, and its
        /// text is used as the file name inside the application's folder.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            var tb = (BulletedList)sender;
            if (tb != null)
            {
                lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), tb.Items[e.Index].Text, Page);
            }
        }
        /// <summary>
        /// Shows the first contract row; lbCheckState, filled from "checkstate", later decides in
        /// btSub_Click whether the acceptance check is finalized.
        /// </summary>
        private void viewcontract()
        {
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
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
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                blCon.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] filename = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filename.Length; i++)
                    {
                        blCon.Items.Add(filename[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                // The payment plan grid is loaded only when a contract row exists; otherwise
                // GridView2 keeps its previous binding.
                viewPrice();
            }
        }
        /// <summary>
        /// The panel is hidden when no acceptance check exists; lbtCheck shows the check's
        /// attachment name, which lbtCheck_Click downloads.
        /// </summary>
        private void viewPmCheck()
        {
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divPmCheck.Visible = true;
                lbCheckDate.Text = dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString();
                lbCheck.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbtCheck.Text = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString();
                lbtProjectChange.Text = dsinfo.ds.Tables[0].Rows[0]["projectchange"].ToString();
                lbFinalPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
            }
            else
            {
                divPmCheck.Visible = false;
            }
        }
        /// <summary>
        /// Shared handler for the edit buttons; the button ID picks the supplement page, and the
        /// current Iouid is passed on so that page opens the same application.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            var tb = (Button)sender;
            if (tb != null)
            {
                switch (tb.ID)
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
        /// Approves the supplement in a fixed order: bid list, acceptance check, progress list,
        /// contract, payments, application state, and then the recheck record. Each step stops the
        /// handler on error, and steps already done are left as they are.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The bid list is always moved to "签订合同" first, before the stage is worked out.
            trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, "签订合同");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // pmname is the stage passed to the later updates; it becomes "验收完成" only when the
            // contract's check flag is "是" and the acceptance check is in "补录合格", and otherwise
            // stays "签订合同".
            string pmname = "签订合同";
            if (string.Equals(lbCheckState.Text, "是"))
            {
                dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // "补录合格" becomes "合格" and moves the stage on, while "补录不合格" becomes "不合格" and
                    // keeps it; any other state changes nothing, and trinfo still holds the bid
                    // update's result, which already passed.
                    switch (dsinfo.ds.Tables[0].Rows[0]["state"].ToString())
                    {
                        case "补录合格":
                            trinfo = pmcheckBLL.UpdatePmcheckState("合格", lbAppiouid.Text);
                            pmname = "验收完成";
                            break;
                        case "补录不合格":
                            trinfo = pmcheckBLL.UpdatePmcheckState("不合格", lbAppiouid.Text);
                            break;
                    }
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // Chooses the progress-list entry: "验收完成" for a completed check, "项目实施" when the stage
            // is still "签订合同".
            switch (pmname)
            {
                case "验收完成":
                    trinfo = pmlistBLL.insPmlist(lbAppiouid.Text, lbTitle.Text, "验收完成", mg.mgid, mg.mgname);
                    break;
                case "签订合同":
                    trinfo = pmlistBLL.insPmlist(lbAppiouid.Text, lbTitle.Text, "项目实施", mg.mgid, mg.mgname);
                    break;
            }
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = contractBLL.updatecontract(lbAppiouid.Text, pmname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The amount is read from the ninth cell of the last payment row; text that does not
            // parse leaves pay at 0, and with no rows it is 0 as well.
            double pay = 0;
            if (gvPay.Rows.Count > 0)
            {
                try
                {
                    pay = Convert.ToDouble(gvPay.Rows[gvPay.Rows.Count - 1].Cells[8].Text.Trim(), mg.cu());
                }
                catch
                {

                }
                // The first cell of each payment row is taken as the payment key, and each payment
                // is marked "完成"; the first failure stops the loop.
                for (int i = 0; i < gvPay.Rows.Count; i++)
                {
                    trinfo = payBLL.updatepay(gvPay.Rows[i].Cells[0].Text, "完成");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }

            // Writes the final stage and the amount read above onto the application.
            trinfo = applicationBLL.updateStatePay(lbAppiouid.Text, pmname, pay);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Adds a "复核通过" history entry with an empty reason for the current user.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "复核人员", "复核通过", ""));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }


            // Reloads the page data so the labels, history and buttons reflect the updated state.
            viewApp();

        }
        /// <summary>
        /// Only swaps panels to show the reason input; nothing is saved until btReturnSub_Click.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            Panel2.Visible = true;
        }

        protected void btReturnSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The reason must be non-blank and at most 200 characters; the length is checked
            // before trimming, and the trimmed text is what gets stored.
            if (string.IsNullOrWhiteSpace(tbRetrun.Text)) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写退回原因。')</script>"); return; }
            if (tbRetrun.Text.Length > 200) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('退回原因限定200字以内。')</script>"); return; }

            // The state is changed to "复核退回" before the history entry is written, so a failed
            // insert leaves the state changed without a matching entry.
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "复核退回");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "复核人员", "复核退回", tbRetrun.Text.Trim()));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewApp();
        }

        /// <summary>
        /// Downloads the acceptance-check attachment, using the link's text as the file name in the
        /// application's folder.
        /// </summary>
        protected void lbtCheck_Click(object sender, EventArgs e)
        {
            var tb = (LinkButton)sender;
            if (tb != null)
            {
                lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), tb.Text, Page);
            }
        }
        /// <summary>
        /// Binds the contract's payment plan to GridView2 through the same OlderInfo.Old conversion
        /// used for the history list.
        /// </summary>
        private void viewPrice()
        {
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text));
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
    }
}
