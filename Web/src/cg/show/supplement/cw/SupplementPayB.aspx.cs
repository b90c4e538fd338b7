/*
 * Records supplementary payments that also raise the contract's price. Page_Load shows the
 * contract title and binds the grid through GvShow, which also puts the pay-plan total in LbPriceA
 * and sets the next pay order. Adding a payment inserts a pay-plan entry, sets the contract price
 * to the old LbPriceA plus the amount, and inserts the payment. Deleting removes the top pay-plan
 * entry when its price text matches the row amount, deletes the payment, refreshes, and writes the
 * recomputed LbPriceA back as the contract price.
 */
using System;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementPayB : System.Web.UI.Page
    {
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CGPay CGPayBLL = new CGPay();
        private readonly CGPay PayBLL = new CGPay();
        private readonly CGContract ContractBLL = new CGContract();

        private Mg mg = new Mg();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        private readonly CGApplication ApplicationBLL = new CGApplication();
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender">默认参数</param>
        /// <param name="e">默认参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session and permission checks here run only on the first request. Postback
            // handlers check the session themselves, and only the delete handler repeats the
            // permission check.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
                {
                    // The alert script is registered without ending the response; the return skips
                    // the data load, so the page renders empty until the script navigates away.
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // When the id is empty, the title and grid are left unfilled.
                lbAppiouid.Text = Server.HtmlEncode(Request.QueryString["Iouid"]);
                if (!string.IsNullOrWhiteSpace(lbAppiouid.Text))
                {
                    lbTitle.Text = ContractBLL.GetTitle(lbAppiouid.Text);
                    GvShow(lbAppiouid.Text);
                }
            }
        }



        /// <summary>
        /// 刷新支付记录
        /// </summary>
        private void GvShow(string Iouid)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            var da1 = CGPayBLL.SelectPay(Iouid);
            GridView1.DataSource = da1;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LinkButton1")).Visible = true;


            // The add and delete handlers later read LbPriceA back as the contract's current
            // price.
            LbPriceA.Text = CgPayPlanBLL.GetSumPrice(Iouid).ToString();
            LbPriceA.Text = CgPayPlanBLL.GetSumPrice(Iouid).ToString();

            // Next pay order is the row count plus one.
            lbPayorder.Text = (GridView1.Rows.Count + 1).ToString(mg.Cu());
        }

        /// <summary>
        /// 编辑付款信息
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            int payorder = 1;
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
            {
                payorder = Convert.ToInt16(lbPayorder.Text, mg.Cu());
            }
            DateTime dtplanpay;
            try
            {
                dtplanpay = Convert.ToDateTime(tbplanPlanpay.Text.Trim(), mg.Cu());
                if (GridView1.Rows.Count > 0 &&
                    dtplanpay <
                    Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[5].Text.Trim()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('本次支付日期不能早于上次支付日期。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('日期格式不正确。')</script>");
                return;
            }
            decimal planMoney;
            try
            {
                planMoney = Convert.ToDecimal(tbplanMoney.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('付款金额格式不正确。')</script>");
                return;

            }
            if (planMoney <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('付款金额必须大于0。')</script>");
                return;

            }

            string departMent = ApplicationBLL.GetDepartment(lbAppiouid.Text);
            string funds = ApplicationBLL.GetFunds(lbAppiouid.Text);
            // Parsed with the thread culture, unlike the amount above, which uses mg.Cu().
            decimal oldprice = Convert.ToDecimal(LbPriceA.Text);
         
            // The plan entry gets the same order, amount and date as the payment.
            CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, payorder, planMoney, "", dtplanpay);

            // The new contract price is the old total plus this amount, for example 20000 + 1500 =
            // 21500.
            ContractBLL.UpPrice(lbAppiouid.Text, oldprice + planMoney);

            // The same date and amount go in as both the planned and the actual values.
            PayBLL.Ins(lbAppiouid.Text, lbTitle.Text, departMent, funds, payorder, dtplanpay, planMoney, dtplanpay, planMoney, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.MgId, mg.MgName);


            tbplanMoney.Text = string.Empty;
            tbPayNote.Text = string.Empty;
            tbplanPlanpay.Text = string.Empty;
            tbDocId.Text = string.Empty;


            GvShow(lbAppiouid.Text);


        }

        /// <summary>
        /// 返回合同列表
        /// </summary>
        protected void BtAddNotice0Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// 删除支付记录
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The explicit return keeps the handler from reading a missing session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有删除权限。');</script>");
                return;
            }
            if (e != null)
            {
                // Only the first row from GetPayPlanTop1 is checked, and it is matched by
                // comparing text with column 4. An amount formatted differently leaves the plan
                // entry in place.
                var dtP = CgPayPlanBLL.GetPayPlanTop1(lbAppiouid.Text);
                if (dtP.Rows.Count > 0)
                {
                    if (string.Equals(dtP.Rows[0]["price"].ToString(), GridView1.Rows[e.RowIndex].Cells[4].Text))
                    {
                        CgPayPlanBLL.Del(dtP.Rows[0]["id"].ToString());
                    }

                }
                // The payment is deleted whether or not a plan entry matched.
                PayBLL.Del(GridView1.Rows[e.RowIndex].Cells[0].Text);

                GvShow(lbAppiouid.Text);
                // This must follow GvShow so that LbPriceA holds the recomputed plan total; for
                // example, plans of 20000 and 1500 with the 1500 removed write back 20000.
                ContractBLL.UpPrice(lbAppiouid.Text, Convert.ToDecimal(LbPriceA.Text));
            }


        }



        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //设置表格自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");

            // As on the payment page, the columns share the width equally by integer division.
            int colCount = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历GridView的每一列
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + colCount.ToString(mg.Cu()) + "%");
            }
        }
    }
}
