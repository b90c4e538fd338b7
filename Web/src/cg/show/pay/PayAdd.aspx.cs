/*
 * Lists planned payments and procurement items with amounts due, and lets a user with the
 * purchasing permission add or delete planned payments for one item. ViewPayList runs on first
 * load, on query and after each change. It fills gvPayList and gv1 and caches their tables in
 * session as "dt2" and "dt1", which the search and Excel buttons then reuse. Selecting a gv1 row
 * stores the item id and title in lbIouid and lbTitle. GvShow then shows that item's payments, its
 * plan and, when allowed, a prefilled add form. Later handlers read the item id back from lbIouid,
 * so an item must be selected before adding, deleting or printing.
 */
using System;
using System.Data;
using GARTATRO.Model;
namespace Web.cg.show.pay
{
    public partial class PayAdd : System.Web.UI.Page
    {
        readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        readonly CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        readonly CG.BLL.CGPay CGPayBLL = new CG.BLL.CGPay();
        /// <summary>
        /// Holds the result of the last insert or delete; a non-null StrException means the call
        /// failed and its text is shown in an alert.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// Upper bound on planned payment dates for both list queries; it keeps this far-future
        /// initial value whenever ddlDate matches none of the switch cases.
        /// </summary>
        DateTime PlanPayDate = Convert.ToDateTime("9999-12-01"); // 默认时间
        readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // 是否有项目采购.管理权限 
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                // Without the purchasing permission an alert and redirect script is written and
                // the response ended, so no grid is built.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // The cached tables are dropped before ViewPayList stores fresh ones for this
                // visit.
                Session.Remove("dt1");
                Session.Remove("dt2");
                ViewPayList();
            }
        }
        private void ViewPayList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Turns the range option into a cutoff; for example "三个月内" gives now plus three
            // months, while "所有" keeps a far-future bound so no planned date is excluded.
            switch (ddlDate.Text)
            {
                case "一个月内":
                    PlanPayDate = DateTime.Now.AddMonths(1);
                    break;
                case "三个月内":
                    PlanPayDate = DateTime.Now.AddMonths(3);
                    break;
                case "半年内":
                    PlanPayDate = System.DateTime.Now.AddMonths(6);
                    break;
                case "一年内":
                    PlanPayDate = System.DateTime.Now.AddMonths(12);
                    break;
                case "所有":
                    PlanPayDate = Convert.ToDateTime("9999-12-01", mg.Cu());
                    break;

            }

            // Planned payments ("计划") for this user up to the cutoff, narrowed by funds type and
            // the application and company text boxes.
            DataTable dt = CGPayBLL.SelectPay(mg.MgId, "计划", PlanPayDate, ddlFunds.SelectedValue, tbApp.Text.Trim(), tbCompany.Text.Trim());
            if (dt.Rows.Count > 0)
            {
                // Columns are renamed to display headers only when rows exist, and the cached
                // table keeps these names, so the Excel export shows the same headers as the grid.
                dt.Columns["department"].ColumnName = "机构名称";
                dt.Columns["conid"].ColumnName = "采购编号";
                dt.Columns["conname"].ColumnName = "项目名称";
                dt.Columns["company"].ColumnName = "供应商";
                dt.Columns["payorder"].ColumnName = "付款次序";
                dt.Columns["planmoney"].ColumnName = "计划支付金额";
                dt.Columns["paynote"].ColumnName = "支付说明";
                dt.Columns["planpaydate"].ColumnName = "计划支付日期";
                BtExcel1.Visible = true;
                // The in-grid search box appears only with two or more rows; with zero or one it
                // stays hidden.
                if (dt.Rows.Count > 1)
                {
                    divSearch1.Visible = true;
                }
                else
                {
                    divSearch1.Visible = false;
                }
            }
            else
            {
                BtExcel1.Visible = false;
                divSearch1.Visible = false;

            }
            // This cached table is what BtSearch1Click filters and BtExcel1Click exports.
            Session["dt2"] = dt;
            gvPayList.DataSource = dt;
            gvPayList.DataBind();


            // Second query: procurement items with their contract, settlement and audit amounts
            // and the amounts due, paid and unpaid, up to the same cutoff.
            DataTable dt1 = ApplicationBLL.SelectPay(PlanPayDate, mg.MgId, ddlFunds.SelectedItem.Value, tbApp.Text.Trim(), tbCompany.Text.Trim());
            if (dt1.Rows.Count > 0)
            {
                dt1.Columns["department"].ColumnName = "机构名称";
                dt1.Columns["appiouid"].ColumnName = "采购编号";
                dt1.Columns["title"].ColumnName = "项目名称";
                dt1.Columns["type"].ColumnName = "类别";
                dt1.Columns["funds"].ColumnName = "支付类别";
                dt1.Columns["company"].ColumnName = "供应商";
                dt1.Columns["contract"].ColumnName = "是否签订合同";
                dt1.Columns["checkstate"].ColumnName = "是否验收";
                dt1.Columns["audit"].ColumnName = "是否审计";
                dt1.Columns["contractprice"].ColumnName = "合同金额";
                dt1.Columns["checkdate"].ColumnName = "验收日期";
                dt1.Columns["finalprice"].ColumnName = "结算金额";
                dt1.Columns["auditprice"].ColumnName = "审计金额";
                dt1.Columns["planDate"].ColumnName = "应付日期";
                dt1.Columns["plansum"].ColumnName = "应付金额";
                dt1.Columns["payed"].ColumnName = "已付金额";
                dt1.Columns["nopay"].ColumnName = "待付金额";
                BtExcel.Visible = true;
                if (dt1.Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // Cached for BtSearchClick and BtExcelClick.
            Session["dt1"] = dt1;
            gv1.DataSource = dt1;
            gv1.DataBind();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ViewPayList();
        }

        /// <summary>
        /// Builds the detail popup for one item. It shows the payment history, toggles the delete
        /// link and print button and shows the payment plan. Only when all earlier payments are
        /// finished does it prefill the add form.
        /// </summary>
        private void GvShow(string Iouid)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Made visible first, then hidden below if any existing payment is unfinished; later
            // steps test this flag.
            pnAddPay.Visible = true;
            DataTable dt = CGPayBLL.SelectPay(Iouid);
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                // Only the last row's link is considered: it is shown unless cell 7 of that row
                // reads "完成". This matches GridView1RowDeleting, which deletes only the last row.
                var linkButton = (System.Web.UI.WebControls.LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].Cells[9].FindControl("LinkButton1");
                if (linkButton != null)
                {
                    if (GridView1.Rows[GridView1.Rows.Count - 1].Cells[7].Text != "完成")
                    {
                        linkButton.Visible = true;
                    }
                    else
                    {
                        linkButton.Visible = false;
                    }
                }
            }
            // 电子支付证书
            if (dt.Rows.Count > 0)
            {
                btPayPrint.Visible = true;
                // Any payment not in state "完成" hides the add form, so a new payment can be added
                // only once every earlier one is finished.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["state"].ToString() != "完成")
                    {
                        pnAddPay.Visible = false;
                        break;
                    }
                }
            }
            else
            {
                btPayPrint.Visible = false;
            }
            ShowPayPlan(Iouid);
            if (pnAddPay.Visible)
            {
                // Element 0 is the price type text and element 1 the amount. The remaining sum is
                // amount minus paid; for example 10000 − 3000 gives 7000 in lbOtherPrice, which
                // BtAddNoticeClick uses as the upper limit.
                string[] FinalPrice = CgC.GetFinalPriceArr(Iouid);
                LbPrictType.Text = FinalPrice[0];
                LbPrice.Text = FinalPrice[1];
                decimal DPayed = CGPayBLL.GetPaySum(Iouid);
                LbPayed.Text = DPayed.ToString();
                lbOtherPrice.Text = (Convert.ToDecimal(FinalPrice[1]) - DPayed).ToString();
                // The planned date defaults to today, so the suggested amount is what the plan
                // makes due by today.
                tbplanPlanpay.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                try { Convert.ToDateTime(tbplanPlanpay.Text, mg.Cu()); }
                catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>"); return; }
                ViewPlanPrice(Iouid, DPayed);
                // The next payment order is the existing row count plus one; with 2 recorded
                // payments the new one is 3.
                lbPayorder.Text = (GridView1.Rows.Count + 1).ToString(mg.Cu());

            }
        }
        /// <summary>
        /// Suggests an amount: plan total payable by the entered date minus what is already paid.
        /// For example 6000 due and 4000 paid gives 2000. A zero or negative result sets the amount
        /// to 0 and a note that nothing is due.
        /// </summary>
        private void ViewPlanPrice(string Iouid, decimal DPayed)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            DateTime DPlanPayDate;
            try { DPlanPayDate = Convert.ToDateTime(tbplanPlanpay.Text, mg.Cu()); }
            catch { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>"); return; }
            // If the date does not parse, the method returns after the alert and leaves the amount
            // fields as they were.
            decimal Dple = CgPayPlanBLL.SelectPayable(Iouid, DPlanPayDate) - DPayed;
            if (Dple > 0)
            {
                tbplanMoney.Text = Dple.ToString(mg.Cu());
                // amountBig receives the text returned by LSPublicBLL.NumtoChinese for the same
                // amount.
                amountBig.Text = LSPublicBLL.NumtoChinese(tbplanMoney.Text.Trim());
                lbPayNote.Text = "截止" + tbplanPlanpay.Text.Trim() + "需支付" + Dple.ToString() + "元。";
            }
            else
            {
                tbplanMoney.Text = "0";
                lbPayNote.Text = "按计划，" + tbplanPlanpay.Text.Trim() + "前无需付款。";
            }
        }
        private void ShowPayPlan(string Iouid)
        {
            // The plan section divPlan is hidden when the item has no plan rows.
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(Iouid);
            gvPayPlan.DataBind();
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
            }
            else
            {
                divPlan.Visible = true;
            }
        }

        /// <summary>
        /// Validates the form in order: date, date not before the last payment, amount parse,
        /// amount &gt; 0 and amount ≤ remaining. It then builds the note, inserts the planned
        /// payment and refreshes both views.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Falls back to order 1 when lbPayorder is blank; otherwise it uses the value GvShow
            // computed.
            int payorder = 1;
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
            {
                payorder = Convert.ToInt16(lbPayorder.Text, mg.Cu());
            }
            DateTime d;
            try
            {
                d = Convert.ToDateTime(tbplanPlanpay.Text.Trim(), mg.Cu());
                if (GridView1.Rows.Count > 0)
                {
                    // Cell 3 of the last row holds the previous payment date. Because this compare
                    // sits inside the try, an unparsable cell also ends in the date-format alert.
                    if (d < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[3].Text.Trim()))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能早于上次支付日期。')</script>");
                        return;
                    }
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            decimal m;
            try { m = Convert.ToDecimal(tbplanMoney.Text.Trim(), mg.Cu()); }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额格式不正确。')</script>");
                return;
            }
            if (m <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额必须大于0。')</script>");
                return;
            }
            // lbOtherPrice is the unpaid balance from GvShow, so a payment may equal but not
            // exceed it.
            if (m > Convert.ToDecimal(lbOtherPrice.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额太大。')</script>");
                return;
            }
            string note = tbPayNote.Text.Trim();
            //如果是固定总价合同,根据支付计划自动添加支付说明
            if (CGContractBLL.GetFixedPrice(lbIouid.Text) == "是")
            {
                decimal proportion = 0;
                if (!string.IsNullOrWhiteSpace(LbPrice.Text))
                {
                    decimal d1 = Convert.ToDecimal(LbPrice.Text, mg.Cu());
                    if (d1 != 0)
                    {
                        // Percentage paid after this payment: (price − remaining + m) × 100 /
                        // price, rounded to 2 places. For example price 10000, remaining 7000, m
                        // 2000 gives 50. A blank or zero price leaves it at 0.
                        proportion = Math.Round(((d1 - Convert.ToDecimal(lbOtherPrice.Text, mg.Cu()) + m) * 100) / d1, 2);
                    }
                }
                // The generated text is appended after any note the user typed, separated by a
                // full-width semicolon.
                if (string.IsNullOrWhiteSpace(note))
                {
                    note = "计划付至" + LbPrictType.Text + proportion + "%";
                }
                else
                {
                    note = note + "；计划付至" + LbPrictType.Text + proportion + "%";
                }
            }
            // Department and funds come from the application record for the selected item, not
            // from the form.
            string department = ApplicationBLL.GetDepartment(lbIouid.Text);
            string funds = ApplicationBLL.GetFunds(lbIouid.Text);
            // Stored with state "计划"; GvShow then treats it as unfinished and hides the add form
            // until it is completed.
            trinfo = CGPayBLL.Ins(lbIouid.Text, lbTitle.Text, department, funds, payorder, d, m, "计划", mg.MgId, mg.MgName, note);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Both lists are rebuilt so the new row appears in gvPayList and in the popup.
            ViewPayList();
            GvShow(lbIouid.Text);
        }

        /// <summary>
        /// Cell 0 holds the payment id and is hidden by GridView1RowCreated.
        /// </summary>
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The CGQuotaBLL.RowsNotFinish count is checked first; a positive count blocks
            // deletion whichever row was chosen.
            if (CGQuotaBLL.RowsNotFinish(GridView1.Rows[e.RowIndex].Cells[0].Text) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此项目资金来源已经审核，需要取消审核后才能删除。')</script>");
                return;
            }
            else if (e.RowIndex == GridView1.Rows.Count - 1)
            {
                // Only the last payment reaches this branch, and a finished one still cannot be
                // removed.
                if (GridView1.Rows[e.RowIndex].Cells[7].Text == "完成")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经支付完成，不能删除。')</script>");
                    return;
                }
                trinfo = CGPayBLL.Del(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                ViewPayList();
                GvShow(lbIouid.Text);
            }
            else
            {
                // Deleting from the back keeps orders contiguous. With 3 payments, removing the
                // middle one would leave 2 rows and GvShow would propose order 3 again,
                // duplicating the existing order 3.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按支付顺序从后向前删除。')</script>");
                return;
            }
        }

        protected void BtPayPrintClick(object sender, EventArgs e)
        {

            // "是" opens the contract certificate and "否" the non-contract one; any other value
            // prints nothing.
            string contract = ApplicationBLL.GetContract(lbIouid.Text);
            switch (contract)
            {
                case "是":
                    LsC.PrintA("PayPrint.aspx?iouid=" + lbIouid.Text);
                    break;
                case "否":
                    LsC.PrintA("PayNoContractPrint.aspx?iouid=" + lbIouid.Text);
                    break;
            }
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 0, the payment id, is hidden in every row, header included. Each cell gets an
            // equal integer percentage width; for example 11 cells gives 100 / 11 = 9%.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        protected void Gv1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The literal emits a call to the client function doSubmit2 along with the response.
            Literal1.Text = ("<script language='javascript'>" + "doSubmit2();" + "</script>");
            var gv = (System.Web.UI.WebControls.GridView)sender;
            if (gv != null)
            {
                // Cells 1 and 2 give the item id and title. Label text persists across postbacks,
                // so later handlers read the item from lbIouid.
                lbIouid.Text = gv.Rows[e.NewSelectedIndex].Cells[1].Text;
                lbTitle.Text = gv.Rows[e.NewSelectedIndex].Cells[2].Text;
                GvShow(lbIouid.Text);
            }
        }

        protected void GvPayListRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same equal-width layout as GridView1RowCreated, but no column is hidden here.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Emits a call to the client function btnclose, then reloads the lists with the
            // current filters.
            Literal1.Text = ("<script language='javascript'>" + "btnclose();" + "</script>");
            ViewPayList();
        }

        protected void BtSearch1Click(object sender, EventArgs e)
        {
            // Filters the cached table and stores the result back, so repeated searches narrow
            // further until ViewPayList reloads it. Unlike ViewPayList, the search box stays
            // visible while at least one row remains.
            DataTable dt = LSPublicBLL.DtSearch((DataTable)Session["dt2"], tbSearch1.Text.Trim());
            Session["dt2"] = dt;
            gvPayList.DataSource = dt;
            gvPayList.DataBind();
            if (gvPayList.Rows.Count > 0)
            {
                BtExcel1.Visible = true;
                divSearch1.Visible = true;
            }
            else
            {
                BtExcel1.Visible = false;
                divSearch1.Visible = false;
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Same cumulative filtering for the procurement list cached in "dt1".
            DataTable dt = LSPublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            gv1.DataSource = dt;
            gv1.DataBind();
            if (gv1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void BtExcel1Click(object sender, EventArgs e)
        {
            // Exports whatever is cached, including any search filtering applied since the last
            // query.
            LsC.DtToExcel((DataTable)Session["dt2"], Page);
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        protected void BtSubClick(object sender, EventArgs e)
        {
            // Recomputes the suggested amount for a date the user typed, using the paid sum GvShow
            // put into LbPayed.
            ViewPlanPrice(lbIouid.Text, Convert.ToDecimal(LbPayed.Text));
        }
    }
}
