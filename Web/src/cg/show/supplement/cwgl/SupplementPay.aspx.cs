/*
 * Shows and adds payment records for one contract, identified by the Iouid query value. On first
 * load it checks the session and a permission category, then stores the HTML-encoded Iouid in
 * lbAppiouid. It then fills the title and price and binds the payment grid and totals. Adding a
 * payment checks the date against the grid's last row and the amount against the remaining balance
 * that GvShow computed. It then inserts the record, clears the inputs and rebinds. Deleting a row
 * also rebinds. Later handlers find the contract only through AppIouid, which reads lbAppiouid, so
 * that label must survive postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.supplement.cwgl
{
    public partial class SupplementPay : System.Web.UI.Page
    {
        readonly CgClass CgC = new CgClass();
        readonly CG.BLL.CGPay CGPayBLL = new CG.BLL.CGPay();
        readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();
        readonly CG.BLL.CGPay payBLL = new CG.BLL.CGPay();
        readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        /// <summary>
        /// Holds the result of the last insert or delete; a non-null StrException marks a failed
        /// call.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (Mg)Session["mg"];
                // Users without the "财务管理" category get an alert and a redirect, and the return
                // skips all loading.
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = HttpUtility.HtmlEncode(Request.QueryString["Iouid"]);
                    // ShowPrice runs first, but GvShow then overwrites LbPrice from
                    // GetFinalPriceArr, so ShowPrice's lasting effect here is lbTitle.
                    ShowPrice();
                    GvShow(AppIouid());
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                }

            }
        }
        private string AppIouid()
        {
            // Reverses the encoding done in Page_Load, so "a&amp;b" in the label yields "a&b" for
            // the business calls.
            return HttpUtility.HtmlDecode(lbAppiouid.Text);
        }
        /// <summary>
        /// 显示合同信息
        /// </summary>
        private void ShowPrice()
        {
            // A check record with a final price takes precedence; otherwise the contract's price
            // is used, and if both tables are empty the labels stay unchanged.
            DataTable dt = pmcheckBLL.SelectIouid(AppIouid());
            if (dt.Rows.Count > 0)
            {
                LbPrice.Text = dt.Rows[0]["finalprice"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                return;
            }
            DataTable dtpicccon = contractBLL.Select(AppIouid());
            if (dtpicccon.Rows.Count > 0)
            {
                LbPrice.Text = dtpicccon.Rows[0]["price"].ToString();
                lbTitle.Text = dtpicccon.Rows[0]["conname"].ToString();
            }
        }
        /// <summary>
        /// 显示支付明细
        /// </summary>
        private void GvShow(string Iouid)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            DataTable dt = CGPayBLL.SelectPay(Iouid);
            GridView1.DataSource = dt;
            GridView1.DataBind();
            // Only the newest payment row shows LinkButton1; earlier rows keep it hidden.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LinkButton1")).Visible = true;
            }
            string[] strArr = CgC.GetFinalPriceArr(Iouid);
            LbPrictType.Text = strArr[0];
            LbPrice.Text = strArr[1];
            decimal paysum = CGPayBLL.GetPaySum(Iouid);
            LbPayed.Text = paysum.ToString();
            // Remaining balance is final price minus paid, e.g. 10000 − 3500 = 6500; BtAddPayClick
            // uses it as the upper limit for a new payment.
            lbOtherPrice.Text = (Convert.ToDecimal(strArr[1]) - paysum).ToString();
            // The next payment order is one past the row count, e.g. 3 existing payments give "4".
            lbPayorder.Text = (GridView1.Rows.Count + 1).ToString(mg.Cu());
        }
        /// <summary>
        /// 新增支付记录
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            // Falls back to order 1 when the label is empty.
            int intLastPayId = 1;
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
                intLastPayId = Convert.ToInt16(lbPayorder.Text, mg.Cu());
            DateTime theDate;
            try
            {
                theDate = Convert.ToDateTime(tbplanPlanpay.Text.Trim(), mg.Cu());
                // Cell 5 of the last row holds the previous payment date; a parse failure there
                // also lands in the catch below and is reported as a date format error.
                if (GridView1.Rows.Count > 0 && theDate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[5].Text.Trim()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能早于上次支付日期。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            decimal de;
            try
            {
                de = Convert.ToDecimal(tbplanMoney.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额格式不正确。')</script>");
                return;
            }
            if (de <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额必须大于0。')</script>");
                return;
            }
            // Paying exactly the remaining balance is allowed: with 6500 left, 6500 passes but
            // 6500.01 is rejected.
            if (de > Convert.ToDecimal(lbOtherPrice.Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额太大。')</script>");
                return;
            }
            string Department = applicationBLL.GetDepartment(AppIouid());
            string Funds = applicationBLL.GetFunds(AppIouid());
            // The date and amount are each passed twice, filling both pairs of parameters with the
            // same values.
            trinfo = payBLL.Ins(AppIouid(), lbTitle.Text, Department, Funds, intLastPayId, theDate, de, theDate, de, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.MgId, mg.MgName);
            // On failure the inputs are kept so the user can correct and resubmit.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            tbplanMoney.Text = string.Empty;
            tbPayNote.Text = string.Empty;
            tbplanPlanpay.Text = string.Empty;
            tbDocId.Text = string.Empty;
            // Rebinding refreshes the paid total, remaining balance and next order number for the
            // new record.
            GvShow(AppIouid());
        }
        protected void BtAddNotice0Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + AppIouid());
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // The text of the first cell of the deleted row is passed to Del as the record's
                // key.
                trinfo = payBLL.Del(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Also rebinds when e is null, so the grid reflects the current state either way.
            GvShow(AppIouid());
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division leaves part of the width unassigned, e.g. 7 cells get 14% each,
            // totalling 98%.
            int cellwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
