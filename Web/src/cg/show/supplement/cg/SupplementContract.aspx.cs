/*
 * Lets a procurement user complete or edit a supplementary contract record, keyed by the "Iouid"
 * query value that is kept in lbAppiouid for every later call. On first load, ShowList creates the
 * cg_contract row if it is missing, seeding it from the bid list or else from the application, and
 * then fills the form from that row. The submit handler validates the contract terms against the
 * pay plan and saves the contract in two Up calls with the attachment list in between, then
 * redirects based on the acceptance choice. Pay plan rows are added and deleted through the grid,
 * and ViewPrice recomputes the paid total, the percentage and the remainder after each change.
 * CheckstateCh keeps the end date, the payment panel and the audit choice consistent with the
 * acceptance radio.
 */
using System;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;
// ReSharper disable ConvertToAutoProperty
// ReSharper disable CheckNamespace

namespace Web.cg.show.supplement.cg
{
    public partial class SupplementContract : System.Web.UI.Page
    {
        /// <summary>
        /// Handles uploading and deleting attachment files under the record's key; the constant
        /// FileType is passed along as the file category.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        private readonly CGApplication applicationBLL = new CGApplication();
        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private readonly CGContract contractBLL = new CGContract();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Shared result holder for query calls; a non-null StrException marks a failed query and
        /// is shown as an alert.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared result holder for write calls, checked through StrException in the same way as
        /// dsinfo.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reassigned from Session["mg"] in each handler before MgId, MgdDep, MgName or Cu() are
        /// read.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LSPublic lspublicBLL = new LSPublic();
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CgEnterprise CgEnterpriseBLL = new CgEnterprise();
        /// <summary>
        /// Category tag passed to every CgC.UploadFile call, so all contract attachments are stored
        /// under the same kind.
        /// </summary>
        private readonly string FileType = "ht";

        /// <summary>
        /// Access needs both a Session["mg"] entry and ExistStaff for the "采购" category; a postback
        /// only repeats these checks because the controls keep their state between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the rest of the handler does
                    // not run without a session entry.
                    Response.Redirect("/Default.aspx");
                }
                else if (!PermissionCategoriesBLL.ExistStaff(((Mg)Session["mg"]).MgId, "采购"))
                {
                    Response.Redirect("/cg/show/application/Application.aspx");
                }
                // Nothing is reloaded on a postback, so values the user has edited are not
                // overwritten by the stored row.
                return;
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            // The key is required because every query and write on this page uses it; without it
            // the user is sent back to the list page.
            if (string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                return;
            }
            lbAppiouid.Text = Request.QueryString["Iouid"];
            // ShowList must run before ViewEnterprise, because ViewEnterprise decides whether to
            // show the dropdown by reading the tbCompany value that ShowList loads.
            ShowList();
            ViewEnterprise();
        }
        /// <summary>
        /// Offers the department's saved enterprises only while the contract has no company yet;
        /// once tbCompany holds text, the dropdown stays hidden.
        /// </summary>
        private void ViewEnterprise()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            ddlEnterprise.Visible = false;
            if (!string.IsNullOrWhiteSpace(tbCompany.Text))
            {
                return;
            }
            dsinfo = CgEnterpriseBLL.Select(mg.MgdDep);
            // An empty enterprise list or a failed query leaves the dropdown hidden, so the user
            // types the company details by hand.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                return;
            }
            ddlEnterprise.DataSource = dsinfo.Ds.Tables[0];
            ddlEnterprise.DataTextField = "company";
            ddlEnterprise.DataValueField = "id";
            ddlEnterprise.DataBind();
            // The placeholder goes in at index 0 after binding, so it appears first and is ignored
            // by the selection handler.
            ddlEnterprise.Items.Insert(0, "请选择");
            ddlEnterprise.Visible = true;
        }

        /// <summary>
        /// Picking a real enterprise writes its id to the contract through Up, then ShowList
        /// reloads the form so the company fields show the enterprise's stored details.
        /// </summary>
        protected void DdlEnterpriseSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.Equals(ddlEnterprise.SelectedItem.Text,"请选择",StringComparison.Ordinal))
            {
                contractBLL.Up(lbAppiouid.Text, ddlEnterprise.SelectedItem.Value);
                ShowList();
            }
        }

        /// <summary>
        /// Submit order: optionally save the enterprise, validate the terms, save the main contract
        /// fields, settle the attachments, validate the dates, save the signing fields, then
        /// redirect. Each failed check shows an alert and stops, but earlier writes such as the
        /// enterprise insert and the first Up are already stored by then.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (CheckBox1.Checked)
            {
                // CheckBox1 is checked by ShowList when this company is not yet among the
                // department's enterprises, so a submit adds it before any of the validation below
                // runs.
                CgEnterpriseBLL.Ins(tbCompany.Text.Trim(), tbBusinesslicense.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), mg.MgdDep);
            }
            /////////合同内容
            if (RblFixedPrice.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否为固定金额合同')</script>");
                return;
            }
            if (rblCheckstate.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否需要验收')</script>");
                return;
            }
            if (RblAudit.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否需要审计')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPrice.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入合同金额。')</script>");
                return;
            }
            decimal tbprice;
            try
            {
                // The amount is parsed with the provider from mg.Cu(); text that cannot be parsed
                // stops the submit.
                tbprice = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            // Index 1 of RblFixedPrice is "否" (not fixed). Such a contract must carry the literal
            // text "0", so "0.00" is rejected even though it parses to zero, and its acceptance
            // and audit must not be at index 0 ("是").
            if (RblFixedPrice.SelectedIndex == 1)
            {
                if (!string.Equals(tbPrice.Text.Trim(), "0"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，合同金额填“0”')</script>");
                    return;
                }
                if (rblCheckstate.SelectedIndex == 0 || RblAudit.SelectedIndex == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，验收和审计选择“否”')</script>");
                    return;
                }
            }
            else
            {
                if (tbprice < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同金额不能小于0。')</script>");
                    return;
                }
                // remain is the contract amount minus the pay plan total that ViewPrice wrote into
                // LbPriceA. For example, an amount of 1000 with a plan total of 1000 gives 0, and
                // a plan total of 600 gives 400.
                var remain = tbprice - Convert.ToDecimal(LbPriceA.Text);
                // Items[1] of rblCheckstate is "否" (no acceptance). In that case the full amount
                // must already be planned: at least one row is required and remain must not be
                // above 0.
                if (rblCheckstate.Items[1].Selected)
                {
                    if (GridView1.Rows.Count == 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                        return;
                    }
                    if (remain > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }
                else
                {
                    // When acceptance is needed, the plan must leave something unpaid: remain 0 or
                    // below is rejected, because the final payment is entered after acceptance.
                    if (remain <= 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('项目需要验收，请在验收后录入完整付款计划。')</script>");
                        return;
                    }
                }
                // A plan total above the contract amount is rejected in both branches; this check
                // is only reached on the no-acceptance path when remain is exactly 0.
                if (remain < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划有误。')</script>");
                    return;
                }
            }
            // First save: company, contact, acceptance, audit, amount and fixed-price flag, tagged
            // with the "补录编辑" action label and the manager and department loaded by ShowList.
            trinfo = contractBLL.Up(lbTitle.Text, tbCompany.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(),
                tbTel.Text.Trim(), tbEmail.Text.Trim(),
                tbBusinesslicense.Text.Trim(), "", rblCheckstate.SelectedValue, RblAudit.SelectedValue, tbprice,
                lbManager.Text, lbManagerName.Text,"补录编辑",lbAppiouid.Text,lbDepartment.Text, RblFixedPrice.SelectedItem.Value);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            var att = "";
            // A file still waiting in FileUpload1 is uploaded here only when no attachments are
            // listed yet; otherwise it is ignored and btUpload has to be used.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                // Checked entries are kept and joined with '|', and unchecked ones are deleted
                // from storage. For example, a.pdf checked and b.pdf unchecked gives att "a.pdf"
                // and removes b.pdf.
                for (var i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        att += cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        CgC.DelFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                    }
                }
                att = att.TrimEnd('|');
            }
            // At least one attachment must stay checked; by this point the unchecked files have
            // already been deleted.
            if (string.IsNullOrWhiteSpace(att))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传合同。')</script>");
                return;
            }
            var sigh = tbSigndate.Text.Trim();
            if (string.IsNullOrWhiteSpace(sigh))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同起始日期。')</script>");
                return;
            }
            // The end date is required only when no acceptance is needed (index 1); with
            // acceptance, CheckstateCh hides that field.
            if (rblCheckstate.SelectedIndex == 1 && string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同结束日期。')</script>");
                return;
            }
            DateTime dt1;
            try
            {
                dt1 = Convert.ToDateTime(tbSigndate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                return;
            }
            // The start date is saved in its re-formatted form via mg.Cu(), while the end date
            // below is saved as the raw trimmed text.
            var sigd = dt1.ToString(mg.Cu());
            if (rblCheckstate.Items[1].Selected)
            {
                if (!string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
                {
                    try
                    {
                        var dt2 = Convert.ToDateTime(tbEnddate.Text.Trim(), mg.Cu());
                        // The end date may equal the start date but not come before it; an end
                        // date that cannot be parsed gets its own alert.
                        if (dt2 < dt1)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('合同结束日期不能小于生效日期。')</script>");
                            return;
                        }
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('合同结束日期格式不正确。')</script>");
                        return;
                    }
                }
            }
            var ende = tbEnddate.Text.Trim();
            // Second save: the other party's id, signer, bank details, signatory name, dates and
            // the '|'-joined attachment list.
            trinfo = contractBLL.Up(tbConotherid.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(),
                tbSignname.Text.Trim(), sigd, ende,
                lbManager.Text,
                lbManagerName.Text, "补录编辑", lbAppiouid.Text,lbTitle.Text,att);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Index 0 ("是") means acceptance is needed, so the flow continues on the acceptance
            // page instead of the view page.
            if (rblCheckstate.SelectedIndex == 0)
            {
                Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + lbAppiouid.Text);
                return;
            }
            // Only fixed-price contracts get the application's pay-plan flag set to "是" before the
            // view page opens.
            if (RblFixedPrice.SelectedIndex == 0) applicationBLL.UpPayPlan(lbAppiouid.Text, "是");
            Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// Ensures a contract row exists for the key and then copies it into the form. The bid list
        /// is tried first, and only if it has no rows is the application used, with an empty winner
        /// and a price of 0. Any failed query or insert stops with an alert before the form is
        /// filled.
        /// </summary>
        private void ShowList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The row counts as present when cg_contract has a conid equal to the key, so the
            // seeding below runs at most once per record.
            if (!lspublicBLL.ExistValue("cg_contract", "conid", lbAppiouid.Text))
            {
                dsinfo = bidlistBLL.SelectBidList(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    var department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    var bidnoticetitle = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                    var winbider = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
                    var winbidpri = dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
                    decimal price;
                    if (!string.IsNullOrWhiteSpace(winbidpri))
                    {
                        try
                        {
                            price = Convert.ToDecimal(winbidpri, mg.Cu());
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    // An empty winning price becomes 0m; a value that cannot be parsed stops with
                    // an alert before any contract row is inserted.
                    try
                    {
                        price = string.IsNullOrWhiteSpace(winbidpri) ? 0m : Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString(), mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('价格格式不正确。')</script>");
                        return;
                    }
                    // The new contract is seeded with the bid notice title, the winning bidder and
                    // price, the current user as manager, and the flag "是".
                    trinfo = contractBLL.InsContract(lbAppiouid.Text, bidnoticetitle, price, winbider, mg.MgId,
                        mg.MgName,"补录编辑",department,"是");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                        var title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                        var winbider = "";
                        decimal price = 0;
                        trinfo = contractBLL.InsContract(lbAppiouid.Text, title, price, winbider, mg.MgId, mg.MgName, "补录编辑", department,"是");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('查询数据异常。')</script>");
                        return;
                    }
                }
            }
            var dt = contractBLL.Select(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                // The key label is rewritten from conid, so later calls use the stored value.
                lbAppiouid.Text = dt.Rows[0]["conid"].ToString();
                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                tbLiaison.Text = dt.Rows[0]["liaison"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagerName.Text = dt.Rows[0]["managername"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                tbCompany.Text = dt.Rows[0]["company"].ToString();
                tbAddress.Text = dt.Rows[0]["address"].ToString();
                tbTel.Text = dt.Rows[0]["tel"].ToString();
                tbEmail.Text = dt.Rows[0]["email"].ToString();
                tbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                //////附件信息
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // The attachment column holds names joined by '|', the same form the submit
                    // handler writes; each name is listed and pre-checked, so an unchanged submit
                    // keeps every file.
                    var attlist = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < attlist.Length; i++)
                    {
                        cblFileList.Items.Add(attlist[i]);
                        cblFileList.Items.FindByValue(attlist[i]).Selected = true;
                    }
                }
                // The radio lists hold "是" at index 0 and "否" at index 1; any other stored value
                // clears the selection, which makes the submit alert until the user chooses.
                if (string.Equals(dt.Rows[0]["fixedprice"].ToString(), "是", StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[0].Selected = true;
                }
                else if (string.Equals(dt.Rows[0]["fixedprice"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[1].Selected = true;
                }
                else
                {
                    RblFixedPrice.ClearSelection();
                }
                // Stored acceptance "是" hides the end date; any other value shows it. CheckstateCh
                // at the end sets these again from the radio.
                if (string.Equals(dt.Rows[0]["checkstate"].ToString(), "是", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[0].Selected = true;
                    tbEnddate.Visible = false;
                    lb1.Visible = false;
                }
                else
                {
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    if (string.Equals(dt.Rows[0]["checkstate"].ToString(), "否", StringComparison.Ordinal))
                    {
                        rblCheckstate.Items[1].Selected = true;
                    }
                    else
                    {
                        rblCheckstate.ClearSelection();
                    }
                }

                if (string.Equals(dt.Rows[0]["audit"].ToString(), "是", StringComparison.Ordinal))
                {
                    RblAudit.Items[0].Selected = true;
                }
                else if (string.Equals(dt.Rows[0]["audit"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblAudit.Items[1].Selected = true;
                }
                else
                {
                    RblAudit.ClearSelection();
                }
                tbPrice.Text = dt.Rows[0]["price"].ToString();
                // The amount is also shown in Chinese words via NumtoChinese, as loaded; it does
                // not change while the user edits tbPrice.
                amountBig.Text = lspublicBLL.NumtoChinese(tbPrice.Text);
                tbConotherid.Text = dt.Rows[0]["conotherid"].ToString();
                tbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                tbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                tbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                tbSignname.Text = dt.Rows[0]["signname"].ToString();
                tbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                tbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                // ViewPrice must run after tbPrice is filled because it parses that text to
                // compute the plan totals.
                ViewPrice();
                // A count of 0 means the company is not among the department's enterprises, so the
                // box is shown pre-checked and a submit will save it.
                if (CgEnterpriseBLL.SelectConn(tbCompany.Text.Trim(), mg.MgdDep) == 0)
                {
                    CheckBox1.Visible = true;
                    CheckBox1.Checked = true;
                }
                else
                {
                    CheckBox1.Checked = false;
                    CheckBox1.Visible = false;
                }
                // Runs last so the acceptance choice decides the final visibility of the end date
                // and the payment panel, overriding what ViewPrice set on Panel1.
                CheckstateCh();
            }
        }
        /// <summary>
        /// Uploads immediately and adds the file to cblFileList; the submit handler later keeps or
        /// deletes each listed file depending on whether it is checked.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Rebinds the pay plans and derives three labels: LbPriceA is the planned total, LbPriceC
        /// is the amount minus that total, and LbPriceB is the planned share in percent. For
        /// example, 1000 with 250 planned gives 250, 750 and 25.00.
        /// </summary>
        private void ViewPrice()
        {
            GridView1.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataBind();
            // Only the newest row exposes its delete link, so plans are removed from the end back.
            if (GridView1.Rows.Count > 0)
            {
                ((System.Web.UI.WebControls.LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            var price = Convert.ToDecimal(tbPrice.Text.Trim());
            ////付款计划有多条的情况
            var paycount = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            LbPriceA.Text = paycount.ToString();
            var lastpay = price - paycount;
            LbPriceC.Text = lastpay.ToString();
            // The add-payment panel is shown only while part of the amount is still unplanned.
            if (lastpay > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
            decimal paycb = 0;
            // A zero or negative amount leaves the percentage at 0 and avoids dividing by zero.
            if (price > 0)
            {
                paycb = paycount * 100 / price;
                paycb = Math.Round(paycb, 2);
            }
            LbPriceB.Text = paycb.ToString();
        }
        /// <summary>
        /// Adds one pay plan row. The amount is entered either as a value or as a percentage of the
        /// contract amount, its date may not precede the last row's date, and the running share is
        /// stored as text on the row.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (rblCheckstate.SelectedItem == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择是否验收。')</script>");
                return;
            }
            if (RblAudit.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否需要审计')</script>");
                return;
            }
            decimal price;
            try
            {
                // Parsed here without mg.Cu(), unlike the submit handler; the value must be above
                // 0 for any plan to be added.
                price = Convert.ToDecimal(tbPrice.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            // Reuses the planned total that ViewPrice last wrote into the label, rather than
            // querying it again.
            var sumprice = Convert.ToDecimal(LbPriceA.Text);
            if (price <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本项目无需付款')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            decimal payprice;
            DateTime payD;
            try
            {
                payD = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            if (GridView1.Rows.Count > 0)
            {
                // Grid cell 2 holds the last plan's date, so dates must not go backwards from row
                // to row.
                var lastD = Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu());
                if (payD < lastD)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            var payA = TextBox1.Text.Trim();
            if (!string.IsNullOrWhiteSpace(payA))
            {
                try
                {
                    // A trailing '%' means a share of the amount, rounded to 2 places. For
                    // example, "30%" of 2000 gives 600.00, while "600" is taken as the amount
                    // itself.
                    if (string.Equals(payA.Substring(payA.Length - 1), "%", StringComparison.Ordinal))
                    {
                        var paypb = price * Convert.ToDecimal(payA.TrimEnd('%')) / 100;
                        payprice = Math.Round(paypb, 2);
                    }
                    else
                    {
                        payprice = Convert.ToDecimal(payA, mg.Cu());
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
            // A payment that would reach or pass the amount is cut down to the remainder and
            // reported in an alert, and the insert still goes ahead. For example, amount 1000,
            // planned 600, input "50%": 500 becomes 400.
            if (payprice + sumprice >= price)
            {
                payprice = price - sumprice;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + payprice.ToString(mg.Cu()) + "元')</script>");
            }
            decimal pb = 0;
            if (price != 0)
            {
                // The stored note carries the cumulative share after this payment; with the
                // example above, (400 + 600) * 100 / 1000 gives "付至合同金额100%".
                pb = (payprice + sumprice) * 100 / price;
                pb = Math.Round(pb, 2);
            }
            // The sequence number is the current row count plus one, so it depends on rows being
            // removed only from the end.
            var sum = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, sum, payprice, "付至合同金额" + pb + "%", payD);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewPrice();
        }

        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // Grid cell 5 holds the plan's identifier; it is hidden in GridView1RowCreated but
                // still read here for Del.
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Runs even when the delete call reports an error, so the totals and the delete link
            // reflect what is stored.
            ViewPrice();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 5 is hidden in every row, header included, yet still counts toward the width
            // split below.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division shares the width evenly; for example, 6 cells give 16% each.
            var wit = 100 / e.Row.Cells.Count;
            for (var a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + wit.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblCheckstateSelectedIndexChanged(object sender, EventArgs e)
        {
            CheckstateCh();
        }

        /// <summary>
        /// Index 0 ("是", acceptance needed) hides the end date and the payment panel and lets audit
        /// be chosen. Index 1 shows both, forces audit to its second item ("否") and locks it. With
        /// no choice, the end date shows, the panel hides and audit is cleared.
        /// </summary>
        private void CheckstateCh()
        {
            switch (rblCheckstate.SelectedIndex)
            {
                case 0:
                    tbEnddate.Visible = false;
                    lb1.Visible = false;
                    Panel1.Visible = false;
                    RblAudit.Enabled = true;
                    break;
                case 1:
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    Panel1.Visible = true;
                    RblAudit.Items[1].Selected= true;
                    RblAudit.Enabled = false;
                    break;
                default:
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    Panel1.Visible = false;
                    RblAudit.ClearSelection();
                    RblAudit.Enabled = true;
                    break;
            }
        }
    }
}
