/*
 * Lets a user with the permission category checked in Page_Load complete the contract record for
 * the purchase whose id arrives in the Iouid query value, along with its payment plan and
 * attachments. On first load, ShowList creates a contract row when none exists, taking it from the
 * bid list or else from the application, and then copies the stored contract into the form.
 * ViewEnterprise then offers the department's enterprise list if the company box is still empty.
 * Payment plan rows are added by BtAddPayClick and removed by GridView1RowDeleting, and both
 * refresh the totals through ViewPrice. BtAddNoticeClick validates the form, saves the contract in
 * two updates and redirects according to the acceptance choice.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using CG.BLL;
using System.Web;
using System.Web.UI.HtmlControls;

namespace Web.cg.show.supplement.cwgl
{
    public partial class SupplementContract : Page
    {
        /// <summary>
        /// CgC uploads and deletes attachment files filed under the contract id held in lbAppiouid.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        private readonly CGApplication applicationBLL = new CGApplication();
        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private readonly CGContract contractBLL = new CGContract();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// dsinfo and trinfo are reused as result holders by every handler, and each result's
        /// StrException is tested before its data is used. mg starts as an empty instance and is
        /// replaced from Session by most handlers before use.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LSPublic lspublicBLL = new LSPublic();
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CgEnterprise CgEnterpriseBLL = new CgEnterprise();
        /// <summary>
        /// FileType is passed with every UploadFile call.
        /// </summary>
        private readonly string FileType = "ht";
        /// <summary>
        /// Builds the form only on the first request; later postbacks are handled by the event
        /// handlers, which refresh only what they change.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // A user without the checked permission category gets an alert, and the page
                // script navigates back to the application page.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // ShowList must run before ViewEnterprise, because ViewEnterprise decides whether
                // to show the enterprise list by testing tbCompany, which ShowList fills.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                    ShowList();
                    ViewEnterprise();
                    return;
                }
                // Without an Iouid value there is no contract to load, so the page alerts and
                // navigates back to the supplement list.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                return;
            }
        }
        /// <summary>
        /// Shows the enterprise drop-down only when no company is stored on the contract and the
        /// user's department (mg.MgdDep) has at least one enterprise row.
        /// </summary>
        private void ViewEnterprise()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            ddlEnterprise.Visible = false;
            if (string.IsNullOrWhiteSpace(tbCompany.Text))
            {
                dsinfo = CgEnterpriseBLL.Select(mg.MgdDep);
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ddlEnterprise.DataSource = dsinfo.Ds.Tables[0];
                    ddlEnterprise.DataTextField = "company";
                    ddlEnterprise.DataValueField = "id";
                    ddlEnterprise.DataBind();
                    // The placeholder inserted at index 0 is recognised by its text in
                    // DdlEnterpriseSelectedIndexChanged and ignored there.
                    ddlEnterprise.Items.Insert(0, "请选择");
                    ddlEnterprise.Visible = true;
                }
            }
        }
        /// <summary>
        /// Choosing a real enterprise passes the contract id and the enterprise id to
        /// contractBLL.Up, then ShowList reloads the form so the stored contract values reappear in
        /// the text boxes.
        /// </summary>
        protected void DdlEnterpriseSelectedIndexChanged(object sender, EventArgs e)
        {
            if (string.Equals(ddlEnterprise.SelectedItem.Text, "请选择"))
            {
                return;
            }
            contractBLL.Up(lbAppiouid.Text, ddlEnterprise.SelectedItem.Value);
            ShowList();
        }

        /// <summary>
        /// Validates the whole form in a fixed order, stops at the first failure with an alert,
        /// then saves in two contractBLL.Up calls and redirects.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) {Response.Redirect("/Default.aspx");}
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // ShowList shows and checks CheckBox1 only when SelectConn finds no match for the
            // company in the department, so this records the typed company as a new enterprise. It
            // runs before any validation, so the insert happens even if a later check rejects the
            // form.
            if (CheckBox1.Checked)
            {
                CgEnterpriseBLL.Ins(tbCompany.Text.Trim(), tbBusinesslicense.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), mg.MgdDep);
            }
            // Each of the three radio lists must have a selection before the price rules below can
            // be checked.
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
            decimal price;
            try
            {
                // The price is parsed with the user's culture from mg.Cu(); text that is not a
                // number is caught and reported.
                price = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            // Index 1 is the option ShowList maps to a stored "否". For such contracts the price
            // text must be exactly "0", so "0.00" is rejected even though it parses to zero.
            if (RblFixedPrice.SelectedIndex == 1)
            {
                if (!string.Equals(tbPrice.Text.Trim(),"0"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，合同金额填“0”')</script>");
                    return;
                }
                // Without a fixed amount, neither acceptance nor audit may be set to their first
                // option.
                if (rblCheckstate.SelectedIndex == 0 || RblAudit.SelectedIndex == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，验收和审计选择“否”')</script>");
                    return;
                }
            }
            else
            {
                // With a fixed amount, a negative price is rejected; zero is allowed.
                if (price < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同金额不能小于0。')</script>");
                    return;
                }
                // With the second acceptance option, a payment plan must exist and must cover the
                // full price. For example, a price of 1000 with plan total 1000 leaves LbPriceC at
                // 0 and passes, while a plan total of 600 leaves 400 and is rejected.
                if (rblCheckstate.Items[1].Selected)
                {
                    if (GridView1.Rows.Count==0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                        return;
                    }
                    if (Convert.ToDecimal(LbPriceC.Text) > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }
                else
                {
                    // With the first acceptance option, part of the price must still be unplanned
                    // (LbPriceC above zero), so a plan covering the whole amount is rejected.
                    if (Convert.ToDecimal(LbPriceC.Text) <= 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('项目需要验收，请在验收后录入完整付款计划。')</script>");
                        return;
                    }
                }
                // A negative remainder means the plan total exceeds the contract price.
                if (Convert.ToDecimal(LbPriceC.Text) < 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划有误。')</script>");
                    return;
                }
            }
            // This first save writes the company details, check and audit choices, price and
            // fixed-price flag. It runs before the attachment and date checks, so these values
            // stay stored even if a later check stops the handler.
            trinfo = contractBLL.Up(lbTitle.Text, tbCompany.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbBusinesslicense.Text.Trim(), "", rblCheckstate.SelectedValue, RblAudit.SelectedValue, price, lbManager.Text, lbManagerName.Text, "补录编辑", lbAppiouid.Text, lbDepartment.Text, RblFixedPrice.SelectedItem.Value);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            string cblFileList1Value = "";
            // A file chosen in FileUpload1 is uploaded here only when the list is empty; otherwise
            // the upload button must be used.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                if (cblFileList.Items.Count==0)
                {
                    CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
                }
            }
            // Checked attachments are kept and joined with "|", and unchecked ones are deleted
            // from storage. For example, a.pdf checked and b.pdf unchecked gives "a.pdf", and
            // b.pdf is deleted.
            if (cblFileList.Items.Count > 0)
            {
                if (cblFileList.Items.Count > 0)
                {
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            cblFileList1Value = cblFileList1Value + cblFileList.Items[i].Text + "|";
                        }
                        else
                        {
                            CgC.DelFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                        }
                    }
                    cblFileList1Value = cblFileList1Value.TrimEnd('|');
                }
            }
            // At least one checked attachment is required, so unchecking every file (and thus
            // deleting them all) ends here with an alert.
            if (string.IsNullOrWhiteSpace(cblFileList1Value))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传合同。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbSigndate.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同起始日期。')</script>");
                return;
            }
            // An end date is required only for the second acceptance option, which is the option
            // that shows tbEnddate in CheckstateCh.
            if (rblCheckstate.SelectedIndex == 1 && string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同结束日期。')</script>");
                return;
            }
            DateTime dtsigndate;
            try
            {
                dtsigndate = Convert.ToDateTime(tbSigndate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                return;
            }
            // Dates are stored as strings formatted with the same culture used to parse them.
            string sigd = dtsigndate.ToString(mg.Cu());

            string epd = "";
            // The end date is parsed only for the second acceptance option; otherwise epd stays
            // empty.
            if (rblCheckstate.Items[1].Selected && !string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                DateTime dtenddt;
                try
                {
                    dtenddt = Convert.ToDateTime(tbEnddate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
                // An end date before the sign date is rejected; the same day is accepted.
                if (dtenddt < dtsigndate)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期不能小于生效日期。')</script>");
                    return;
                }
                epd = dtenddt.ToString(mg.Cu());
            }
            // This second save writes the other contract id, consigner, bank details, signer,
            // dates, manager and attachment list.
            trinfo = contractBLL.Up(tbConotherid.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), tbSignname.Text.Trim(), sigd, epd, lbManager.Text, lbManagerName.Text, "补录编辑", lbAppiouid.Text, lbTitle.Text, cblFileList1Value);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The first acceptance option continues to SupplementPmCheckApp.aspx; every other case
            // continues to SupplementCheckViewM.aspx, both keyed by the contract id.
            if (rblCheckstate.SelectedIndex == 0)
            {
                Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + lbAppiouid.Text);
            }
        }

        /// <summary>
        /// Makes sure a cg_contract row exists for the id in lbAppiouid, then copies that row into
        /// the form controls and refreshes the payment plan.
        /// </summary>
        private void ShowList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The contract row is created only when no cg_contract row has this conid yet, so
            // later calls only reload it.
            if (!lspublicBLL.ExistValue("cg_contract", "conid", lbAppiouid.Text))
            {
                // Bid-list data is preferred: its first row supplies the department, title,
                // winning bidder and winning price for the new contract.
                dsinfo = bidlistBLL.SelectBidList(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    var department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    var bidnoticetitle = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                    var winbider = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
                    var wbp = dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
                    decimal price;
                    if (!string.IsNullOrWhiteSpace(wbp))
                    {
                        try
                        {
                            price = Convert.ToDecimal(wbp, mg.Cu());
                        }
                        catch
                        {
                        }
                    }
                    // An empty winning price becomes 0. A value that does not parse shows an alert
                    // and no contract is inserted.
                    try
                    {
                        price = string.IsNullOrWhiteSpace(wbp) ? 0m : Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString(), mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('价格格式不正确。')</script>");
                        return;
                    }
                    trinfo = contractBLL.InsContract(lbAppiouid.Text, bidnoticetitle, price, winbider, mg.MgId, mg.MgName, "补录编辑", department, "是");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    // Without bid-list rows, the application supplies the department and title,
                    // and the contract starts with price 0 and no winner.
                    dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        var department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                        var title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                        var winbider = "";
                        decimal price = new decimal();
                        trinfo = contractBLL.InsContract(lbAppiouid.Text, title, price, winbider, mg.MgId, mg.MgName,
                            "补录编辑", department, "是");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                    else
                    {
                        // When neither source has a row, nothing is inserted and the form is left
                        // unfilled.
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('查询数据异常。')</script>");
                        return;
                    }
                }
            }

            // If the contract table returns no row, none of the controls below are set.
            var dtable = contractBLL.Select(lbAppiouid.Text);
            if (dtable.Rows.Count > 0)
            {
                // lbAppiouid is overwritten with the stored conid, which later saves and uploads
                // use as the key.
                lbAppiouid.Text = dtable.Rows[0]["conid"].ToString();
                lbDepartment.Text = dtable.Rows[0]["department"].ToString();
                tbLiaison.Text = dtable.Rows[0]["liaison"].ToString();
                lbManager.Text = dtable.Rows[0]["managerid"].ToString();
                lbManagerName.Text = dtable.Rows[0]["managername"].ToString();
                lbTitle.Text = dtable.Rows[0]["conname"].ToString();
                lbTitle.Text = dtable.Rows[0]["conname"].ToString();
                tbCompany.Text = dtable.Rows[0]["company"].ToString();
                tbAddress.Text = dtable.Rows[0]["address"].ToString();
                tbTel.Text = dtable.Rows[0]["tel"].ToString();
                tbEmail.Text = dtable.Rows[0]["email"].ToString();
                tbBusinesslicense.Text = dtable.Rows[0]["businesslicense"].ToString();
                // The list is cleared before refilling, so repeated calls do not duplicate names.
                // Every stored name is added already checked, so saving without unchecking keeps
                // all of them.
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dtable.Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    string[] fn = dtable.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fn.Length; i++)
                    {
                        cblFileList.Items.Add(fn[i]);
                        cblFileList.Items.FindByValue(fn[i]).Selected = true;
                    }
                }
                // A stored "是" selects item 0 and "否" selects item 1; any other value clears the
                // list. The same mapping is used for checkstate and audit below.
                if (string.Equals(dtable.Rows[0]["fixedprice"].ToString(), "是"))
                {
                    RblFixedPrice.Items[0].Selected = true;
                }
                else if (string.Equals(dtable.Rows[0]["fixedprice"].ToString(), "否"))
                {
                    RblFixedPrice.Items[1].Selected = true;
                }
                else
                {
                    RblFixedPrice.ClearSelection();
                }
                // When acceptance is stored as "是", the end-date box and its label are hidden.
                if (string.Equals(dtable.Rows[0]["checkstate"].ToString(), "是"))
                {
                    rblCheckstate.Items[0].Selected = true;
                    tbEnddate.Visible = false;
                    lb1.Visible = false;
                }
                else
                {
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    if (string.Equals(dtable.Rows[0]["checkstate"].ToString(), "否"))
                    {
                        rblCheckstate.Items[1].Selected = true;
                    }
                    else
                    {
                        rblCheckstate.ClearSelection();
                    }
                }
                if (string.Equals(dtable.Rows[0]["audit"].ToString(), "是"))
                {
                    RblAudit.Items[0].Selected = true;
                }
                else if (string.Equals(dtable.Rows[0]["audit"].ToString(), "否"))
                {
                    RblAudit.Items[1].Selected = true;
                }
                else
                {
                    RblAudit.ClearSelection();
                }
                // tbPrice must be filled before ViewPrice, because ViewPrice parses it to compute
                // the totals.
                tbPrice.Text = dtable.Rows[0]["price"].ToString();
                amountBig.Text = lspublicBLL.NumtoChinese(tbPrice.Text);
                tbConotherid.Text = dtable.Rows[0]["conotherid"].ToString();
                tbConsigner.Text = dtable.Rows[0]["consigner"].ToString();
                tbDepositbank.Text = dtable.Rows[0]["depositbank"].ToString();
                tbBankaccount.Text = dtable.Rows[0]["bankaccount"].ToString();
                tbSignname.Text = dtable.Rows[0]["signname"].ToString();
                tbSigndate.Text = dtable.Rows[0]["signdate"].ToString();
                tbEnddate.Text = dtable.Rows[0]["enddate"].ToString();
                ViewPrice();
                // A count of zero from SelectConn means the company is not among the department's
                // enterprises, so CheckBox1 is offered checked for BtAddNoticeClick to insert it.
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
                // CheckstateCh runs after ViewPrice, so its setting of Panel1 visibility overrides
                // the one ViewPrice made.
                CheckstateCh();
            }
        }

        /// <summary>
        /// Uploads the chosen file into cblFileList under the contract id and reveals the file-list
        /// label once the list has items.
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
        /// Binds the payment plan and computes the planned total (LbPriceA), the share of the price
        /// it covers (LbPriceB) and the unplanned remainder (LbPriceC). For example, a price of
        /// 1000 with plan total 400 gives 400, 40 and 600, and Panel1 is shown because 600 is above
        /// zero.
        /// </summary>
        private void ViewPrice()
        {
            GridView1.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataBind();
            // Only the last plan row gets its delete link made visible, so the delete button
            // appears only on the most recent entry.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)(GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel"))).Visible = true;
            }
            decimal p1 = Convert.ToDecimal(tbPrice.Text.Trim());
            decimal p2 =CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            LbPriceA.Text = p2.ToString();
            decimal p3 = p1 - p2;
            LbPriceC.Text = p3.ToString();
            if (p3 > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
            decimal p4 = 0;
            // With a zero price, the percentage stays 0 instead of dividing by zero.
            if (p1 > 0)
            {
                p4 = Math.Round((p2 * 100 / p1), 2);
            }
            LbPriceB.Text = p4.ToString();
        }
        /// <summary>
        /// Adds one payment plan entry after checking the selections, the price, the date and the
        /// amount, then recomputes the totals.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (rblCheckstate.SelectedItem == null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择是否验收。')</script>");
                return;
            }
            if (RblAudit.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否需要审计')</script>");
                return;
            }
            // p3 is the planned total that ViewPrice last wrote into LbPriceA.
            var p1 = Convert.ToDecimal(tbPrice.Text.Trim());
            var p3 = Convert.ToDecimal(LbPriceA.Text);
            // A contract with zero or negative price takes no payment entries.
            if (p1 <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本项目无需付款')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime dtDate;
            try
            {
                dtDate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            // Column 2 of the last row holds the previous payment date. A new date before it is
            // rejected; the same date is accepted.
            if (GridView1.Rows.Count > 0 && dtDate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                return;
            }
            var sp = TextBox1.Text.Trim();
            decimal dp;
            if (!string.IsNullOrWhiteSpace(sp))
            {
                try
                {
                    // A trailing "%" means a share of the price, rounded to 2 places, so "30%" of
                    // 1000 gives 300. Any other text is read as an amount in the user's culture.
                    if (string.Equals(sp.Substring(sp.Length - 1), "%"))
                    {
                        dp = Math.Round((p1 * Convert.ToDecimal(sp.TrimEnd('%')) / 100), 2);
                    }
                    else
                    {
                        dp = Convert.ToDecimal(sp, mg.Cu());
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
            // When this payment would reach or pass the price, it is cut to the remainder and an
            // alert is shown, but the entry is still saved. For example, with price 1000, 400
            // planned and an input of 700, the payment becomes 600. An exact 600 also shows the
            // alert.
            if ((dp + p3) >= p1)
            {
                dp = p1 - p3;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + dp.ToString(mg.Cu()) + "元')</script>");
            }
            // p4 is the cumulative share after this payment, written into the entry's text. For
            // example, (300 + 400) * 100 / 1000 = 70.
            decimal p4 = 0;
            if (p1 != 0)
            {
                p4 = Math.Round((dp + p3) * 100 / p1, 2);
            }
            // Plan numbers follow the row count, so the new entry gets the next number after the
            // shown rows.
            var plannumber = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, plannumber, dp, "付至合同金额" + p4.ToString() + "%", dtDate);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewPrice();

        }
        /// <summary>
        /// Deletes the plan entry whose id is in hidden column 5 of the clicked row, then
        /// recomputes the totals through ViewPrice.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            ViewPrice();
        }
        /// <summary>
        /// Hides column 5, the id column used by GridView1RowDeleting, and gives every cell an
        /// equal width. The width uses integer division, so 6 cells get 16% each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var w = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblCheckstateSelectedIndexChanged(object sender, EventArgs e)
        {
            CheckstateCh();
        }

        /// <summary>
        /// Applies the acceptance choice to the form. With the first option, the end date and
        /// payment panel are hidden. With the second, they are shown and audit is forced to its
        /// second option and locked. With no selection, audit is cleared and unlocked and the panel
        /// is hidden.
        /// </summary>
        private void CheckstateCh()
        {
            if (rblCheckstate.SelectedIndex == 0)
            {
                tbEnddate.Visible = false;
                lb1.Visible = false;
                Panel1.Visible = false;
                RblAudit.Enabled = true;
            }
            else
            {
                tbEnddate.Visible = true;
                lb1.Visible = true;
                if (rblCheckstate.SelectedIndex == 1)
                {
                    Panel1.Visible = true;
                    RblAudit.Items[1].Selected = true;
                    RblAudit.Enabled = false;
                }
                else
                {
                    Panel1.Visible = false;
                    RblAudit.ClearSelection();
                    RblAudit.Enabled = true;
                }
            }
        }
    }
}
