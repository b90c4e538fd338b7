/*
 * Renders a printable payment certificate for a procurement item without a contract, where the
 * item is named by the "iouid" query value. On first load only, after the session and permission
 * checks, GvShow fills the header from the application record. It then calls ShowAppList for the
 * item list and total, and ShowFinish for finished payments and a summary of the first planned
 * payment. The helpers read the iouid field, so they depend on Page_Load having set it first.
 */
using System;
using GARTATRO.Model;


namespace Web.cg.show.pay
{
    public partial class PayNoContractPrint : System.Web.UI.Page
    {
        readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        readonly CG.BLL.CGPay CGPayBLL = new CG.BLL.CGPay();
        DataSetInfo dsInfo = new DataSetInfo();
        Mg mg = new Mg();
        string iouid;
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
                iouid = Request.QueryString["iouid"];
                // The encoded value is only for display; the queries use the raw iouid.
                lbIouid.Text = Server.HtmlEncode(iouid);
                // 是否有项目采购.管理权限 
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                GvShow();
            }

        }
        private void GvShow()
        {
            lbDate.Text = DateTime.Now.ToString("yyyy年MM月dd日", mg.Cu());
            dsInfo = CGApplicationBLL.SelectApplicationAppIouid(iouid);
            if (dsInfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsInfo.StrException + "')</script>");
                return;
            }
            // When the application record has no rows, the header, list and payment sections are
            // all left unfilled.
            if (dsInfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbDepartment.Text = "单位：" + dsInfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbTitle.Text = dsInfo.Ds.Tables[0].Rows[0]["title"].ToString();
                ShowAppList();
                ShowFinish();
            }

        }
        private void ShowAppList()
        {
            // Label8 holds the total for state "完成"; ShowFinish reads it back from the label as
            // the percentage divisor.
            Label8.Text = CGApplicationBLL.GetSum(iouid, "完成").ToString();
            GridView2.DataSource = CGApplicationBLL.SelectAppList(iouid);
            GridView2.DataBind();
        }
        private void ShowFinish()
        {
            decimal dPayed = CGPayBLL.GetPaySum(iouid);
            Label9.Text = dPayed.ToString();
            GridView1.DataSource = CGPayBLL.SelectPay(iouid, "完成");
            GridView1.DataBind();
            // 显示最小的一次计划支付
            System.Data.DataTable dt = CGPayBLL.SelectPay(iouid, "计划");
            if (dt.Rows.Count > 0)
            {
                // Cumulative total counts the first planned row as paid. For example 3000 paid
                // plus 2000 planned against a total of 8000 gives 5000 and 62.5%.
                dPayed = dPayed + Convert.ToDecimal(dt.Rows[0]["planmoney"].ToString(), mg.Cu());
                decimal dProportion = Math.Round((dPayed) * 100 / Convert.ToDecimal(Label8.Text), 2);
                lbThisPay.Text = "本次为第" + dt.Rows[0]["payorder"].ToString() + "次付款，计划支付" + dt.Rows[0]["planmoney"].ToString() + "元。累计支付" + dPayed.ToString(mg.Cu()) + "元，付至总金额的" + dProportion.ToString() + "%。";
            }
        }
    }
}
