/*
 * Records a supplementary acceptance check for the contract named by the Iouid query string. On
 * first load the page checks login and the "财务" staff category, then ShowList fills the contract,
 * any existing check record and any audit record into the form, and ViewPrice builds the payment
 * plan. Upload, delete and download handlers manage three attachments stored under the Iouid: the
 * acceptance report, the project-change file and the audit report. BtAddPayClick adds payment plan
 * rows against the audit price if one is entered, otherwise the final price. BtAddNoticeClick
 * validates the form, saves the end date, check record and optional audit record, then redirects;
 * it relies on the remaining amount that ViewPrice writes to LbPriceC.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementPmCheckApp : System.Web.UI.Page
    {
        readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        /// <summary>
        /// Handles file upload, delete and download; every call here passes the Iouid from
        /// lbAppiouid, and uploads also pass one of the two category strings below.
        /// </summary>
        readonly CgClass CgC = new CgClass();
        readonly CG.BLL.CGApplication CgApplicationBLL = new CG.BLL.CGApplication();
        readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();
        readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Receives the result of the BLL write calls; a non-null StrException marks a failure, and
        /// its text is shown in an alert.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Holds the signed-in user from Session["mg"]; its Cu() result is the format provider for
        /// most date and number conversions on this page.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        /// <summary>
        /// The acceptance report and the audit report are both uploaded under this category, while
        /// the project-change file uses FileTypeChange.
        /// </summary>
        readonly string FileType = "pmcheck";
        readonly string FileTypeChange = "pmchange";
        /// <summary>
        /// The login, permission and loading steps run only on the first request; postbacks skip
        /// them and work from the posted control state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //判断是否登录
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the Session cast
                    // below is not reached without a login.
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                // Users outside the "财务" category get an alert and a browser-side redirect; the
                // return stops loading of any contract data.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
                {
                    //财务人员不需要做申请登记，管理人员做申请
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    // Later handlers read the contract key from this label, which keeps its value
                    // across postbacks, rather than from the query string.
                    lbAppiouid.Text = Request.QueryString["Iouid"];

                    ShowList();
                }
                else
                {
                    // Without an Iouid nothing is loaded, and the browser is sent back to the
                    // supplement list.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void ShowList()
        {
            // The contract row sets the title and end date, and shows the audit panel Panel1 only
            // when its audit flag is "是". A missing contract stops here, so neither the check
            // record nor the plan is loaded.
            DataTable dt = CGContractBLL.Select(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                tbContractEndDate.Text = dt.Rows[0]["enddate"].ToString();
                if (string.Equals(dt.Rows[0]["audit"].ToString(), "是"))
                {
                    Panel1.Visible = true;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }
            // Only the first row is used. An existing check record means acceptance was already
            // entered, so the "暂未验收" option is removed and the saved values are restored over the
            // contract's title.
            DataTable dtLog = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dtLog.Rows.Count > 0)
            {
                if (ddlState.Items.FindByText("暂未验收") != null)
                {
                    ddlState.Items.Remove("暂未验收");
                }

                // Keeps the check record id that BtDelClick passes to PmCheckBLL.Up when the
                // acceptance report is removed.
                lbCheckappid.Text = dtLog.Rows[0]["id"].ToString();
                lbTitle.Text = dtLog.Rows[0]["conname"].ToString();
                tbCheckdate.Text = dtLog.Rows[0]["checkdate"].ToString();
                if (!string.IsNullOrWhiteSpace(dtLog.Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dtLog.Rows[0]["attachment"].ToString();
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }
                if (!string.IsNullOrWhiteSpace(dtLog.Rows[0]["projectchange"].ToString()))
                {
                    LinkButton2.Text = dtLog.Rows[0]["projectchange"].ToString();
                    btDel2.Visible = true;
                }
                else
                {
                    btDel2.Visible = false;
                }

                tbFinalprice.Text = dtLog.Rows[0]["finalprice"].ToString();

                // The saved state is matched by display text; if no item has that text, the
                // dropdown keeps its default selection.
                ListItem listState = ddlState.Items.FindByText(dtLog.Rows[0]["state"].ToString());
                if (listState != null)
                {
                    ddlState.SelectedIndex = ddlState.Items.IndexOf(listState);
                }
            }

            // An existing audit record fills the audit price, date and report link, and the
            // report's delete button is shown only when a file name is stored.
            DataTable dtAudit = CGAuditBLL.Select(lbAppiouid.Text);
            if (dtAudit.Rows.Count > 0)
            {
                TbAuditprice.Text = dtAudit.Rows[0]["auditprice"].ToString();
                TbAuditDate.Text = dtAudit.Rows[0]["auditdate"].ToString();
                if (!string.IsNullOrWhiteSpace(dtAudit.Rows[0]["attachment"].ToString()))
                {
                    LinkButton3.Text = dtAudit.Rows[0]["attachment"].ToString();
                    BtDel3.Visible = true;
                }
                else
                {
                    BtDel3.Visible = false;
                }
            }

            // ViewPrice computes against the price boxes, so the plan and totals are shown only
            // once a final price is present.
            if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                ViewPrice();
            }
        }

        /// <summary>
        /// 上传附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Uploads at once and shows the returned stored name on the link; an empty result
            // hides the delete button and label. The name is written to the check record only when
            // the form is submitted.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, lbAppiouid.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                btDel.Visible = false;
                lbFileNameList.Visible = false;
            }
            else
            {
                btDel.Visible = true;
                lbFileNameList.Visible = true;
            }
        }

        protected void BtUpload2Click(object sender, EventArgs e)
        {
            // Same as BtUploadClick, but for the project-change file under the "pmchange"
            // category.
            LinkButton2.Text = CgC.UploadFile(FileUpload2, lbAppiouid.Text, FileTypeChange);
            if (string.IsNullOrWhiteSpace(LinkButton2.Text))
            {
                btDel2.Visible = false;
                lbFileNameList2.Visible = false;
            }
            else
            {
                btDel2.Visible = true;
                lbFileNameList2.Visible = true;
            }
        }

        protected void Button3Click(object sender, EventArgs e)
        {
            // The audit report is stored under the same "pmcheck" category as the acceptance
            // report.
            LinkButton3.Text = CgC.UploadFile(FileUpload3, lbAppiouid.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton3.Text))
            {
                BtDel3.Visible = false;
                lbFileNameList3.Text = string.Empty;
            }
            else
            {
                BtDel3.Visible = true;
            }
        }

        /// <summary>
        /// 删除附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelClick(object sender, EventArgs e)
        {
            // The stored file is removed first, then Up is called with an empty name and the check
            // record id. The form is cleared only when Up reports no exception.
            CgC.DelFile(lbAppiouid.Text, LinkButton1.Text);

            trinfo = PmCheckBLL.Up("", lbCheckappid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                lbFileNameList.Visible = false;
                LinkButton1.Text = "";
                btDel.Visible = false;
            }
        }

        protected void BtDel2Click(object sender, EventArgs e)
        {
            // No record update is made here; the cleared link text is what a later submit passes
            // as the project-change name.
            CgC.DelFile(lbAppiouid.Text, LinkButton2.Text);
            LinkButton2.Text = "";
            btDel2.Visible = false;
            lbFileNameList2.Visible = false;
        }

        protected void BtDel3Click(object sender, EventArgs e)
        {
            CgC.DelFile(lbAppiouid.Text, LinkButton3.Text);
            LinkButton3.Text = "";
            BtDel3.Visible = false;
            lbFileNameList3.Text = string.Empty;
        }

        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // Downloads the file named by the clicked link's text from the Iouid's storage;
            // LinkButton3Click does the same for the audit report link.
            LinkButton LbObj = (LinkButton)sender;
            if (LbObj != null)
            {
                string filename = LbObj.Text;
                CgC.DownFile(lbAppiouid.Text, filename, Page);
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e)
        {
            LinkButton LbObj = (LinkButton)sender;
            if (LbObj != null)
            {
                string filename = LbObj.Text;
                CgC.DownFile(lbAppiouid.Text, filename, Page);
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected  void BtAddNoticeClick(object sender, EventArgs e)
        {
            //判断是否登录
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Choosing "暂未验收" skips every check and write and goes straight to the redirect.
            // Otherwise the checks run in order, and the first failure alerts and returns before
            // anything is saved.
            if (!string.Equals(ddlState.SelectedValue, "暂未验收"))
            {
                string newFileName;
                // A newly chosen file takes precedence over the name already on the link, and one
                // of the two must exist.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                {
                    newFileName = CgC.UploadFile(FileUpload1, lbAppiouid.Text, FileType);
                }
                else
                {
                    newFileName = LinkButton1.Text;
                }
                if (string.IsNullOrWhiteSpace(newFileName))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传验收报告。')</script>");
                    return;
                }

                // The project-change file is optional, so an empty name is passed on as it is.
                string newFileName2;
                if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
                {
                    newFileName2 = CgC.UploadFile(FileUpload2, lbAppiouid.Text, FileTypeChange);
                }
                else
                {
                    newFileName2 = LinkButton2.Text;
                }

                // The saved state is the selected value with "补录" in front of it, so a value X is
                // stored as "补录X".
                string state = "补录" + ddlState.SelectedValue;
                if (string.IsNullOrWhiteSpace(tbCheckdate.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入验收日期。')</script>");
                    return;
                }
                DateTime dtCheckdate;
                try
                {
                    dtCheckdate = Convert.ToDateTime(tbCheckdate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('验收日期格式不正确。')</script>");
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbContractEndDate.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期不能为空')</script>");
                    return;
                }
                DateTime dtendDate;
                try
                {
                    dtendDate = Convert.ToDateTime(tbContractEndDate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额不能为空')</script>");
                    return;
                }
                decimal decimalprice;
                try
                {
                    decimalprice = Convert.ToDecimal(tbFinalprice.Text.Trim(),mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额格式不正确。')</script>");
                    return;
                }
                // Zero is rejected as well as negative amounts.
                if (decimalprice <= 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额不能小于0。')</script>");
                    return;
                }

                // At least one payment plan row must exist; rows are added only through
                // BtAddPayClick, and the grid is refilled by ViewPrice.
                if (GridView1.Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                    return;
                }

                // LbPriceC is the base minus the planned sum from the last ViewPrice, so a
                // negative value means the plan exceeds the price.
                if (Convert.ToDecimal(LbPriceC.Text) < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划有误。')</script>");
                    return;
                }
                
                // Contracts whose audit flag is not "是" need the plan to cover the price exactly.
                // For example, with a price of 1000 and 600 planned, the remaining 400 is rejected
                // here, but it is allowed when audit is required.
                if (!string.Equals(CGContractBLL.GetAudit(lbAppiouid.Text), "是"))
                {
                    //无需审核的项目
                    if (Convert.ToDecimal(LbPriceC.Text) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }

                // These defaults are written only if an audit price was entered; otherwise the
                // audit insert below is skipped.
                decimal auditPrice = 0;
                DateTime dtAuditDate = DateTime.Now;
                string auditFileName = string.Empty;
                // Entering an audit price makes the audit date and report mandatory; clearing the
                // price skips the whole audit block.
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                    {
                        try
                        {
                            auditPrice = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                        }
                        catch
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额格式不正确。')</script>");
                            return;
                        }
                        if (auditPrice < 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额不能小于0。')</script>");
                            return;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(TbAuditDate.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('如项目已审计，请填写审计时期，否则清除审计金额。')</script>");
                        return;
                    }
                    try
                    {
                        dtAuditDate = Convert.ToDateTime(TbAuditDate.Text);
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计日期格式有误。')</script>");
                        return;
                    }

                    // As with the acceptance report, a newly chosen file wins over the link's
                    // existing name.
                    if (!string.IsNullOrWhiteSpace(FileUpload3.FileName))
                    {
                        auditFileName = CgC.UploadFile(FileUpload3, lbAppiouid.Text, FileType);
                    }
                    else
                    {
                        auditFileName = LinkButton3.Text;
                    }
                    if (string.IsNullOrWhiteSpace(auditFileName))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('如项目已审计，请上传审计报告，否则清除审计金额。')</script>");
                        return;
                    }
                }

                // Writes happen in this order: the contract end date, the check record, then the
                // audit record. An empty result from InsBulu counts as failure, so there is no
                // redirect.
                CGContractBLL.UpEndDate(lbAppiouid.Text, dtendDate);
                if (string.IsNullOrWhiteSpace(PmCheckBLL.InsBulu(lbAppiouid.Text, lbTitle.Text, newFileName, newFileName2,
                    decimalprice, dtCheckdate, state, mg.MgId, mg.MgName)))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交异常')</script>");
                    return;
                }

                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    // Uses the values validated above, and runs only when an audit price is
                    // present.
                    trinfo = CGAuditBLL.Ins(lbAppiouid.Text, lbTitle.Text, auditFileName, auditPrice, dtAuditDate, mg.MgId, mg.MgName);
                }
            }

            // Reached both after a successful save and when "暂未验收" was chosen.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);

        }

        /// <summary>
        /// 添加付款计划
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            //判断是否登录
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The planned sum is read from LbPriceA as the last ViewPrice left it, so it matches
            // the grid as last rendered.
            decimal oldpay = Convert.ToDecimal(LbPriceA.Text);
            decimal sonpay = 0;
            decimal allpay;
            // The base is the final price, which must be above zero. A filled-in audit price
            // replaces it, and the row description then names the audit price instead.
            string pricestyle = "结算金额";
            try
            {
                allpay = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额请填入数字')</script>");
                return;
            }
            if (allpay <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入大于0的数字')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                pricestyle = "审计金额";
                try
                {
                    allpay = Convert.ToDecimal(TbAuditprice.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额请填入数字')</script>");
                    return;
                }
            }

            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime dtCHeckPayDate;
            try
            {
                dtCHeckPayDate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            // Payment dates may not go backwards; the new date is compared with the third cell of
            // the last grid row.
            if (GridView1.Rows.Count > 0)
            {
                if (dtCHeckPayDate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text,mg.Cu()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }

            #region 付款计划取值
            // A trailing "%" means a share of the base, rounded to two decimals: a base of 25000
            // with "30%" gives 7500.00. Any other text is taken as an absolute amount, and empty
            // or unparsable input is rejected.
            string newFeeStr = tbPrice.Text.Trim();
            if (!string.IsNullOrWhiteSpace(newFeeStr))
            {
                try
                {
                    if (string.Equals(newFeeStr.Substring(newFeeStr.Length - 1), "%"))
                    {
                        sonpay = Math.Round(allpay * Convert.ToDecimal(newFeeStr.TrimEnd('%')) / 100, 2);
                    }
                    else
                    {
                        sonpay = Convert.ToDecimal(newFeeStr, mg.Cu());
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                return;
            }

            // An amount that reaches or exceeds the base is cut to the remainder: with a base of
            // 10000, 7000 planned and 5000 entered, the amount becomes 3000. If the contract needs
            // an audit and no audit price is entered, the row is refused; otherwise the cut amount
            // is inserted after an alert stating the cap.
            if (sonpay + oldpay >= allpay)
            {
                //付款计划拆分逻辑：你本次支付如果超出付款比例，存在两种情况
                sonpay = allpay - oldpay;

                if (string.Equals(CGContractBLL.GetAudit(lbAppiouid.Text), "是") && string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要审计，但没有填写审计金额。须待审计后完成付款计划。')</script>");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + sonpay.ToString(mg.Cu()) + "元')</script>");
                }
            }

            // This is the cumulative percentage after this row. With 7000 planned and 3000 added
            // on a base of 10000 it is 100.00, so the description reads "付至结算金额100.00%".
            decimal endBili = Math.Round((sonpay + oldpay) * 100 / allpay, 2);
            // The row's sequence number is one more than the rows in the grid.
            int k = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, k, sonpay
                , "付至" + pricestyle + endBili.ToString() + "%"
                , dtCHeckPayDate);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            #endregion

            // After the insert the grid and totals are rebuilt from storage. Both price boxes are
            // disabled, which keeps the base fixed for the later rows.
            ViewPrice();
            tbFinalprice.Enabled = false;
            TbAuditprice.Enabled = false;
            // When nothing remains, the application's payment plan flag is set to "是" through
            // UpPayPlan; every branch makes the same call.
            if (Convert.ToDecimal(LbPriceC.Text) <= 0)
            {
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
                    {
                        CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                    }
                    else
                    {
                        CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds the grid and totals from stored rows. The base is the audit price when present,
        /// otherwise the final price, and it stays 0 when the text does not parse. The planned sum
        /// comes from GetSumPrice, not from adding up the grid.
        /// </summary>
        private void ViewPrice()
        {
            PlPlanPay.Visible = false;
            DataTable dt = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataSource = dt;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                // Only the last row's LbtDel is shown, so plan rows can be removed only from the
                // end.
                LinkButton LbtDel = (LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel");
                LbtDel.Visible = true;
            }
            decimal allpay,oldpay;
            allpay = 0;
            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                try
                {
                    allpay = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                }
                catch { }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    try
                    {
                        allpay = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
                    }
                    catch { }
                }
            }
            oldpay = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);                   
            // The entry panel for new rows is visible only while the base exceeds the planned sum.
            if (allpay > oldpay)
            {
                PlPlanPay.Visible = true;
            }
            else
            {
                PlPlanPay.Visible = false;
            }
            LbPriceA.Text = oldpay.ToString();
            // For a base of 10000 and a sum of 7000 the labels read 7000, 70.00 and 3000; a base
            // of 0 gives a percentage of 0 instead of dividing.
            LbPriceB.Text = (allpay != 0 ? Math.Round(oldpay * 100 / allpay, 2) : 0).ToString();
            LbPriceC.Text = (allpay - oldpay).ToString();
            DivPrice.Visible = true;
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // The sixth cell, hidden by GridView1RowCreated, carries the value passed to Del.
                // On success the grid and totals are rebuilt so another row can be removed.
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            ViewPrice();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏整列
            e.Row.Cells[5].Visible = false;
            // Runs for every row, header included. It hides the sixth cell and gives every cell an
            // equal whole-number width; with 7 cells each gets 14%, including the hidden one.
            e.Row.Style.Add("word-break", "overflow-wrap");

            int ints = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ints.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 重新计算金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FinalpriceTextChanged(object sender, EventArgs e)
        {
            // Recomputes the totals whenever the price text changes on a postback, so LbPriceC
            // matches the new base before the form is submitted.
            ViewPrice();
        }
    }
}
