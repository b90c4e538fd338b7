/*
 * Lets a procurement staff user plan staged payments against contracts. Page_Load gates access
 * like the maintenance page, then on first load runs viewPayList for the user's planned payments
 * within a date window, viewContractlist for the contract dropdown, showPrice for the contract's
 * price and gvshow for that contract's payment rows. gvshow sets the next payment order and calls
 * showotherprice, which derives the remaining amount from lbPrice, so showPrice must run before
 * gvshow. Adding checks amount and cumulative percentage against that remaining amount and the
 * last row; deleting is allowed only from the last row back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Web.cg.show
{
    public partial class payadd : System.Web.UI.Page
    {
        private CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        private CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        private CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        /// <summary>
        /// dsinfo and trinfo are overwritten by each query, so every method reads them right after
        /// its own call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Same gate as the other procurement pages: a query error or an empty permission
                // result alerts and ends the request.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Order matters: the contract dropdown must be bound before showPrice and
                    // gvshow read its selection, and lbPrice must be set before gvshow's
                    // remaining-amount calculation.
                    if (!Page.IsPostBack)
                    {
                        viewPayList();
                        viewContractlist();
                        showPrice();
                        gvshow();
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }

            }
        }
        /// <summary>
        /// Far-future default cutoff, kept when the range dropdown text matches none of the listed
        /// cases; btAddNotice declares its own local of the same name.
        /// </summary>
        DateTime planpaydate = Convert.ToDateTime("9999-12-01");
        /// <summary>
        /// 显示计划付款列表
        /// </summary>
        private void viewPayList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // A typed date takes precedence over the range dropdown; unparseable text falls back
            // to a far-future cutoff, which lists every planned payment.
            if (!string.IsNullOrWhiteSpace(tbDate.Text))
            {
                try
                {
                    planpaydate = Convert.ToDateTime(tbDate.Text.Trim());
                }
                catch
                {
                    planpaydate = Convert.ToDateTime("9999-12-31");
                }
            }
            else
            {
                // Ranges count forward from now, so "三个月内" gives a cutoff three months ahead; "所有"
                // uses the far-future value.
                switch (ddlDate.Text)
                {
                    case "一个月内":
                        planpaydate = System.DateTime.Now.AddMonths(1);
                        break;
                    case "三个月内":
                        planpaydate = System.DateTime.Now.AddMonths(3);
                        break;
                    case "半年内":
                        planpaydate = System.DateTime.Now.AddMonths(6);
                        break;
                    case "一年内":
                        planpaydate = System.DateTime.Now.AddMonths(12);
                        break;
                    case "所有":
                        planpaydate = Convert.ToDateTime("9999-12-01");
                        break;
                }
            }
            // Lists the user's payments in the plan state up to the cutoff, filtered by the chosen
            // funds.
            dsinfo = payBLL.selectPay(mg.mgid, "计划", planpaydate, "所有", ddlFunds.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "没有待付款项目。";
            }
            else
            {
                lbMessage.Text = "";
            }
            gvPayList.DataSource = dsinfo.ds;
            gvPayList.DataBind();
        }

        /// <summary>
        /// 显示付款的合同
        /// </summary>
        private void viewContractlist()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Contract text and value come from conname and conid; the value is the key later used
            // for the price, the payments and the application lookup.
            dsinfo = contractBLL.selectContractlist(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlContract.DataSource = dsinfo.ds;
            ddlContract.DataTextField = "conname";
            ddlContract.DataValueField = "conid";
            ddlContract.DataBind();
            // With no contracts the payment panel is hidden; showPrice and gvshow then do nothing
            // because they check the dropdown count.
            if (ddlContract.Items.Count == 0)
            {
                plPay.Visible = false;
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂无待付款项目。')</script>");
                return;
            }
            else
            {
                plPay.Visible = true;
            }
        }

        /// <summary>
        /// 显示付款清单
        /// </summary>
        private void gvshow()
        {
            if (ddlContract.Items.Count > 0)
            {
                dsinfo = payBLL.selectPay(ddlContract.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                // The next payment order is one past the row count; with two existing payments the
                // new one is number 3.
                lbPayorder.Text = (GridView1.Rows.Count + 1).ToString();
                plPay.Visible = true;
                // Runs after the bind so the remaining amount is computed from the rows just
                // loaded.
                showotherprice();
            }
        }
        /// <summary>
        /// 显示合同价格
        /// </summary>
        private void showPrice()
        {
            if (ddlContract.Items.Count > 0)
            {
                // The checked final price takes precedence; the contract's own price is used only
                // when no check row exists, and when neither has a row lbPrice keeps its previous
                // text.
                dsinfo = pmcheckBLL.selectpmcheck_iouid(ddlContract.SelectedValue);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                }
                else
                {
                    dsinfo = contractBLL.selectContract(ddlContract.SelectedValue);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                    }
                }

            }
        }

        private void showotherprice()
        {
            // Remaining amount is the contract price minus every row: completed rows subtract the
            // paid amount in cell 7, others the planned amount in cell 4.
            double price = Convert.ToDouble(lbPrice.Text.Trim());
            if (GridView1.Rows.Count > 0)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    double sepay = 0;
                    // Example: price 10000, one completed row paid 3000 and one planned row of
                    // 2000 leaves 5000; a paid cell that doesn't parse counts as 0. The cell
                    // indexes depend on the grid's column layout.
                    if (GridView1.Rows[i].Cells[11].Text.Trim() == "完成")
                    {
                        try
                        {
                            sepay = Convert.ToDouble(GridView1.Rows[i].Cells[7].Text.Trim());
                        }
                        catch
                        {
                            sepay = 0;
                        }
                    }
                    else
                    {
                        sepay = Convert.ToDouble(GridView1.Rows[i].Cells[4].Text.Trim());
                    }
                    price = price - sepay;
                }
            }
            lbOtherPrice.Text = price.ToString();
            // The add form is shown only while some amount remains.
            if (price <= 0)
            {
                table_AddPay.Visible = false;
            }
            else
            {
                table_AddPay.Visible = true;
            }
        }

        /// <summary>
        /// 添加付款计划
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Order number comes from lbPayorder as set by gvshow, defaulting to 1 when the label
            // is empty.
            int payorder = 1;
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
            {
                payorder = Convert.ToInt16(lbPayorder.Text);
            }
            // Local variable, separate from the field viewPayList uses as its cutoff.
            DateTime planpaydate = System.DateTime.Now; ;
            try
            {
                planpaydate = Convert.ToDateTime(tbplanPlanpay.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            #region 付款金额
            double planmoney = 0;

            try
            {
                planmoney = Convert.ToDouble(tbplanMoney.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额格式不正确。')</script>");
                return;
            }

            if (planmoney <= 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额必须大于0。')</script>");
                return;
            }

            // The amount may not exceed the remaining amount in lbOtherPrice, so the plan can't go
            // beyond the contract price.
            if (planmoney > Convert.ToDouble(lbOtherPrice.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额太大。')</script>");
                return;
            }
            #endregion

            #region 累计比例
            double Cumulativescale;
            try
            {
                // Cumulative percentage must rise above the last row's value in cell 5 and stay at
                // most 100; with a last value of 30, 30 is rejected, 45 accepted and 101 rejected.
                Cumulativescale = Convert.ToDouble(tbplanCumulativescale.Text.Trim());
                if (GridView1.Rows.Count > 0)
                {
                    if (Cumulativescale <= Convert.ToDouble(GridView1.Rows[GridView1.Rows.Count - 1].Cells[5].Text))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例必须大于上次付款比例。')</script>");
                        return;
                    }
                }
                if (Cumulativescale > 100)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例不能大于100。')</script>");
                    return;
                }
            }
            catch
            {
                // Any parse failure in this block, including that of the grid cell, is reported as
                // a format error.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例格式不正确。')</script>");
                return;
            }
            #endregion

            string department = "";
            // The application is looked up with the selected contract's value as its key.
            dsinfo = applicationBLL.selectapplication_appiouid(ddlContract.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Funds default to regular payment when the application row has none; with no
            // application row at all, the department stays empty and the insert still goes ahead.
            string funds = "常规支付";
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // A blank department stops the insert with an error alert.
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["department"].ToString()))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('所属机构查询异常')</script>");
                    return;
                }
                department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["funds"].ToString()))
                {
                    funds = dsinfo.ds.Tables[0].Rows[0]["funds"].ToString();
                }
            }

            // Stored in the plan state with the order, date, amount and percentage validated
            // above, plus the session user.
            trinfo = payBLL.insPay(ddlContract.SelectedValue, ddlContract.SelectedItem.Text, department, funds, payorder, planpaydate, planmoney, Cumulativescale, "计划", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Both the overall plan list and this contract's rows are refreshed; gvshow also
            // recomputes the next order and the remaining amount.
            viewPayList();
            gvshow();
        }


        /// <summary>
        /// 切换合同清单显示
        /// </summary>
        protected void ddlContract_SelectedIndexChanged(object sender, EventArgs e)
        {
            // showPrice first, so gvshow's remaining amount uses the newly selected contract's
            // price.
            showPrice();
            gvshow();

        }


        /// <summary>
        /// 刷新检索结果
        /// </summary>
        protected void btCha_Click(object sender, EventArgs e)
        {
            viewPayList();
        }

        /// <summary>
        /// 删除选定的付款记录
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

            // A payment with any funding-source record in the unfinished state can't be deleted;
            // the key is the row's first cell.
            dsinfo = CGQuotaBLL.SelectQuotaPayId(GridView1.Rows[e.RowIndex].Cells[0].Text, "未完成");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此项目资金来源已经审核，需要取消审核后才能删除。')</script>");
                return;
            }

            // Only the last row may be deleted, and only if not completed, which keeps payment
            // orders contiguous because gvshow numbers the next one from the row count.
            if (e.RowIndex == GridView1.Rows.Count - 1)
            {
                if (GridView1.Rows[e.RowIndex].Cells[11].Text == "完成")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('已经支付完成，不能删除。')</script>");
                    return;
                }

                trinfo = payBLL.delPay(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                viewPayList();
                gvshow();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请按支付顺序从后向前删除。')</script>");
                return;
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Hides the row's LinkButton1 in cell 13 on completed rows; rows without that control,
            // such as the header, return null and are skipped.
            LinkButton lb = (LinkButton)e.Row.Cells[13].FindControl("LinkButton1");
            if (lb != null)
            {
                if (e.Row.Cells[11].Text == "完成")
                {
                    lb.Visible = false;
                }
                else
                {
                    lb.Visible = true;
                }
            }
        }
    }
}
