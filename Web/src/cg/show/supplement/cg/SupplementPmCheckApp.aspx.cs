/*
 * Records a supplementary acceptance for one procurement case, identified by the Iouid query
 * value. It fills the form from the contract, acceptance and audit records, and lets the user
 * upload or delete the acceptance report, change agreement and audit report. It also builds a
 * payment plan one row at a time, then saves everything and moves to SupplementView.aspx.
 * Page_Load stores the Iouid in lbAppiouid on first load, and every later handler reads that label
 * as the case key. ViewPrice writes the planned total, percentage and remainder into LbPriceA,
 * LbPriceB and LbPriceC, and BtAddPayClick and BtAddNoticeClick read those labels back.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cg
{
    public partial class SupplementPmCheckApp : System.Web.UI.Page
    {
        /// <summary>
        /// The session user and the "采购" permission are checked on every request. Only the first
        /// request loads data, and only when an Iouid is present. On postbacks the controls keep
        /// their posted values and nothing is reloaded.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                // mg is an instance field, so each request has to set it from the session before
                // it is used. Its Cu() supplies the culture used to parse dates and amounts.
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                if(!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    // Every later postback takes the case key from this label, so it must be set
                    // before ShowList runs.
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                    ShowList();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                }
            }
            else if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else if (!PermissionCategoriesBLL.ExistStaff(((GARTATRO.Model.Mg)Session["mg"]).MgId, "采购"))
            {
                Response.Redirect("/cg/show/application/Application.aspx");
            }

        }
        /// <summary>
        /// When ddlState is "暂未验收", all validation and saving is skipped and only the state refresh
        /// and redirect run. Otherwise the checks run in order: files, dates, settlement amount,
        /// payment plan, then audit. Each failure shows an alert and returns before anything is
        /// written.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            #region 身份验证
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            #endregion

            if (ddlState.SelectedValue != "暂未验收")
            {
                #region  验收报告处理
                string tempFileName;
                // A newly chosen file is uploaded now. Otherwise the name already shown in
                // LinkButton1, set by ShowList or BtUploadClick, is kept. If both are empty there
                // is no report and the save is blocked.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                    tempFileName = CgC.UploadFile(FileUpload1, lbAppiouid.Text, FileType);
                else
                    tempFileName = LinkButton1.Text;
                if (string.IsNullOrWhiteSpace(tempFileName))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('请上传验收报告。')</script>");
                    return;
                }

                #endregion
                #region 变更协议处理

                // The change agreement is optional, so an empty name here does not stop the save.
                string tempFileNameChange;
                if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
                    tempFileNameChange = CgC.UploadFile(FileUpload2, lbAppiouid.Text, FileTypeChange);
                else
                    tempFileNameChange = LinkButton2.Text;

                #endregion
                #region 验收状态赋值

                // The stored state is the selected text with "补录" put in front of it.
                string state = "补录" + ddlState.SelectedValue;

                #endregion
                #region 验收时间判断处理


                if (string.IsNullOrWhiteSpace(tbCheckdate.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('请填入验收日期。')</script>");
                    return;
                }

                DateTime checkDate;
                try
                {
                    // Parsing uses the culture from mg.Cu(). Any exception, not only a format
                    // error, is reported as a bad date.
                    checkDate = Convert.ToDateTime(tbCheckdate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('验收日期格式不正确。')</script>");
                    return;
                }

                if (string.IsNullOrWhiteSpace(tbContractEndDate.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('合同结束日期不能为空')</script>");
                    return;
                }

                DateTime endDate;
                try
                {
                    endDate = Convert.ToDateTime(tbContractEndDate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }

                #endregion

                #region 结算金额处理

                if (string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('结算金额不能为空')</script>");
                    return;
                }

                decimal finalPrice;
                try
                {
                    finalPrice = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('结算金额格式不正确。')</script>");
                    return;
                }
                // Zero is rejected as well as negative amounts.
                if (finalPrice <= 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('结算金额不能小于0。')</script>");
                    return;
                }

                #endregion
                #region 付款计划

                // GridView1 holds the plan rows bound by ViewPrice, and at least one row is
                // required.
                if (GridView1.Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('请按合同约定录入付款计划。')</script>");
                    return;
                }

                // LbPriceC is the target minus the planned total. A negative value means the plan
                // exceeds the amount.
                if (Convert.ToDecimal(LbPriceC.Text) < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('付款计划有误。')</script>");
                    return;
                }

                // For contracts whose audit flag is not "是", the plan must cover the full amount,
                // so any positive remainder blocks the save. Audited contracts may leave a
                // remainder.
                if (CGContractBLL.GetAudit(lbAppiouid.Text) != "是")
                {
                    if (Convert.ToDecimal(LbPriceC.Text) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }

                #endregion

                #region 审计金额

                // These defaults are saved only if an audit price was entered. Otherwise
                // CGAuditBLL.Ins is never called.
                decimal auditPrice = 0;
                var auditDate = DateTime.Now;
                var auditfileName = string.Empty;
                // Entering an audit price makes the audit date and audit report mandatory. Leaving
                // the price blank skips the whole audit block.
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
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('审计金额格式不正确。')</script>");
                            return;
                        }
                        if (auditPrice < 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('审计金额不能小于0。')</script>");
                            return;
                        }
                    }

                    #region 审计日期

                    if (string.IsNullOrWhiteSpace(TbAuditDate.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('如项目已审计，请填写审计时期，否则清除审计金额。')</script>");
                        return;
                    }
                    
                    try
                    {
                        // The audit date is parsed with the thread's current culture, not mg.Cu().
                        auditDate = Convert.ToDateTime(TbAuditDate.Text);
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('审计日期格式有误。')</script>");
                        return;
                    }

                    #endregion

                    #region 审计报告处理

                    // The audit report is uploaded under the same file type as the acceptance
                    // report.
                    if (!string.IsNullOrWhiteSpace(FileUpload3.FileName))
                        auditfileName = CgC.UploadFile(FileUpload3, lbAppiouid.Text, FileType);
                    else
                        auditfileName = LinkButton3.Text;
                    if (string.IsNullOrWhiteSpace(auditfileName))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('如项目已审计，请上传审计报告，否则清除审计金额。')</script>");
                        return;
                    }
                    #endregion

                }

                #endregion



                // The end date is written before the acceptance insert, so it stays updated even
                // if the insert reports failure.
                CGContractBLL.UpEndDate(lbAppiouid.Text, endDate);
                // InsBulu returns a string, and an empty or blank result is treated as failure.
                if (string.IsNullOrWhiteSpace(PmCheckBLL.InsBulu(lbAppiouid.Text, lbTitle.Text, tempFileName,
                    tempFileNameChange,finalPrice, checkDate, state, mg.MgId, mg.MgName)))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('提交异常')</script>");
                    return;
                }

                // The audit record is written only after the acceptance record succeeded. An error
                // here leaves the acceptance already saved.
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    trinfo = CGAuditBLL.Ins(lbAppiouid.Text, lbTitle.Text, auditfileName, auditPrice, auditDate,
                        mg.MgId, mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            // This runs for every submit, including the "暂未验收" path. Its return value is not used.
            CgApplicationBLL.GetState(lbAppiouid.Text);

            Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
        }


        #region 函数

        /// <summary>
        /// Fills the form in three steps. The contract record gives the title and end date, and its
        /// audit flag decides whether Panel1 is shown. The existing acceptance record comes next,
        /// then the existing audit record. A missing contract stops with an alert. Missing
        /// acceptance or audit rows just leave those controls as they are.
        /// </summary>
        private void ShowList()
        {
            var dtConlist = CGContractBLL.Select(lbAppiouid.Text);
            if (dtConlist.Rows.Count > 0)
            {
                lbTitle.Text = dtConlist.Rows[0]["conname"].ToString();
                tbContractEndDate.Text = dtConlist.Rows[0]["enddate"].ToString();
                if (dtConlist.Rows[0]["audit"].ToString() == "是")
                {
                    Panel1.Visible = true;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('查询数据异常。')</script>");
                return;
            }

            var dt = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                // Once an acceptance record exists, the "暂未验收" option is removed, so a submit can
                // no longer take the skip path.
                if (ddlState.Items.FindByText("暂未验收") != null)
                    ddlState.Items.Remove("暂未验收");
                // BtDelClick later uses this record id to clear the stored attachment.
                lbCheckappid.Text = dt.Rows[0]["id"].ToString();
                // The title from the acceptance record overwrites the one taken from the contract.
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                tbCheckdate.Text = dt.Rows[0]["checkdate"].ToString();


                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dt.Rows[0]["attachment"].ToString();
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }

                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["projectchange"].ToString()))
                {
                    LinkButton2.Text = dt.Rows[0]["projectchange"].ToString();
                    btDel2.Visible = true;
                }
                else
                {
                    btDel2.Visible = false;
                }
                tbFinalprice.Text = dt.Rows[0]["finalprice"].ToString();

                // The stored state is selected only if a list item has exactly that text.
                // Otherwise the default selection stays.
                var li = ddlState.Items.FindByText(dt.Rows[0]["state"].ToString());
                if (li != null)
                    ddlState.SelectedIndex = ddlState.Items.IndexOf(li);
            }

            var dtAudit = CGAuditBLL.Select(lbAppiouid.Text);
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

            #region   根据付款计划对比结算总价和付款计划得出付款进度

            // ViewPrice reads TbAuditprice before tbFinalprice, so it must run after both have
            // been filled above.
            if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                ViewPrice();
            }

            #endregion
        }
        /// <summary>
        /// Deletes the file from the case folder, then clears the attachment column of the
        /// acceptance record whose id is in lbCheckappid. If the update fails the file is already
        /// gone, but the link and button stay visible.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            CgC.DelFile(lbAppiouid.Text, LinkButton1.Text);
            trinfo = PmCheckBLL.Up("", lbCheckappid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbFileNameList.Visible = false;
            LinkButton1.Text = "";
            btDel.Visible = false;
        }
        /// <summary>
        /// The sender's text is the stored file name, which is downloaded from the case's folder.
        /// </summary>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            var lb = (LinkButton)sender;
            if (lb != null)
                CgC.DownFile(lbAppiouid.Text, lb.Text, Page);
        }

        #endregion

        #region 增加付款计划

        /// <summary>
        /// Adds one plan row. The target is the audit price if one was entered, otherwise the
        /// settlement amount. The payment is typed either as an amount or as a percentage of the
        /// target. Example: target 10000, already planned 6000 and input "50%" gives 5000. Since
        /// 5000 + 6000 &gt;= 10000 it is capped to 4000, the alert shows 4000, and the row is still
        /// inserted with prop 100.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            #region 身份验证
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            #endregion
            #region 数值处理
            // This is the planned total written by the last ViewPrice, parsed with the thread's
            // current culture.
            var sumPrice = Convert.ToDecimal(LbPriceA.Text); //已录入总计划
            decimal prePrice;//拟支付
            decimal finalPrice;
            var priceKind = "结算金额";
            try
            {
                finalPrice = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额请填入数字')</script>");
                return;
            }

            // The settlement amount must be positive even when an audit price will replace it as
            // the target.
            if(finalPrice <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入大于0的数字')</script>");
                return;
            }                

            // From here on, finalPrice holds the audit price and priceKind names it in the row's
            // description.
            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                priceKind = "审计金额";
                try
                {
                    finalPrice = Convert.ToDecimal(TbAuditprice.Text.Trim());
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
            DateTime payDate;
            try
            {
                payDate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            // Payment dates may not go backward. The new date is compared with cell 2 of the last
            // grid row.
            if (GridView1.Rows.Count > 0)
            {
                var lastPayDate = Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu());
                if (payDate < lastPayDate)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            var txtPrice = tbPrice.Text.Trim();
            if (!string.IsNullOrWhiteSpace(txtPrice))
            {
                try
                {
                    // A trailing "%" means a percentage of the target, rounded to 2 decimals. For
                    // example, "30%" of 8000 gives 2400.00.
                    if (txtPrice.Substring(txtPrice.Length - 1) == "%")
                        prePrice = Math.Round(finalPrice * (Convert.ToDecimal(txtPrice.TrimEnd('%'))) / 100, 2);
                    else
                        prePrice = Convert.ToDecimal(txtPrice, mg.Cu()); 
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
            // When this payment would reach or exceed the target, it is cut to exactly the
            // remainder. For audited contracts with no audit price entered, the plan cannot be
            // completed and the method returns.
            if (prePrice + sumPrice >= finalPrice)
            {
                prePrice = finalPrice - sumPrice;
                if (CGContractBLL.GetAudit(lbAppiouid.Text) == "是")
                {
                    //如果包含审计并未填写审计金额则退出
                    if (string.IsNullOrWhiteSpace(TbAuditprice.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('该项目需要审计，但没有填写审计金额。须待审计后完成付款计划。')</script>");
                        return;
                    }
                }
                // The alert is registered even when the capped amount is then inserted. The method
                // returns only when nothing remains to pay.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + prePrice.ToString(mg.Cu()) + "元')</script>");
                if (prePrice <= 0)
                {
                    return;
                }
            }
            // This is the cumulative percentage after this row. For example, (2400 + 0) * 100 /
            // 8000 gives 30. It becomes part of the row's description after "付至" and the price
            // kind.
            var prop = Math.Round(100 * (prePrice + sumPrice) / finalPrice, 2);
            #endregion

            // The sequence number is the grid row count plus one, so the grid must list every
            // saved row.
            var p = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, p, prePrice, "付至" + priceKind + prop + "%", payDate);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The labels are refreshed from the database. Then both price boxes are locked so the
            // target cannot change under existing rows.
            ViewPrice();
            tbFinalprice.Enabled = false;
            TbAuditprice.Enabled = false;
            // When the remainder is zero or less, the case's payment-plan flag is set to "是". Each
            // branch writes the same value.
            if (Convert.ToDecimal(LbPriceC.Text) <= 0)
            {
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                    return;
                }
                CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
            }


        }
        /// <summary>
        /// Rebinds the plan grid and shows the delete link only on the last row, so rows are
        /// removed from the end. The target is the audit price if entered, otherwise the settlement
        /// amount, and it stays 0 when parsing fails. Example: target 8000 and planned 2000 give A
        /// 2000, B 25.00 and C 6000, and PlPlanPay is shown.
        /// </summary>
        private void ViewPrice()
        {
            PlPlanPay.Visible = false;
            var dt = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                // Each row's "LbtDel" link starts hidden, and only the newest row's link is made
                // visible.
                var b = (LinkButton)(GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel"));
                b.Visible = true;
            }
            decimal fprice;
            decimal sumPrice;

            #region 结算金额和付款计划总计

            fprice = 0;
            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                try
                {
                    fprice = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                }
                catch
                {

                }
            }
            else
            if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                try
                {
                    fprice = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
                }
                catch
                {
                }
            }
            // The planned total comes from the database, not from the grid cells.
            sumPrice = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            #endregion
            // The add-payment panel is shown only while the target exceeds the planned total.
            if (fprice > sumPrice)
            {
                PlPlanPay.Visible = true;
            }
            else
            {
                PlPlanPay.Visible = false;
            }

            LbPriceA.Text = sumPrice.ToString();
            // A zero target gives a percentage of 0 instead of dividing by zero.
            LbPriceB.Text = (fprice == 0 ? 0 : Math.Round(sumPrice * 100 / fprice, 2)).ToString();
            LbPriceC.Text = (fprice - sumPrice).ToString();
            DivPrice.Visible = true;
        }
        /// <summary>
        /// Cell 5 of the row holds the plan record id, which GridView1RowCreated hides from view.
        /// The grid and labels are refreshed even when e is null.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            ViewPrice();
        }

        #endregion
        /// <summary>
        /// Uploads immediately. An empty returned name hides the delete button and the file label.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Works the same as BtUploadClick, but for the change agreement with its own file type.
        /// </summary>
        protected void BtUpload2Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Column 5 is hidden but still counts toward the width split. The integer division 100 / 6
        /// gives 16% per cell.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var cc = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cc.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Deletes the audit report file and clears the link. No database record is changed here.
        /// </summary>
        protected void BtDel3Click(object sender, EventArgs e)
        {
            CgC.DelFile(lbAppiouid.Text, LinkButton3.Text);
            LinkButton3.Text = "";
            BtDel3.Visible = false;
            lbFileNameList3.Text = string.Empty;
        }

        /// <summary>
        /// The audit report is uploaded under the same file type as the acceptance report.
        /// </summary>
        protected void Button3Click(object sender, EventArgs e)
        {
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

        protected void LinkButton3Click(object sender, EventArgs e)
        {
            var lb = (LinkButton)sender;
            if (lb != null)
                CgC.DownFile(lbAppiouid.Text, lb.Text, Page);
        }

        /// <summary>
        /// Recomputes the remainder and percentage when the settlement amount text changes.
        /// </summary>
        protected void FinalpriceTextChanged(object sender, EventArgs e)
        {
            ViewPrice();
        }

        /// <summary>
        /// Deletes the change agreement file and hides its controls. No database record is changed
        /// here.
        /// </summary>
        protected void BtDel2Click(object sender, EventArgs e)
        {
            CgC.DelFile(lbAppiouid.Text, LinkButton2.Text);
            LinkButton2.Text = "";
            btDel2.Visible = false;
            lbFileNameList2.Visible = false;
        }


        #region 变量
        /// <summary>
        /// 合同
        /// </summary>
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        /// <summary>
        /// 审计
        /// </summary>
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();

        /// <summary>
        /// Performs file upload, download and delete, keyed by the case Iouid and a file type.
        /// </summary>
        private readonly CgClass CgC = new CgClass();

        /// <summary>
        /// 补录进度
        /// </summary>
        private readonly CG.BLL.CGApplication CgApplicationBLL = new CG.BLL.CGApplication();

        private readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();

        /// <summary>
        /// Holds the last business call result, where a non-null StrException signals failure.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// 管理人员
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        /// <summary>
        /// Plan rows, used for insert, delete, listing and summing.
        /// </summary>
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();

        /// <summary>
        /// The file type for the acceptance and audit reports.
        /// </summary>
        private readonly string FileType = "pmcheck";
        /// <summary>
        /// The file type for change agreements.
        /// </summary>
        private readonly string FileTypeChange = "pmchange"; 
        #endregion
    }
}
