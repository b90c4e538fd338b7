/*
 * Renders a printable payment certificate for a contract item named by the "iouid" query value. It
 * loads the contract header and chooses a base amount: the contract price, then the check
 * settlement price if a cg_pmcheck row exists, then the audit price if a cg_audit row exists.
 * Because the checks run in that order, the audit amount wins when both exist. Finished payments
 * are listed, followed by a summary of the first planned payment with its cumulative share of the
 * chosen base.
 */
using System;
using GARTATRO.Model;

using System.Data;


namespace Web.cg.show.pay
{
    public partial class PayPrint : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly CG.BLL.CGPmCheck CGPmCheckBLL = new CG.BLL.CGPmCheck();
        readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        readonly CG.BLL.CGPay payBLL = new CG.BLL.CGPay();
        readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        Mg mg = new Mg();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
                mg = (Mg)Session["mg"];
                string iouid = Request.QueryString["iouid"];
                // 是否有项目采购.管理权限 
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                GvShow(iouid);
            }
        }
        private void GvShow(string Iouid)
        {
            lbIouid.Text = Server.HtmlEncode(Iouid);

            lbDate.Text = DateTime.Now.ToString("yyyy年MM月dd日", mg.Cu());
            // Dprice is both the label printed in the summary and the selector for the base amount
            // in the switch below.
            string Dprice = "合同金额";//用于工具输出金额
            DataTable dt = contractBLL.Select(Iouid);
            if (dt.Rows.Count > 0)
            {
                lbDepartment.Text = "单位：" + dt.Rows[0]["department"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                LbCompany.Text = dt.Rows[0]["company"].ToString();
                LbConPrice.Text = dt.Rows[0]["price"].ToString();
                // A "否" fixed-price flag fills LbConPriceType, which later suppresses the
                // percentage in the summary.
                if (dt.Rows[0]["fixedprice"].ToString() == "否")
                {
                    LbConPriceType.Text = "本合同为非固定金额合同";
                }
            }
            if (LSPublicBLL.ExistValue("cg_pmcheck", "appiouid", Iouid))
            {
                Dprice = "验收结算金额";//用于工具输出金额
                LbFinalPrice.Text = CGPmCheckBLL.GetFinalPrice(Iouid).ToString();
            }
            if (LSPublicBLL.ExistValue("cg_audit", "appiouid", Iouid))
            {
                Dprice = "审计金额";//用于工具输出金额
                LbAuditPrice.Text = CGAuditBLL.GetAuditPrice(Iouid).ToString();
            }
            decimal dPayed = payBLL.GetPaySum(Iouid);
            LbPayed.Text = dPayed.ToString();
            GridView1.DataSource = payBLL.SelectPay(Iouid, "完成");
            GridView1.DataBind();
            // 显示最小的一次计划支付
            System.Data.DataTable dtplan = payBLL.SelectPay(Iouid, "计划");
            if (dtplan.Rows.Count > 0)
            {
                // Cumulative total counts the first planned row as paid.
                dPayed = dPayed + Convert.ToDecimal(dtplan.Rows[0]["planmoney"].ToString(), mg.Cu());
                decimal dP; decimal dProportion = 0;
                dP = 0;
                switch (Dprice)
                {
                    case "合同金额":
                        if (!string.IsNullOrEmpty(LbConPrice.Text))
                        {
                            // A blank contract price leaves dP at 0.
                            dP = Convert.ToDecimal(LbConPrice.Text);
                        }
                        break;
                    case "验收结算金额":
                        dP = Convert.ToDecimal(LbFinalPrice.Text);
                        break;
                    case "审计金额":
                        dP = Convert.ToDecimal(LbAuditPrice.Text);
                        break;
                }
                // With a zero base the percentage stays 0. Otherwise, for example, 4000 paid plus
                // 1000 planned against a 10000 base gives 50%.
                if (dP != 0)
                {
                    dProportion = Math.Round((dPayed) * 100 / dP, 2);
                }
                // The percentage appears only while LbConPriceType is blank; the code above fills
                // it only for a non-fixed-price contract.
                if (string.IsNullOrWhiteSpace(LbConPriceType.Text))
                {
                    lbThisPay.Text = "本次为第" + dtplan.Rows[0]["payorder"].ToString() + "次付款，计划支付" + dtplan.Rows[0]["planmoney"].ToString() + "元。累计支付" + dPayed.ToString(mg.Cu()) + "元，付至" + Dprice + "的" + dProportion.ToString() + "%。";
                }
                else
                {
                    lbThisPay.Text = "本次为第" + dtplan.Rows[0]["payorder"].ToString() + "次付款，计划支付" + dtplan.Rows[0]["planmoney"].ToString() + "元。累计支付" + dPayed.ToString(mg.Cu()) + "元。";
                }
            }
        }

    }
}
