/*
 * Lets a user in the '采购' permission category look up a contract by id and build its payment plan
 * as a series of dated instalments. Button1_Click loads the contract, audit and final prices into
 * labels and calls ShowPayPlan. ShowPayPlan binds the plan rows and works out the base amount,
 * planned total, percentage and remainder into labels. BtAddPayClick and GridView1RowDeleting read
 * those labels back on postback and call ShowPayPlan again after each write. A new instalment is
 * capped at what remains and must not date before the last row. Once nothing remains and any
 * required audit or acceptance price exists, the plan is marked complete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.pay
{
    public partial class PayPlanA : Page
    {
        private readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        private readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();
        /// <summary>
        /// Holds the result of the last Ins or Del call; a non-null StrException is shown in an
        /// alert and stops the handler.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Users outside this permission category are turned away. On a postback the script is
            // written directly and Response.End stops the request, so no click handler runs; on a
            // first load the script is registered and the method returns.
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
        }
        /// <summary>
        /// 显示付款计划
        /// </summary>
        private void ShowPayPlan()
        {
            // Reads lbIouid, so Button1_Click must set it first; the label keeps its value across
            // postbacks.
            var ds = CgPayPlanBLL.SelectPayPlan(lbIouid.Text);
            GridView1.DataSource = ds;
            GridView1.DataBind();
            // Only the last row's delete link is shown, so plans are removed from the end back,
            // matching the Rows.Count + 1 numbering used when adding.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            // Base amount priority is audit price, then final price, then contract price.
            // Button1_Click leaves the audit and final labels empty when they are not required or
            // not above zero, which makes the fallback apply. Example: contract 10000 and audit
            // 9000 give a base of 9000 with note 审计金额.
            var conprice = Convert.ToDecimal(LbContractPrice.Text);
            var note = "合同金额";
            if (!string.IsNullOrWhiteSpace(LbAuditPrice.Text))//有审计、有审计价，按审计金额计
            {
                conprice = Convert.ToDecimal(LbAuditPrice.Text);
                note = "审计金额";
            }
            else if (!string.IsNullOrWhiteSpace(LbFinalPrice.Text))//有验收、有验收价，按验收金额计
            {
                conprice = Convert.ToDecimal(LbFinalPrice.Text);
                note = "结算金额";
            }
            // Sums the price column of every plan row; with no rows the total stays 0.
            decimal priceA = 0;
            //显示总计划金额，比例，计算剩余金额
            for (var i = 0; i < ds.Rows.Count; i++)
            {
                priceA = priceA + Convert.ToDecimal(ds.Rows[i]["price"].ToString());
            }
            // Panel1 is shown only while the base exceeds the planned total, that is, while
            // something is left to plan.
            if (conprice > priceA)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
            LbPriceA.Text = priceA.ToString();
            // Example: base 9000 and planned 4500 give 50.00 percent and a remainder of 4500. A
            // zero base shows 0 instead of dividing. The remainder is negative if the plans exceed
            // a lower audit or final price.
            LbPriceB.Text = (conprice != 0) ? Math.Round(priceA * 100 / conprice, 2).ToString() : (0).ToString();
            LbPriceC.Text = (conprice - priceA).ToString();
            LbNote.Text = note;
            LbPrice.Text = conprice.ToString();
        }
        /// <summary>
        /// 设置行样式
        /// </summary>
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 6 cells give 16% each, so the widths can total less than 100.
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
                // Column 5 holds the plan id; GridView1RowCreated hides it from display.
                var strId = GridView1.Rows[e.RowIndex].Cells[5].Text;
                trinfo = CgPayPlanBLL.Del(strId);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Rebinds so the totals and the visible delete link reflect the removal.
            ShowPayPlan();
        }
        /// <summary>
        /// 设置付款计划
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            // LbPrice and LbPriceA are the base and planned total written by the last ShowPayPlan,
            // so they stay empty until a contract has been queried.
            var price = Convert.ToDecimal(LbPrice.Text);//冲款总额
            decimal tbprice;
            var payprice = Convert.ToDecimal(LbPriceA.Text);//已计划金额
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
            //支付日期在已支付的支付日期之前  
            if (GridView1.Rows.Count > 0 && paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                return;
            }
            var p1 = tbPrice.Text.Trim();
            //判断是填的哪个
            if (!string.IsNullOrWhiteSpace(p1))
            {
                try
                {
                    // A trailing % means a share of the base: '30%' with a base of 9000 gives
                    // 2700.00. Any parse failure, including nothing before the %, falls to the
                    // catch.
                    if (string.Equals(p1.Substring(p1.Length - 1), "%"))
                    {
                        tbprice = Math.Round(price * Convert.ToDecimal(p1.TrimEnd('%')) / 100, 2);//将 百分比 转成金额
                    }
                    else
                    {
                        tbprice = Convert.ToDecimal(p1, mg.Cu());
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
            //金额判断。计划支付金额大于 合同价-上次剩余（合同价=审计价格=结算价格，按优先级） 则 取 合同价-上次剩余
            if (tbprice + payprice > price)//合同价-上次剩余
            {
                tbprice = price - payprice;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + tbprice.ToString(mg.Cu()) + "元')</script>");
            }
            //计算支付比例
            decimal prd;
            prd = 0;
            // Cumulative percentage after this instalment. It goes into the note, for example
            // 付至审计金额100%.
            if (price != 0) prd = Math.Round((tbprice + payprice) * 100 / price, 2);
            var rowindex = GridView1.Rows.Count + 1;
            //付款比例大于 等于100时验证验收和审计状态
            if (prd >= 100)
            {
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))//是否需要审计
                {
                    if (string.IsNullOrWhiteSpace(LbAuditPrice.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要审计，待审计后完成付款计划。')</script>");
                        return;
                    }
                }
                else if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))//是否需要验收
                {
                    if (string.IsNullOrWhiteSpace(LbFinalPrice.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要验收，待验收后完成付款计划。')</script>");
                        return;
                    }
                }
            }
            trinfo = CgPayPlanBLL.Ins(lbIouid.Text, lbTitle.Text, rowindex, tbprice, "付至" + LbNote.Text + prd + "%", paydate);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Refreshes first so LbPriceC holds the new remainder tested below.
            ShowPayPlan();
            //快捷完成按钮
            if (Convert.ToDecimal(LbPriceC.Text) <= 0)
            {
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))//是否需要审计
                {
                    if (!string.IsNullOrWhiteSpace(LbAuditPrice.Text))
                    {
                        CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                    }
                }
                else if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))//是否需要验收
                {
                    if (!string.IsNullOrWhiteSpace(LbFinalPrice.Text))
                    {
                        CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                    }
                }
                else
                {
                    CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                }

            }


            // Inputs are cleared only after a successful save; every early return keeps them for
            // correction.
            tbPayDate.Text = string.Empty;
            tbPrice.Text = string.Empty;

        }
        /// <summary>
        /// 查询
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // The searched id is copied into lbIouid, which every other handler uses as the
            // contract key.
            lbIouid.Text = TbIouid.Text.Trim();
            var ds = CGContractBLL.Select(lbIouid.Text);
            if (ds.Rows.Count > 0)
            {
                Panel2.Visible = true;
                lbTitle.Text = ds.Rows[0]["conname"].ToString();
                LbContractPrice.Text = ds.Rows[0]["price"].ToString();
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))//是否需要审计
                {
                    var auditprice = CGAuditBLL.GetAuditPrice(lbIouid.Text);
                    // An audit price of zero or less counts as absent and clears the label, so
                    // ShowPayPlan falls back to the next price.
                    if (auditprice > 0)
                    {
                        SpanAudit.Visible = true;
                        LbAuditPrice.Text = auditprice.ToString();
                    }
                    else
                    {
                        SpanAudit.Visible = false;
                        LbAuditPrice.Text = string.Empty;
                    }
                }
                else
                {
                    SpanAudit.Visible = false;
                    LbAuditPrice.Text = string.Empty;
                }
                if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))//是否需要验收
                {
                    var finalprice = pmcheckBLL.GetFinalPrice(lbIouid.Text);
                    if (finalprice > 0)
                    {
                        SpanFinal.Visible = true;
                        LbFinalPrice.Text = finalprice.ToString();
                    }
                    else
                    {
                        SpanFinal.Visible = false;
                        LbFinalPrice.Text = string.Empty;
                    }
                }
                else
                {
                    SpanFinal.Visible = false;
                    LbFinalPrice.Text = string.Empty;
                }
                ShowPayPlan();

            }
            else
            {
                // With no matching contract only Panel2 is hidden; the labels keep their previous
                // values.
                Panel2.Visible = false;
            }
        }
        /// <summary>
        /// 设置支付计划行样式
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column on every row, the header included.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++) e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
        }
    }
}
