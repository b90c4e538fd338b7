/*
 * Records installment payments against the contract named by the Iouid query value. Page_Load sets
 * the role to "cw" for a "财务" user or "cg" for a "采购" user and keeps it in lbState. showPrice then
 * fills the total, and gvshow binds the existing payments, which sets the next payment number and,
 * through showotherprice, the remaining amount. btAddNotice_Click checks a new payment against
 * that remaining amount and against the last cumulative ratio in the grid before inserting it.
 * Adding and deleting both rebind through gvshow, and btAddNotice0_Click leaves for a view page
 * chosen by lbState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{
    public partial class SupplementPay : System.Web.UI.Page
    {
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();

        /// <summary>
        /// Overwritten by each business call; a non-null strException marks a failed call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strJS = "";
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // A "财务" row wins, so a user in both categories is "cw". A user in neither gets an
            // alert and Response.End, which stops the page.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                strJS = "cw";
            }
            else
            {
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    strJS = "cg";
                }
                else
                {
                    Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    Response.End();
                }
            }
            if (!this.Page.IsPostBack)
            {
                if (!string.IsNullOrWhiteSpace(strJS))
                {
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // lbState keeps the role in view state for btAddNotice0_Click. The
                            // Iouid is HTML-encoded before it is stored and used as the key.
                            lbState.Text = strJS;
                            lbAppiouid.Text = HttpUtility.HtmlEncode(Request.QueryString["Iouid"]);
                            // showPrice must run first, because gvshow ends in showotherprice,
                            // which reads lbPrice.
                            showPrice();
                            gvshow();
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }
        #region 自定义方法
        /// <summary>
        /// 载入采购的总价
        /// </summary>
        private void showPrice()
        {
            // A price-check row's finalprice wins; the contract's price is used only when no such
            // row exists. With neither, lbPrice stays empty, and showotherprice reads that as 0.
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                return;
            }
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
            }
        }
        /// <summary>
        /// 载入GV
        /// </summary>
        private void gvshow()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // The number the next payment will get: with 2 bound rows it becomes 3.
            lbPayorder.Text = (GridView1.Rows.Count + 1).ToString();

            showotherprice();
        }
        /// <summary>
        /// 计算采购余下款
        /// </summary>
        private void showotherprice()
        {
            double dPrice = 0;
            // TryParse leaves 0 for an empty or non-numeric total. Cell 4 of each row is
            // subtracted, so the column order of GridView1 matters. Example: a total of 1000 with
            // rows of 300 and 200 gives 500, and the add table is shown; 0 or less hides it.
            double.TryParse(lbPrice.Text.Trim(), out dPrice);
            if (GridView1.Rows.Count > 0)
            {
                for (int a = 0; a < GridView1.Rows.Count; a++)
                {
                    double b = Convert.ToDouble(GridView1.Rows[a].Cells[4].Text.Trim());
                    dPrice = dPrice - b;
                }
            }
            lbOtherPrice.Text = dPrice.ToString();
            if (dPrice <= 0)
            {
                table_AddPay.Visible = false;
            }
            else
            {
                table_AddPay.Visible = true;
            }
        }
        #endregion
        #region "#按钮# 添加常规付款请求"
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            int Paystates = 1;
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
            {
                // Paystates is the number gvshow put in lbPayorder, or 1 when the label is blank.
                Paystates = Convert.ToInt16(lbPayorder.Text);
            }
            DateTime Planpay = System.DateTime.Now;
            try
            {
                // The planned pay date is required; unparseable text alerts and stops.
                Planpay = Convert.ToDateTime(tbplanPlanpay.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }
            double Plansales = 0;
            try
            {
                Plansales = Convert.ToDouble(tbplanMoney.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额格式不正确。')</script>");
                return;
            }
            // The amount must be above 0 and no more than lbOtherPrice. With 500 remaining, 500 is
            // accepted and 500.01 is rejected.
            if (Plansales <= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额必须大于0。')</script>");
                return;
            }
            if (Plansales > Convert.ToDouble(lbOtherPrice.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额太大。')</script>");
                return;
            }
            double Cumulative = 0;
            try
            {
                // The cumulative ratio must exceed the last grid row's cell 5 and be at most 100:
                // after 40, a value of 40 is rejected and 60 is accepted. Any conversion failure
                // in this block, including of cell 5, shows the format alert.
                Cumulative = Convert.ToDouble(tbplanCumulativescale.Text.Trim());
                if (GridView1.Rows.Count > 0)
                {
                    if (Cumulative <= Convert.ToDouble(GridView1.Rows[GridView1.Rows.Count - 1].Cells[5].Text))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例必须大于上次付款比例。')</script>");
                        return;
                    }
                }
                if (Cumulative > 100)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例不能大于100。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('累计支付比例格式不正确。')</script>");
                return;
            }
            string Department = "";
            //载入申请表的所属机构
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            string Funds = "常规支付";
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["department"].ToString()))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('所属机构查询异常')</script>");
                    return;
                }
                Department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["funds"].ToString()))
                {
                    Funds = dsinfo.ds.Tables[0].Rows[0]["funds"].ToString();
                }
            }

            // The date, amount and ratio are each passed in two positions. gvshow then refreshes
            // the payment number, the remaining amount and the add table's visibility.
            trinfo = payBLL.insPay(lbAppiouid.Text, lbTitle.Text, Department, Funds, Paystates, Planpay, Plansales, Cumulative, Planpay, Plansales, Cumulative, "", "补录编辑", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvshow();
        }
        #endregion
        #region "#按钮# 完成结束"
        protected void btAddNotice0_Click(object sender, EventArgs e)
        {
            // "cg" goes to SupplementView.aspx; any other role, including "cw", goes to
            // SupplementCheckView.aspx.
            if (string.Equals(lbState.Text, "cg", StringComparison.Ordinal))
            {
                Response.Redirect("SupplementView.aspx?Iouid="+lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
            }
        }
        #endregion
        #region "(GV)单击删除"
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // Cell 0 of the clicked row is the id passed to delPay. The rebind that follows
                // raises the remaining amount again and can show the add table.
                trinfo = payBLL.delPay(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            gvshow();
        }
        #endregion

    }
}
