/*
 * Lets a user in the "财务" permission category record payments against one contract, identified by
 * the Iouid query string, and delete them. Page_Load checks the session and the permission, then
 * on the first request fills the title and price and binds the payment grid through GvShow.
 * BtAddPayClick checks the entered date against the last grid row and the amount against the
 * remaining balance in lbOtherPrice, inserts a payment, then calls GvShow again. That call
 * recomputes the grid, the paid and remaining labels and the next pay order. Row deletion
 * refreshes the same way, and the add handler relies on the label values left by the last GvShow
 * call.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementPay : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the price-type and final-price pair that GvShow shows and uses to work out the
        /// remaining balance.
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        private readonly CGPay CGPayBLL = new CGPay();
        private readonly CGPmCheck pmcheckBLL = new CGPmCheck();
        private readonly CGPay payBLL = new CGPay();
        private readonly CGContract contractBLL = new CGContract();
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Each handler replaces this with the session value before using it; until then it is a
        /// fresh Mg, which GridView1RowCreated may also read.
        /// </summary>
        private Mg mg = new Mg();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        private readonly CGApplication applicationBLL = new CGApplication();


        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender">默认参数</param>
        /// <param name="e">默认参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so the code below runs only
            // when a session user exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Users outside the category get an alert and are sent to the application list;
            // Response.End stops the rest of the page from running.
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            // Data loads only on the first request; on postbacks the labels keep their values from
            // view state.
            if (!Page.IsPostBack)
            {
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    // The encoded text is shown and is also the id that every later BLL call on
                    // this page receives.
                    lbAppiouid.Text = Server.HtmlEncode(Request.QueryString["Iouid"]);
                    ShowPrice();
                    GvShow(lbAppiouid.Text);
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
            }
        }
        /// <summary>
        ///  取得项目标题及价格
        /// </summary>
        private void ShowPrice()
        {
            // Takes price and title from the first pmcheckBLL row, or from the contract row if
            // there is none; with neither, the labels stay unchanged.
            var dt = pmcheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt.Rows.Count > 0)
            {
                LbPrice.Text = dt.Rows[0]["finalprice"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
            }
            else
            {
                var dtC = contractBLL.Select(lbAppiouid.Text);
                if (dtC.Rows.Count > 0)
                {
                    LbPrice.Text = dtC.Rows[0]["price"].ToString();
                    lbTitle.Text = dtC.Rows[0]["conname"].ToString();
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

            // Only the last row's LinkButton1 is made visible, so the newest payment is the one
            // offered for deletion.
            if (GridView1.Rows.Count > 0)
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LinkButton1")).Visible = true;


            // Index 0 is shown as the price type and index 1 as the price; index 1 must parse as a
            // decimal for the balance below.
            var amountArr = CgC.GetFinalPriceArr(Iouid);
            LbPrictType.Text = amountArr[0];
            LbPrice.Text = amountArr[1];


            var ipaySun = CGPayBLL.GetPaySum(Iouid);

            LbPayed.Text = ipaySun.ToString();
            // Remaining balance is the final price minus the paid sum, for example 10000 - 3500 =
            // 6500; BtAddPayClick caps new payments at this value.
            lbOtherPrice.Text = (Convert.ToDecimal(amountArr[1]) - ipaySun) + "";

            // Next pay order is the row count plus one, so three existing payments give 4.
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
                // The new date is parsed with mg.Cu(), while the last row's date in column 5 uses
                // the thread culture. A parse failure in either falls into the catch below. An
                // equal date passes, because only a strictly earlier one is refused.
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
            // Zero and negative amounts are refused.
            if (planMoney <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('付款金额必须大于0。')</script>");
                return;

            }
            // With 6500 remaining, an entry of 7000 is refused and 6500 is accepted.
            if (planMoney > Convert.ToDecimal(lbOtherPrice.Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('付款金额太大。')</script>");
                return;

            }

            string departMent = applicationBLL.GetDepartment(lbAppiouid.Text);
            string funds = applicationBLL.GetFunds(lbAppiouid.Text);

            // The same date and amount are passed as both the planned and the actual values, along
            // with a fixed type label and the current user.
            trinfo = payBLL.Ins(lbAppiouid.Text, lbTitle.Text, departMent, funds, payorder,
                          dtplanpay, planMoney, dtplanpay, planMoney,
                          tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.MgId, mg.MgName);
            // A non-null StrException marks a failed insert; the message is shown and the inputs
            // are kept.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The inputs are cleared only after a successful insert.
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
            // Returns to the check view for the same Iouid.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// 删除支付记录
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // Cells[0] of the clicked row holds the payment id passed to Del.
                trinfo = payBLL.Del(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            GvShow(lbAppiouid.Text);
        }



        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //设置表格自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division gives each column an equal share; for example, 7 cells give 14%
            // each, 98% in total.
            int colCount = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历GridView的每一列
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + colCount.ToString(mg.Cu()) + "%");
            }
        }
    }
}
