/*
 * Shows one application record, chosen by the Iouid query value, to a user holding the "财务"
 * permission, and lets that user submit it onward or send it back. Page_Load checks the session
 * and permission on the first request only, stores Iouid in lbAppiouid and calls viewApp. viewApp
 * fills the application labels, then loads the item list, bid, contract with its pay plan, pay
 * rows, project check and check history. Later postbacks read the id and other values back from
 * those labels and from gvPay's rows, so viewApp must have run before btSub_Click or
 * btReturnSub_Click. Both handlers update states, log an entry through CgSupplementCheckBLL.Ins
 * and call viewApp again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.supplement
{
    public partial class SupplementCheckView : Page
    {
        /// <summary>
        /// Used only by blFujian_Click and lbtCheck_Click, which pass the folder from
        /// cgClass.GetCgPath and a file name to lspub.DownFile.
        /// </summary>
        lspublic lspub = new lspublic();
        cg_class cgClass = new cg_class();

        CgPayPlan CgPayPlanBLL = new CgPayPlan();
        CG_Pmcheck pmcheckBLL = new CG_Pmcheck();
        CG_Contract contractBLL = new CG_Contract();
        CG_Bidlist bidlistBLL = new CG_Bidlist();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        CG_Application applicationBLL = new CG_Application();

        /// <summary>
        /// dsinfo is overwritten by every query and trinfo by every update; no method relies on a
        /// value left behind by another.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        mg mg = new mg();

        CG_Pay payBLL = new CG_Pay();

        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Checks and loading run only on the first request; postback handlers work from the
            // label and grid contents restored on postback.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];
                //当前人是否具有审核权限
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
                // A failed permission query shows the message and stops, leaving the page unfilled
                // and lbAppiouid empty.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                // Rows back mean the user holds the "财务" category; none means refusal with a
                // client-side jump away.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The Iouid query value is kept in lbAppiouid, which every loader and handler
                    // below reads as the record id.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        lbAppiouid.Text = Request.QueryString["Iouid"];
                    else
                    {
                        // A blank Iouid gives an alert and a client redirect to Supplement.aspx;
                        // returning here keeps viewApp from running on an empty id.
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                viewApp();
            }
        }

        void viewApp()
        {
            tbList.Visible = true;
            // Clearing blApp first lets viewApp run again after btSub_Click or btReturnSub_Click
            // without listing the attachments twice.
            blApp.Items.Clear();
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first row is used; with no row nothing is shown and none of the sections
            // below are loaded.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "/cg/show/application/ApplicationPrint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names joined by '|'; e.g. "a.doc|b.pdf"
                    // gives two list items.
                    string[] attachmentlist = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < attachmentlist.Length; i++)
                    {
                        blApp.Items.Add(attachmentlist[i]);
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

                // The bid, contract and project-check edit buttons and the submit and return
                // controls appear only while the state is "补录待审核"; once a handler changes the
                // state and reruns viewApp, they are hidden.
                if (dt.Rows[0]["state"].ToString() == "补录待审核")
                {
                    this.btEditBid.Visible = true;
                    this.btEditContact.Visible = true;
                    this.btEditPmCheck.Visible = true;
                    btSub.Visible = true;
                    btReturn.Visible = true;
                    Panel1.Visible = true;
                }
                else
                {
                    this.btEditBid.Visible = false;
                    this.btEditContact.Visible = false;
                    this.btEditPmCheck.Visible = false;
                    btSub.Visible = false;
                    btReturn.Visible = false;
                    Panel1.Visible = false;
                }
                // Each loader reports its own error and returns only from itself, so one failing
                // section does not stop the rest from loading.
                showAppList();
                viewbid();
                viewcontract();
                gvshowpay();
                viewPmCheck();

                // Check history for this Iouid goes to dtlCheckList and is bound even when empty.
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectList(lbAppiouid.Text));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }

                dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                dtlCheckList.DataBind();

                // The return-reason panel is hidden on every reload, so it closes after
                // btReturnSub_Click.
                Panel2.Visible = false;
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception error = Server.GetLastError();
            // Only request-validation errors, such as markup typed into a text box, are handled: a
            // message with a back link is written and ClearError stops the normal error page.
            // Other errors pass on unchanged.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheck.aspx");
        }

        void showAppList()
        {
            // Sums the total column over all item rows; e.g. totals "100" and "50.5" show 150.5 in
            // lbBudget. A value that does not parse throws and is not caught here.
            Double dTotal = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    dTotal = dTotal + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                }

                lbBudget.Text = dTotal.ToString();
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();

                // The item panel is only ever made visible here, when rows exist.
                plAppList.Visible = true;
            }
        }

        void viewbid()
        {
            // Only the first bid row is read; with none, the bid labels keep their existing
            // content.
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();

                BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();

                // blBid and blWin are cleared before refilling so repeated loads do not stack
                // items; both use the same '|' split as the application attachments.
                blBid.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] attachmentlist = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < attachmentlist.Length; i++)
                    {
                        blBid.Items.Add(attachmentlist[i]);
                    }
                }

                // The link target is taken unchanged from the bidweb column.
                hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();

                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWin.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    string[] attachmentlist = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < attachmentlist.Length; i++)
                    {
                        blWin.Items.Add(attachmentlist[i]);
                    }
                }
            }
        }

        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // The clicked list comes from sender, and e.Index picks the item whose text is used as
            // the file name, looked up in the folder for lbAppiouid.
            BulletedList bl = (BulletedList)sender;
            if (bl != null)
            {
                lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), bl.Items[e.Index].Text, this.Page);
            }
        }

        void viewcontract()
        {
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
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

                // btSub_Click reads lbCheckState again to choose the contract state.
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();

                blCon.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] attachmentlist = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < attachmentlist.Length; i++)
                    {
                        blCon.Items.Add(attachmentlist[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();

                // The pay plan grid is bound only when a contract row exists; otherwise GridView2
                // keeps whatever it held before.
                viewPrice();
            }
        }

        protected void btEdit_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (bt != null)
            {
                // The four edit buttons share this handler and are told apart by control ID; each
                // opens its edit page with the current Iouid, and an unlisted ID does nothing.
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

        protected void btSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            // strState is later written to every pay row: "补录待复核" on the "专项支付" path and "完成"
            // otherwise.
            string strState = "补录待复核";
            // For "专项支付" funds only the application state changes and an "申请复核" entry is logged
            // under the "审核人员" role; the bid and contract are left alone.
            if (lbFunds.Text == "专项支付")
            {
                trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, strState);
                // Each step returns on its first error; updates already made in this method stay
                // in place.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "申请复核", ""));
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
            else
            {
                // Otherwise the bid, contract and application are all updated, and then an "审核通过"
                // entry is logged.
                strState = "完成";
                trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, "签订合同");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                string contractState = "合同签订";
                // lbCheckState "是" gives "验收合格"; any other text, including empty, gives "合同签订".
                if (lbCheckState.Text == "是")
                {
                    contractState = "验收合格";
                }
                trinfo = contractBLL.updatecontract(lbAppiouid.Text, contractState);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                // The application takes the same state string as the contract, e.g. "验收合格" for
                // both.
                trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, contractState);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }

                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "审核通过", ""));
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }

            // Runs after the state updates, over the pay rows bound by gvshowpay, so it depends on
            // gvPay keeping its rows across the postback.
            for (int i = 0; i < gvPay.Rows.Count; i++)
            {
                // 1900-1-1 is kept when cell 11 of the row has no lbpayeddateA label.
                DateTime payeddate = Convert.ToDateTime("1900-1-1", mg.cu());
                Label lbpayeddateA = (Label)gvPay.Rows[i].Cells[11].FindControl("lbpayeddateA");
                if (lbpayeddateA != null)
                {
                    payeddate = Convert.ToDateTime(lbpayeddateA.Text, mg.cu());
                }

                // Cells are read by position: 0 is the pay id, 7 and 8 are parsed as numbers, 9 is
                // passed as text and 10 is trimmed and prefixed with "补录 "; e.g. a note "deposit"
                // becomes "补录 deposit".
                trinfo = payBLL.updatepay(gvPay.Rows[i].Cells[0].Text, strState, payeddate, Convert.ToDouble(gvPay.Rows[i].Cells[7].Text, mg.cu()), Convert.ToDouble(gvPay.Rows[i].Cells[8].Text, mg.cu()), gvPay.Rows[i].Cells[9].Text, "补录 " + gvPay.Rows[i].Cells[10].Text.Trim(), mg.mgid, mg.mgname, DateTime.Now, DateTime.Now);
                //更新打款状态
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
            // Reloading hides the action controls, since both paths have moved the state away from
            // "补录待审核".
            viewApp();
        }

        protected void btReturn_Click(object sender, EventArgs e)
        {
            // Swaps the submit/return panel for the reason entry panel; nothing is saved until
            // btReturnSub_Click.
            Panel1.Visible = false;
            Panel2.Visible = true;
        }

        protected void btReturnSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            // The reason must be non-blank and at most 200 characters, counted before trimming;
            // 201 characters is refused with an alert.
            if (string.IsNullOrWhiteSpace(tbRetrun.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写退回原因。')</script>");
                return;
            }
            if (tbRetrun.Text.Length > 200)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('退回原因限定200字以内。')</script>");
                return;
            }

            // The state is set to "补录退回" first and the trimmed reason is logged after it; if
            // logging fails, the state change remains.
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录退回");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "审核人员", "补录退回", tbRetrun.Text.Trim()));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // viewApp hides the action controls and Panel2 for the new state.
            viewApp();
        }

        void viewPrice()
        {
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Bound even when no pay plan rows exist.
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }

        void viewPmCheck()
        {
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            // Only the first check row is shown; lbtCheck's text is the attachment name that
            // lbtCheck_Click downloads.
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
                // With no check row the whole section is hidden.
                divPmCheck.Visible = false;
            }
        }

        protected void lbtCheck_Click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            if (lb != null)
            {
                // The link's own text is used as the file name, so it must hold exactly the stored
                // attachment name.
                lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), lb.Text, this.Page);
            }
        }

        void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            // btSub_Click reads these rows by cell index, so the grid's column layout must stay in
            // step with the indexes used there.
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
        }
    }
}
