/*
 * Keeps a payment plan for the contract whose id arrives in the Iouid query string. Here the
 * contract price follows the plan instead of capping it. ShowPayPlan binds the rows and puts the
 * total from GetSumPrice into LbPriceA, and adding or deleting an instalment writes that total
 * back to the contract through UpPrice. Access is limited to the same '采购' permission category as
 * PayPlanA, and BtCompleteClick marks the plan finished and returns to PayPlan.aspx.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.pay
{
    public partial class PayPlanB : Page
    {
        private readonly CG.BLL.CGPay CGPayBLL = new CG.BLL.CGPay();
        private readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();

        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                const string denied = "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>";
                if (Page.IsPostBack)
                {
                    Response.Write(denied);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", denied);
                return;
            }
            // Only the first load reads the query string; later postbacks rely on lbIouid kept
            // across postbacks.
            if (!Page.IsPostBack)
            {
                lbIouid.Text = Request.QueryString["Iouid"];
                if (!string.IsNullOrWhiteSpace(lbIouid.Text))
                {
                    lbTitle.Text = CGContractBLL.GetTitle(lbIouid.Text);
                    ShowPayPlan();
                }
            }
        }

        /// <summary>
        /// 显示付款计划
        /// </summary>
        private void ShowPayPlan()
        {
            GridView1.DataSource = CgPayPlanBLL.SelectPayPlan(lbIouid.Text);
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            // LbPriceA holds the planned total, which the handlers below treat as the contract
            // amount.
            LbPriceA.Text = CgPayPlanBLL.GetSumPrice(lbIouid.Text).ToString();
        }
        /// <summary>
        /// 设置行样式
        /// </summary>
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++) e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
        }
        /// <summary>
        /// 删除付款计划
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                var contractprice = Convert.ToDecimal(LbPriceA.Text);//合同剩余金额
                var pricep = CGPayBLL.GetPaySum(lbIouid.Text);//已支付
                var pricew = CGPayBLL.GetPayPlanSum(lbIouid.Text);//未支付
                // Refuses the deletion when the row's price exceeds LbPriceA less the paid and
                // unpaid sums. Example: total 10000, paid 6000 and unpaid 3000 allow only rows of
                // 1000 or less to go.
                if (Convert.ToDecimal(GridView1.Rows[e.RowIndex].Cells[1].Text) > contractprice - pricep - pricew)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('计划金额不足')</script>");
                    return;
                }
                string strId = GridView1.Rows[e.RowIndex].Cells[5].Text;
                // Order matters: delete, refresh, then UpPrice. The contract gets the recomputed
                // total only because ShowPayPlan runs before LbPriceA is read.
                CgPayPlanBLL.Del(strId);
                ShowPayPlan();
                CGContractBLL.UpPrice(lbIouid.Text, Convert.ToDecimal(LbPriceA.Text));
            }
        }
        /// <summary>
        /// 设置付款计划
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime paydate;
            try
            {
                paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            if (GridView1.Rows.Count > 0)
            {
                //支付日期在已支付的支付日期之前  
                if (paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            decimal price;
            // Parsed with the same provider as the date; unlike PayPlanA there is no percentage
            // form and no cap.
            if (!decimal.TryParse(tbPrice.Text.Trim(), NumberStyles.Number, mg.Cu(), out price))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款金额')</script>");
                return;
            }
            decimal contractprice = Convert.ToDecimal(LbPriceA.Text);//合同剩余金额
            var rowindex = GridView1.Rows.Count + 1;
            // Saved with an empty note and numbered after the last row.
            CgPayPlanBLL.Ins(lbIouid.Text, lbTitle.Text, rowindex, price, "", paydate);

            // contractprice is read before ShowPayPlan refreshes LbPriceA, so the contract becomes
            // the old total plus the new amount, for example 8000 + 2000 = 10000.
            CGContractBLL.UpPrice(lbIouid.Text, contractprice + price);
            ShowPayPlan();

            tbPayDate.Text = string.Empty;
            tbPrice.Text = string.Empty;
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column that GridView1RowDeleting reads from column 5.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++) e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
        }
        /// <summary>
        /// 完成
        /// </summary>
        protected void BtCompleteClick(object sender, EventArgs e)
        {
            // Marks the plan complete whatever amount remains, and writes the current total to the
            // contract before redirecting.
            CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
            CGContractBLL.UpPrice(lbIouid.Text, Convert.ToDecimal(LbPriceA.Text));
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('已完成支付计划。');window.location.href='PayPlan.aspx'</script>");
        }
    }
}
