/*
 * Lets staff who hold the "采购" permission complete one contract record, chosen by the "iouid"
 * query value. On first load it fills the labels and text boxes from that contract's row, lists
 * its plan files and attachments, and shows the payment plan. Adding a payment row or deleting the
 * last one is followed by ViewPrice, which rebinds the grid and rewrites LbPriceA, LbPriceB and
 * LbPriceC; later checks read those labels back as decimals. The save button checks the dates, the
 * attachments and, for the "完成" state, the payment plan, then calls CGContractBLL.Up and goes to
 * the contract list. Every message reaches the browser as a startup alert script.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using CG.BLL;
using System.Data;

namespace Web.cg.show.contact
{
    public partial class ContractEdit2 : System.Web.UI.Page
    {
        readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly CG.BLL.CgEnterprise CgEnterpriseBLL = new CG.BLL.CgEnterprise();
        readonly CgClass CgC = new CgClass();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Holds the result of the latest BLL write; each caller treats a non-null StrException as
        /// failure and shows it in an alert.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();

        /// <summary>
        /// Passed to CgC.UploadFile as the file type for every upload made from this page, both in
        /// BtUploadClick and in the save handler.
        /// </summary>
        readonly string FileType = "ht"; 

        /// <summary>
        /// All work happens only on the first request. Postbacks skip the loading, so controls keep
        /// their values from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below runs only
                    // when a session user exists.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Without the permission, the alert-and-navigate script is registered and the
                // method returns before ShowList, so no contract data is loaded.
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(
                       this.GetType(),
                       "",
                       "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>"
                    );
                    return;
                }
                ShowList();
            }
        }

        /// <summary>
        /// Runs its steps in this order: session and permission check, pick up a pending upload,
        /// build the attachment string, require a start date, run the extra checks for the "完成"
        /// state, parse the dates, save, then redirect.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }

            string conatt = "";
            // A chosen but not yet uploaded file is uploaded only when the list is still empty;
            // once files are listed, uploading is left to BtUploadClick.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)//存在未提交的附件
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbConid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                // Checked names are joined with '|', for example "a.pdf|b.doc|", which becomes
                // "a.pdf|b.doc" after the trim. Unchecked files are deleted from storage here,
                // before the checks below, so the deletion stands even if a later check returns.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        conatt = conatt + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        CgC.DelFile(lbConid.Text, cblFileList.Items[i].Text);//删除未勾选的附件
                    }
                }
                conatt = conatt.TrimEnd(new char[] { '|' });
            }
            // A start date is required in every state, not only for "完成".
            if (string.IsNullOrWhiteSpace(tbSigndate.Text.Trim()))
            {                
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请录入合同起始日期。')</script>");
                return;
            }
            if (string.Equals(ddlState.Text, "完成"))
            {
                // CheckBox1 is checked by DdlStateSelectedIndexChanged when the company is not yet
                // on record for the user's department. Saving then inserts the enterprise from the
                // page fields.
                if (CheckBox1.Checked)
                {
                    CgEnterpriseBLL.Ins(lbCompany.Text, lbBusinesslicense.Text, lbLiaison.Text, lbAddress.Text, lbTel.Text, lbEmail.Text, 
                        tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), mg.MgdDep);
                }

                // For audited projects some amount must stay unplanned. With price 1000 and 1000
                // already planned, LbPriceC is 0 and the save is refused.
                if (string.Equals(LbAudit.Text, "是"))
                {
                    if (Convert.ToDecimal(LbPriceC.Text) <= 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('项目需要审计，最后一次付款计划应在审计后录入。')</script>");
                        return;
                    }
                }
                else if (!string.Equals(lbCheckState.Text, "是"))
                {
                    if (string.Equals(CGContractBLL.GetFixedPrice(lbConid.Text), "是"))
                    {
                        if (Convert.ToDecimal(LbPriceC.Text) > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请按合同约定录入完整的付款计划。')</script>");
                            return;
                        }

                        if (!string.Equals(CGApplicationBLL.GetMaintenance(lbConid.Text), "是"))
                        {
                            trinfo = CGApplicationBLL.UpPayPlan(lbConid.Text, "是");
                            if (trinfo.StrException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                    }
                    // The end date is demanded only in this branch. For check-state contracts
                    // ShowList hides the end-date box.
                    if (string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请录入合同结束日期。')</script>");
                        return;
                    }
                }
                // Finishing needs at least one checked attachment; conatt stays empty when no item
                // is selected.
                if (string.IsNullOrWhiteSpace(conatt))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传正式合同。')</script>");
                    return;
                } 
            }
            string conotherid = tbConotherid.Text.Trim();
            string consigner = tbConsigner.Text.Trim();
            string depositbank = tbDepositbank.Text.Trim();
            string bankaccount = tbBankaccount.Text.Trim();
            string signname = tbSignname.Text.Trim();
            DateTime signdate;
            try
            {
                // The date is parsed with the user's culture from mg.Cu() and formatted back with
                // the same culture for Up.
                signdate = Convert.ToDateTime(tbSigndate.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同生效日期格式不正确。')</script>");
                return;
            }
            string signdatestr = signdate.ToString(mg.Cu());
            string enddatestr = "";
            if (!string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                DateTime enddate;
                try
                {
                    enddate = Convert.ToDateTime(tbEnddate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
                // An end date is optional outside the branch above. When one is given it may equal
                // the start date but not precede it.
                if (enddate < signdate)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期不能小于生效日期。')</script>");
                    return;
                }
                enddatestr = enddate.ToString(mg.Cu());
            }
            // enddatestr is "" when no end date was entered. The redirect below is reached only
            // when Up reports no exception.
            trinfo = CGContractBLL.Up(
                conotherid, consigner, depositbank, bankaccount, signname, signdatestr, enddatestr, mg.MgId, mg.MgName, ddlState.Text,
                lbConid.Text, lbConname.Text, conatt
                ); 
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            Response.Redirect("/cg/show/contract/Contract.aspx");
        }

        /// <summary>
        /// Stores the query value in lbConid, the contract key that every other handler reads. When
        /// no row is found, the controls keep their markup defaults.
        /// </summary>
        private void ShowList()
        {
            lbConid.Text = Request.QueryString["iouid"];
            DataTable dt = CGContractBLL.Select(lbConid.Text);
            if (dt.Rows.Count > 0)
            {
                lbConname.Text = dt.Rows[0]["conname"].ToString();
                tbConotherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbLiaison.Text = dt.Rows[0]["liaison"].ToString();
                tbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                tbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                tbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                LbAudit.Text = dt.Rows[0]["audit"].ToString();
                LbFixedPrice.Text = dt.Rows[0]["fixedprice"].ToString();
                blContractPlan.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString()))
                {
                    // The '|'-separated plan file names become list items; BlContractPlanClick
                    // downloads by item index.
                    string[] plans = dt.Rows[0]["contractplan"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < plans.Length; i++)
                    {
                        blContractPlan.Items.Add(plans[i]);
                    }
                }
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // Every stored attachment starts checked. Unchecking one and saving deletes
                    // that file in BtAddNoticeClick.
                    string[] ssa = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < ssa.Length; i++)
                    {
                        cblFileList.Items.Add(ssa[i]);
                        cblFileList.Items.FindByValue(ssa[i]).Selected = true;
                    } 
                }
                // An empty price becomes "0" so that the Convert.ToDecimal calls in ViewPrice and
                // BtAddPayClick always get a number; the Chinese amount text is set only for a
                // real price.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["price"].ToString()))
                {
                    lbPrice.Text = dt.Rows[0]["price"].ToString();
                    lbNumChinese.Text = LsPublicBLL.NumtoChinese(lbPrice.Text);
                }
                else
                {
                    lbPrice.Text = "0";
                }

                tbSignname.Text = dt.Rows[0]["signname"].ToString();
                tbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                // Check-state contracts hide the end-date box and its label, matching the save
                // handler, which does not ask them for an end date.
                if (string.Equals(lbCheckState.Text, "是"))
                {
                    tbEnddate.Visible = false;
                    lb1.Visible = false;
                }
                else
                {
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    tbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                }
                // Runs last because it reads lbPrice and lbConid, which are set above.
                ViewPrice();
            }
        }

        protected void LinkListClick(object sender, EventArgs e)
        {
            Response.Redirect("/cg/show/contract/Contract.aspx");
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbConid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Takes the contract price from lbPrice and the planned total from LbPriceA, as ViewPrice
        /// last wrote it.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            decimal price = Convert.ToDecimal(lbPrice.Text);
            decimal SumPrice = Convert.ToDecimal(LbPriceA.Text);
            if (price <= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本项目无需付款')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            decimal payPrice;           
            DateTime paydate;
            try
            {
                paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            // Cell 2 of the last grid row holds the latest payment date. A new date may equal it
            // but not fall before it.
            if (GridView1.Rows.Count > 0 && paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                return;
            }
            string payP = tbPrice.Text.Trim();
            if (!string.IsNullOrWhiteSpace(payP))
            {
                try
                {
                    // A trailing "%" means a share of the price, rounded to 2 places: price 12345
                    // with "30%" gives 3703.5. Any other text is read as an amount.
                    if (string.Equals(payP.Substring(payP.Length - 1), "%"))
                    {
                        payPrice = Math.Round(price * Convert.ToDecimal(payP.TrimEnd(new char[] { '%' })) / 100, 2);
                    }
                    else
                    {
                        payPrice = Convert.ToDecimal(payP, mg.Cu());
                    }
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                    return;
                }
            }
            else
            { 
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                return;
            }
            // An entry that reaches or passes the remainder is cut to it: price 1000, planned 700,
            // entry 400 gives 300. Audited or check-state projects then return without inserting,
            // because their last instalment waits. Otherwise the alert shows the cap and the
            // capped amount is inserted.
            if (payPrice + SumPrice >= price)
            {
                payPrice = price - SumPrice;
                if (string.Equals(LbAudit.Text, "是"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('该项目需要审计，待审计后完成付款计划。')</script>");
                    return;
                }
                else if (string.Equals(lbCheckState.Text, "是"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('该项目需要验收结算，待结算后完成付款计划。')</script>");
                    return;
                }
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付不能大于" + payPrice.ToString(mg.Cu()) + "元')</script>");
            }
            // The share of the price reached after this payment goes into the row text: (300 +
            // 700) * 100 / 1000 = 100.
            decimal paypricepercent = 0;
            if (price != 0)
            {
                paypricepercent = Math.Round((payPrice + SumPrice) * 100 / price, 2); 
            }
            // Rows are numbered in sequence, so the new row gets the current row count plus one.
            int payC = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbConid.Text, lbConname.Text, payC, payPrice, "付至合同金额" + paypricepercent.ToString() + "%", paydate);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Refreshes the labels first, so LbPriceC below reflects the new row. When nothing
            // remains and the contract has no check state, the pay plan is flagged done.
            ViewPrice();
            if (Convert.ToDecimal(LbPriceC.Text) <= 0 && !string.Equals(CGContractBLL.GetCheckState(lbConid.Text), "是"))
            {
                CGApplicationBLL.UpPayPlan(lbConid.Text, "是");
            }
        }

        /// <summary>
        /// Totals the plan through the BLL rather than the grid and rewrites the three labels:
        /// price 1000 with 250 planned gives A 250, B 25.00 and C 750.
        /// </summary>
        private void ViewPrice()
        {
            decimal price = Convert.ToDecimal(lbPrice.Text);
            decimal SumPrice = CgPayPlanBLL.GetSumPrice(lbConid.Text);
            decimal SumPricePercent = 0;
            GridView1.DataSource = CgPayPlanBLL.SelectPayPlan(lbConid.Text);
            GridView1.DataBind();
            // Only the last row's delete link is shown, so rows come off the end and the last row
            // always holds the latest date that BtAddPayClick compares against.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            // Panel1 holds the add-payment inputs and stays visible only while part of the price
            // is unplanned.
            if (SumPrice < price)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
            LbPriceA.Text = SumPrice.ToString();
            // The share is computed only when something is planned, so a price of 0 with nothing
            // planned is never divided by.
            if (SumPrice > 0)
            {
                SumPricePercent = Math.Round(SumPrice * 100 / price, 2); //已支付比例
            }
            LbPriceB.Text = SumPricePercent.ToString();
            LbPriceC.Text = (price - SumPrice).ToString();
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if(e != null)
            { 
                // Cell 5, hidden in GridView1RowCreated, carries the plan row's key. On failure
                // the method returns without rebinding.
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            ViewPrice();
        }

        protected void BlContractPlanClick(object sender, BulletedListEventArgs e)
        {
            // The file name comes from the clicked item's text, taken from the contract's file
            // area.
            CgC.DownFile(lbConid.Text, blContractPlan.Items[e.Index].Text, this.Page);
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 5 is hidden on every row, the header included. The rest share equal widths in
            // whole percent: with 6 cells, 100 / 6 gives 16%.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int len = 100 / e.Row.Cells.Count; for (int i = 0; i < e.Row.Cells.Count; i++) { e.Row.Cells[i].Attributes.Add("style", "width:" + len.ToString(mg.Cu()) + "%"); }
        }

        protected void DdlStateSelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Choosing the second entry for a company with no record in the user's department
            // shows CheckBox1 and checks it, so saving inserts the enterprise. Any other case only
            // unchecks the box and leaves its visibility as it was.
            if(ddlState.SelectedIndex == 1)
            {
                if (CgEnterpriseBLL.SelectConn(lbCompany.Text, mg.MgdDep) == 0)
                {
                    CheckBox1.Visible = true;
                    CheckBox1.Checked = true;
                    return;
                }
            }
            CheckBox1.Checked = false;
        }
    }
}
