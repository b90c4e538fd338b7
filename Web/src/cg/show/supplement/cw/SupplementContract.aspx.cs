/*
 * Runs the finance-side page for entering or completing a supplementary contract for one
 * procurement record, keyed by the Iouid query value kept in lbAppiouid. On first load ShowList
 * makes sure a cg_contract row exists, creating it from the bid list or the application record if
 * needed, and then copies that row into the form. ViewPrice reads the payment plan and writes the
 * paid, remaining and percentage labels. BtAddPayClick and the save button read those labels back,
 * so every change to the plan must be followed by ViewPrice. The save handler writes the contract
 * in two steps and then redirects according to the acceptance choice.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Script.Serialization;
using CG.BLL;

namespace Web.cg.show.supplement.cw
{
	/// <summary>
	/// Every handler reloads the Mg object from Session["mg"] into the mg field, because fields are
	/// rebuilt on each request and only session and view state survive between postbacks.
	/// </summary>
	public class SupplementContract : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl zong;
        protected Label lbAppiouid;
        protected Label lbManager;
        protected Label lbManagerName;
        protected Label lbDepartment;
        protected Label lbTitle;
        protected TextBox tbCompany;
        protected DropDownList ddlEnterprise;
        protected CheckBox CheckBox1;
        protected RegularExpressionValidator RegularExpressionValidator29;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox tbLiaison;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox tbAddress;
        protected RegularExpressionValidator RegularExpressionValidator30;
        protected TextBox tbTel;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected TextBox tbEmail;
        protected RegularExpressionValidator RegularExpressionValidator3;
        protected RegularExpressionValidator RegularExpressionValidator14;
        protected TextBox tbBusinesslicense;
        protected RegularExpressionValidator RegularExpressionValidator31;
        protected TextBox tbPrice;
        protected Label amountBig;
        protected RegularExpressionValidator RegularExpressionValidator20;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RadioButtonList RblFixedPrice;
        protected RadioButtonList rblCheckstate;
        protected RadioButtonList RblAudit;
        protected FileUpload FileUpload1;
        protected Button btUpload;
        protected Label lbFileNameList;
        protected CheckBoxList cblFileList;
        protected Label LbPriceA;
        protected Label LbPriceB;
        protected Label LbPriceC;
        protected GridView GridView1;
        protected Panel Panel1;
        protected TextBox tbPayDate;
        protected RegularExpressionValidator RegularExpressionValidator35;
        protected TextBox TextBox1;
        protected Button btAddPay;
        protected TextBox tbConsigner;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected TextBox tbDepositbank;
        protected RegularExpressionValidator RegularExpressionValidator5;
        protected TextBox tbBankaccount;
        protected RegularExpressionValidator RegularExpressionValidator32;
        protected TextBox tbConotherid;
        protected RegularExpressionValidator RegularExpressionValidator33;
        protected TextBox tbSignname;
        protected RegularExpressionValidator RegularExpressionValidator34;
        protected TextBox tbSigndate;
        protected Label lb1;
        protected TextBox tbEnddate;
        protected RegularExpressionValidator RegularExpressionValidator19;
        protected RegularExpressionValidator RegularExpressionValidator6;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Button btAddNotice;

        /// <summary>
        /// Business-layer helpers are created fresh with each page instance; results come back as
        /// DataSetInfo or TransitInfo objects, where a non-null StrException marks a failed call.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        private readonly CGApplication ApplicationBLL = new CGApplication();
        private readonly CGBidlist BidListBLL = new CGBidlist();
        private readonly CGContract ContractBLL = new CGContract();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// dsinfo and trinfo hold the outcome of the last query or write, so each is checked
        /// straight after the call that filled it.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSPublic LsPBLL = new GARTATRO.BLL.LSPublic();
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CgEnterprise CgEnterpriseBLL = new CgEnterprise();
        /// <summary>
        /// Folder tag passed to UploadFile for every contract attachment on this page.
        /// </summary>
        private readonly string FileType = "ht";
        /// <summary>
        /// Setup runs on the first request only; on postbacks the controls keep their values
        /// through view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) return;
            //判断登陆信息是否失效
            if (Session["mg"] == null)
            {
                // The one-argument Redirect ends the response, so code after it does not run for
                // an expired session.
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //显示页面元素
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有查询权限。');" +
                    "window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
            {
                // lbAppiouid carries the record key through later postbacks, and every BLL call on
                // the page reads it from here.
                lbAppiouid.Text = Request.QueryString["Iouid"];
                //显示数据
                ShowList();
                // ViewEnterprise must run after ShowList, because it decides whether to show the
                // enterprise picker from the company text that ShowList has just filled in.
                ViewEnterprise();
                return;
            }
            // Reached only when Iouid is missing or blank.
            ClientScript.RegisterStartupScript(GetType(), "",
                "<script language=javascript>alert('数据读取异常。');" +
                "window.location.href='Supplement.aspx'</script>");
        }

        /// <summary>
        /// The enterprise dropdown is shown only when the contract has no company yet and the
        /// user's department has at least one saved enterprise; otherwise it stays hidden.
        /// </summary>
        private void ViewEnterprise()
        {
            //判断登陆信息是否失效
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
                    // Inserting the "请选择" (please select) placeholder at index 0 means a real
                    // enterprise always has to be picked, and the change handler ignores this
                    // item.
                    ddlEnterprise.Items.Insert(0, "请选择");
                    ddlEnterprise.Visible = true;
                }
            }
        }

        /// <summary>
        /// Picking an enterprise writes its id onto the contract and reloads the form, so the
        /// company, contact and bank fields are read back from the updated contract row.
        /// </summary>
        protected void DdlEnterpriseSelectedIndexChanged(object sender, EventArgs e)
        {
            //保存企合同信息
            if (string.Equals(ddlEnterprise.SelectedItem.Text, "请选择", StringComparison.Ordinal)) return;
            ContractBLL.Up(lbAppiouid.Text,ddlEnterprise.SelectedItem.Value);
            //显示数据
            ShowList();
        }
        /// <summary>
        /// Saves the contract. Checks and writes are interleaved, so an early alert leaves nothing
        /// saved past that point, while a late alert leaves the earlier writes in place.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            //判断登陆信息是否失效
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
                // CheckBox1 is ticked by ShowList when SelectConn returns 0 for this company and
                // department. In that case the form values are stored as a new enterprise before
                // any validation runs, so the row is written even when a later check stops the
                // save.
                if (CheckBox1.Checked)
                {
                    CgEnterpriseBLL.Ins(tbCompany.Text.Trim(),tbBusinesslicense.Text.Trim(), tbLiaison.Text.Trim(),
                        tbAddress.Text.Trim(), tbTel.Text.Trim(),tbEmail.Text.Trim(),tbConsigner.Text.Trim(),
                        tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), mg.MgdDep);
                }
                // All three yes/no lists must have a choice; index 0 is "是" (yes) and index 1 is
                // "否" (no), matching how ShowList maps the stored values.
                if (RblFixedPrice.SelectedIndex < 0 )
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
                    // The amount is parsed with the culture object from mg.Cu(); anything that
                    // fails to parse, such as "12a", is reported as not a number.
                    price = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                    return;
                }
                if (RblFixedPrice.SelectedIndex == 1)
                {
                    //无固定金额合同
                    if (!string.Equals(tbPrice.Text.Trim(), "0"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，合同金额填“0”')</script>");
                        return;
                    }

                    // Without a fixed amount, both acceptance and audit must be "否" (no).
                    if (rblCheckstate.SelectedIndex == 0 || RblAudit.SelectedIndex == 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('无固定金额合同的合同，验收和审计选择“否”')</script>");
                        return;
                    }
                }
                else
                {
                    if (price < 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同金额不能小于0。')</script>");
                        return;
                    }
                    // When acceptance is "否" (no), the payment plan has to be entered and fully
                    // cover the price. LbPriceC holds the remaining amount written by the last
                    // ViewPrice, so it must be zero or less here.
                    if (rblCheckstate.Items[1].Selected)
                    {
                        if (GridView1.Rows.Count == 0)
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
                        // When acceptance is "是" (yes), the plan must still leave a positive
                        // remainder. For example, a price of 1000 with 600 planned passes, but
                        // 1000 planned is rejected.
                        if (Convert.ToDecimal(LbPriceC.Text) <= 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('项目需要验收，请在验收后录入完整付款计划。')</script>");
                            return;
                        }
                    }
                    // The rejection here can only trigger in the "否" (no) branch, so an
                    // over-planned contract is refused. For example, a price of 1000 with 1200
                    // planned gives -200. Together with the check above, a "否" contract needs the
                    // remainder to be exactly 0.
                    if (Convert.ToDecimal(LbPriceC.Text) < 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划有误。')</script>");
                        return;
                    }
                }
                //保存合同信息
                trinfo = ContractBLL.Up(lbTitle.Text, tbCompany.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(),
                    tbTel.Text.Trim(), tbEmail.Text.Trim(), tbBusinesslicense.Text.Trim(), "", rblCheckstate.SelectedValue,
                    RblAudit.SelectedValue, price, lbManager.Text,
                    lbManagerName.Text, "补录编辑", lbAppiouid.Text, lbDepartment.Text, RblFixedPrice.SelectedItem.Value);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                string fileAlls = "";
                // A file still waiting in the upload box is stored automatically only when no
                // attachment is listed yet.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName)&&cblFileList.Items.Count == 0)
                {
                    CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
                }
                if (cblFileList.Items.Count > 0 && cblFileList.Items.Count>0)
                {
                    // The ticked entries make up the attachment list, and each unticked entry is
                    // removed from storage at once. For example, with a.pdf ticked and b.pdf
                    // unticked, the result is "a.pdf" and b.pdf is deleted.
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            fileAlls = fileAlls + cblFileList.Items[i].Text + "|";
                        }
                        else
                        {
                            CgC.DelFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                        }
                    }
                    // Removes the separator left after the last name, so "a.pdf|b.pdf|" becomes
                    // "a.pdf|b.pdf", the same format that ShowList splits on '|'.
                    fileAlls = fileAlls.TrimEnd('|');
                }
                if (string.IsNullOrWhiteSpace(fileAlls))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传合同。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbSigndate.Text.Trim()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同起始日期。')</script>");
                    return;
                }
                // An end date is required only when acceptance is "否" (no); with "是" (yes) the end
                // date field is hidden.
                if (rblCheckstate.SelectedIndex == 1 && string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请录入合同结束日期。')</script>");
                    return;
                }
                DateTime dts;
                try
                {
                    dts = Convert.ToDateTime(tbSigndate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                    return;
                }
                // Dates are turned back into text with the same culture object used to parse them,
                // so the stored format does not depend on how the user typed the date.
                string signdate = dts.ToString(mg.Cu());
                string endDate = "";
                // The end date is parsed and checked only for "否" (no) contracts; in every other
                // case endDate stays empty.
                if (rblCheckstate.Items[1].Selected && !string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
                {
                    DateTime dte;
                    try
                    {
                        dte = Convert.ToDateTime(tbEnddate.Text.Trim().Trim(), mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                        return;
                    }
                    // An end date on the same day as the start date is accepted; only an earlier
                    // date is rejected.
                    if (dte < dts)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期不能小于生效日期。')</script>");
                        return;
                    }

                    endDate = dte.ToString(mg.Cu());
                }
                //保存合同信息
                trinfo = ContractBLL.Up(tbConotherid.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(),
                    tbSignname.Text.Trim(), signdate, endDate, lbManager.Text,
                    lbManagerName.Text, "补录编辑", lbAppiouid.Text,lbTitle.Text, fileAlls);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //跳转审核页面
                if (rblCheckstate.SelectedIndex == 0)
                {
                    Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + lbAppiouid.Text);
                }
                else
                {
                    Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                }
        }

        /// <summary>
        /// Loads the contract into the form. If no cg_contract row exists for this key, one is
        /// created first, so the read that follows finds a row.
        /// </summary>
        private void ShowList()
        {
            //判断登陆信息是否失效
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //检查数据是否存在，不存在则查询OA数据建立表单
            if (!LsPBLL.ExistValue("cg_contract", "conid", lbAppiouid.Text))
            {
                //查询立项表单
                dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
                //判断数据访问情况
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    string conName = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                    string liaison = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
                    string priceS = dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
                    if (!string.IsNullOrWhiteSpace(priceS))
                    {
                        try
                        {
                            decimal price = Convert.ToDecimal(priceS, mg.Cu());
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    decimal priceA;
                    try
                    {
                        // A blank winning price becomes 0. A value that will not parse stops the
                        // load with an alert and no contract is created.
                        priceA = string.IsNullOrWhiteSpace(priceS) ? 0m : Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString(), mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('价格格式不正确。')</script>");
                        return;
                    }
                    //创建合同表单
                    trinfo = ContractBLL.InsContract(lbAppiouid.Text, conName, priceA, liaison,
                        mg.MgId, mg.MgName, "补录编辑", department, "是");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }                       
                }
                else
                {
                    //查询立项表单
                    dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                        string conName = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                        string liaison = "";
                        decimal priceA = 0;
                        //创建合同表单
                        trinfo = ContractBLL.InsContract(lbAppiouid.Text, conName, priceA, liaison,
                            mg.MgId, mg.MgName, "补录编辑", department, "是");
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }                           
                    }
                    else
                    {
                        // With neither a bid nor an application for this key, nothing is created
                        // and the form stays empty.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询数据异常。')</script>");
                        return;
                    }
                }
            }
            //读取合同信息
            DataTable dt1 = ContractBLL.Select(lbAppiouid.Text);
            if (dt1.Rows.Count > 0)
            {
                //合同主表
                lbAppiouid.Text = dt1.Rows[0]["conid"].ToString();
                lbDepartment.Text = dt1.Rows[0]["department"].ToString();
                tbLiaison.Text = dt1.Rows[0]["liaison"].ToString();
                lbManager.Text = dt1.Rows[0]["managerid"].ToString();
                lbManagerName.Text = dt1.Rows[0]["managername"].ToString();              
                lbTitle.Text = dt1.Rows[0]["conname"].ToString();
                lbTitle.Text = dt1.Rows[0]["conname"].ToString();
                tbCompany.Text = dt1.Rows[0]["company"].ToString();
                tbAddress.Text = dt1.Rows[0]["address"].ToString();
                tbTel.Text = dt1.Rows[0]["tel"].ToString();
                tbEmail.Text = dt1.Rows[0]["email"].ToString();
                tbBusinesslicense.Text = dt1.Rows[0]["businesslicense"].ToString();
                //合同附件
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt1.Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;                 
                    // The stored attachment list is split on '|', and each name is added to the
                    // list already ticked, so saving without changes keeps every file.
                    string[] fileAll = dt1.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i=0;i<fileAll.Length;i++)
                    {
                        cblFileList.Items.Add(fileAll[i]);
                        cblFileList.Items.FindByValue(fileAll[i]).Selected = true;
                    }
                }

                // Stored "是" (yes) selects item 0 and "否" (no) selects item 1; any other value
                // leaves the list unselected, which the save handler then asks the user to fix.
                if (string.Equals(dt1.Rows[0]["fixedprice"].ToString(), "是",StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[0].Selected = true;
                }
                else if(string.Equals(dt1.Rows[0]["fixedprice"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblFixedPrice.Items[1].Selected = true;
                }
                else { RblFixedPrice.ClearSelection(); }

                // Only "是" (yes) hides the end date; "否" (no) or an unknown value shows it.
                if (string.Equals(dt1.Rows[0]["checkstate"].ToString(), "是",StringComparison.Ordinal))
                {
                    rblCheckstate.Items[0].Selected = true;
                    tbEnddate.Visible = false;
                    lb1.Visible = false;
                }
                else
                {
                    tbEnddate.Visible = true;
                    lb1.Visible = true;
                    if (string.Equals(dt1.Rows[0]["checkstate"].ToString(), "否",StringComparison.Ordinal))
                    {
                        rblCheckstate.Items[1].Selected = true;
                    }
                    else
                    {
                        rblCheckstate.ClearSelection();
                    }

                }
                if (string.Equals(dt1.Rows[0]["audit"].ToString(), "是", StringComparison.Ordinal))
                {
                    RblAudit.Items[0].Selected = true;
                }
                else if(string.Equals(dt1.Rows[0]["audit"].ToString(), "否", StringComparison.Ordinal))
                {
                    RblAudit.Items[1].Selected = true;
                }
                else
                {
                    RblAudit.ClearSelection();
                }
                tbPrice.Text = dt1.Rows[0]["price"].ToString();
                // The amount in words is recomputed from the price text each time the form is
                // loaded.
                amountBig.Text = LsPBLL.NumtoChinese(tbPrice.Text);
                tbConotherid.Text = dt1.Rows[0]["conotherid"].ToString();
                tbConsigner.Text = dt1.Rows[0]["consigner"].ToString();
                tbDepositbank.Text = dt1.Rows[0]["depositbank"].ToString();
                tbBankaccount.Text = dt1.Rows[0]["bankaccount"].ToString();
                tbSignname.Text = dt1.Rows[0]["signname"].ToString();
                tbSigndate.Text = dt1.Rows[0]["signdate"].ToString();
                tbEnddate.Text = dt1.Rows[0]["enddate"].ToString();
                //填充付款计划
                ViewPrice();
                // A company that SelectConn reports as 0 for this department gets a visible,
                // ticked CheckBox1, so saving will also store it as an enterprise.
                if (CgEnterpriseBLL.SelectConn(tbCompany.Text.Trim(),mg.MgdDep) == 0)
                {
                    CheckBox1.Visible = true;
                    CheckBox1.Checked = true;
                }
                else
                {
                    CheckBox1.Checked = false;
                    CheckBox1.Visible = false;
                }

                // CheckstateCh runs last, so its Panel1 and audit settings override the Panel1
                // visibility that ViewPrice set just before.
                CheckstateCh();
            }
        }

        /// <summary>
        /// Uploads the chosen file into the attachment list at once; the save handler later keeps
        /// only the ticked entries.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1,cblFileList,lbAppiouid.Text,FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Binds the payment plan and recalculates the labels that other handlers read back.
        /// LbPriceA holds the planned total, LbPriceC the remainder and LbPriceB the percentage of
        /// the price covered.
        /// </summary>
        private void ViewPrice()
        {
            GridView1.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            //合同价格
            decimal priceA = Convert.ToDecimal(tbPrice.Text.Trim());
            //已支付金额
            decimal priceB = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            LbPriceA.Text = priceB.ToString();
            //剩余金额
            decimal priceC = priceA - priceB;
            LbPriceC.Text = priceC.ToString();
            if (priceC > 0) { Panel1.Visible = true; } else { Panel1.Visible = false; }
            //支付比例
            decimal priceD = 0;
            // When the price is zero the percentage stays 0 instead of dividing by zero.
            if (priceA > 0) { priceD = Math.Round(priceB * 100 / priceA, 2); }
            LbPriceB.Text = priceD.ToString();
        }

        /// <summary>
        /// Adds one payment plan row. The running total comes from LbPriceA as written by the last
        /// ViewPrice, not from a fresh query.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            //判断登陆信息是否失效
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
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
            var priceA = Convert.ToDecimal(tbPrice.Text.Trim());
            var priceB = Convert.ToDecimal(LbPriceA.Text);
            // Contracts with a zero or negative price take no payment rows.
            if (priceA <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本项目无需付款')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            decimal priceC;
            DateTime paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            if (GridView1.Rows.Count > 0)
            {
                // Cell 2 of the last grid row holds the previous payment date. A new date equal to
                // it is accepted; only an earlier one is refused.
                if (paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            string priceCh = TextBox1.Text.Trim();
            if (!string.IsNullOrWhiteSpace(priceCh))
            {
                try
                {
                    // A trailing '%' means a share of the contract price, rounded to two decimals;
                    // for example, "30%" of 1000 gives 300.00. Any other text is read as an
                    // amount.
                    if (string.Equals(priceCh.Substring(priceCh.Length - 1), "%", StringComparison.Ordinal))
                    {
                        priceC = Math.Round(priceA * Convert.ToDecimal(priceCh.TrimEnd('%')) / 100, 2);
                    }
                    else
                    {
                        priceC = Convert.ToDecimal(priceCh, mg.Cu());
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
            // A payment that would reach or pass the price is cut to the exact remainder, and the
            // row is still saved. For example, with a price of 1000, 800 already planned and 300
            // entered, 200 is stored and the alert shows 200.
            if (priceC + priceB >= priceA)
            {
                priceC = priceA - priceB;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + priceC.ToString(mg.Cu()) + "元')</script>");
            }
            decimal priceA1 = 0;
            // The row label records the cumulative share after this payment; with the 200 payment
            // above it reads 100%.
            if (priceA != 0) { priceA1 = Math.Round((priceC + priceB) * 100 / priceA, 2); }
            // Rows are numbered one after the current grid row count.
            int no = GridView1.Rows.Count + 1;

            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, no, priceC, "付至合同金额" + priceA1 + "%", paydate);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //变更显示
            ViewPrice();
        }

        /// <summary>
        /// Hidden cell 5 of the row holds the key passed to Del; the labels are recalculated
        /// afterwards so the totals match the shortened plan.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e!=null)
            {
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                //判断数据访问情况
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            //变更显示
            ViewPrice();   
        }

        /// <summary>
        /// Runs for every row, header included. Cell 5 is hidden, and the width per column is 100
        /// divided by the number of cells, including the hidden one, using integer division; for
        /// example, 7 cells give 14% each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var i = 100 / e.Row.Cells.Count;
            for (var j = 0; j < e.Row.Cells.Count; j ++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + (i.ToString(mg.Cu())) + "%");
            }
        }


        protected void RblCheckstateSelectedIndexChanged(object sender, EventArgs e)
        {
            CheckstateCh();
        }
        /// <summary>
        /// Matches the form to the acceptance choice. "是" (yes) hides the end date and payment
        /// panel, and "否" (no) shows them and locks audit to "否". With no choice, the end date
        /// shows, the panel hides and audit is cleared and left editable.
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
