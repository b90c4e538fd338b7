/*
 * Lets a user with the "采购" permission build a payment plan for a contract. The outer grid lists
 * contracts that still lack a plan, and selecting one loads its instalments into a second grid.
 * Each new instalment is checked against a reference amount: the audit amount, else the settlement
 * amount, else the contract price. Session["dt1"] holds the table that search and Excel export
 * work on. Labels filled by the selection handler and ShowPayPlan carry the chosen contract's id
 * and figures across postbacks, so a contract must be selected before instalments can be added or
 * deleted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.cg.show.pay
{
    public partial class PayPlan : Page
    {
        /// <summary>
        /// Holds the latest query result; a non-null StrException means the call failed and its Ds
        /// should not be used.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        private Mg mg = new Mg();
        private readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        private readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();

        /// <summary>
        /// Sends users without a session to the login page and ends the response for staff without
        /// the "采购" category. On the first load it drops any earlier Session["dt1"], so a previous
        /// search does not carry over into the fresh list.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];

            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                Session.Remove("dt1");
                ViewList();
            }
        }

        /// <summary>
        /// Loads the current user's contracts that have no payment plan yet, gives the columns
        /// display headers and stores the table in Session["dt1"] for search and export.
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];



            dsinfo = CGContractBLL.SelectNoPayPlan(mg.MgId);

            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Headers are renamed only when rows exist, so an empty table keeps its query
                // column names.
                dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "机构名称";
                dsinfo.Ds.Tables[0].Columns["conid"].ColumnName = "采购编号";
                dsinfo.Ds.Tables[0].Columns["conname"].ColumnName = "项目名称";
                dsinfo.Ds.Tables[0].Columns["company"].ColumnName = "供应商";
                dsinfo.Ds.Tables[0].Columns["price"].ColumnName = "合同金额";
                dsinfo.Ds.Tables[0].Columns["fixedprice"].ColumnName = "固定金额";

                BtExcel1.Visible = true;

                // The search box appears only when there are at least two rows to filter.
                if (dsinfo.Ds.Tables[0].Rows.Count > 1)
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

            Session["dt1"] = dsinfo.Ds.Tables[0];
            Gv.DataSource = dsinfo.Ds;
            Gv.DataBind();
        }

        /// <summary>
        /// Reloads the instalments for lbIouid and picks a reference amount in the order audit,
        /// settlement, contract. Example: contract 10000, no audit, settlement 8000, instalments
        /// 3000 and 2000 give a reference of 8000, a paid total of 5000, 62.50 percent and a
        /// remainder of 3000.
        /// </summary>
        private void ShowPayPlan()
        {
            DataTable dt = CgPayPlanBLL.SelectPayPlan(lbIouid.Text);
            GridView1.DataSource = dt;
            GridView1.DataBind();

            // Only the last instalment shows its delete link, so instalments can only be removed
            // newest first.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }

            
            decimal finalprice = System.Convert.ToDecimal(LbContractPrice.Text);
            string titlename = "合同金额";
            // An audit amount takes precedence over a settlement amount because it is tested
            // first.
            if (!String.IsNullOrWhiteSpace(LbAuditPrice.Text))
            {
                finalprice = System.Convert.ToDecimal(LbAuditPrice.Text);
                titlename = "审计金额";
            }
            else if (!String.IsNullOrWhiteSpace(LbFinalPrice.Text))
            {
                finalprice = System.Convert.ToDecimal(LbFinalPrice.Text);
                titlename = "结算金额";
            }

            decimal pricecount = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                pricecount = pricecount + System.Convert.ToDecimal(dt.Rows[i]["price"].ToString());
            }

            // Panel1 stays shown only while the planned total is below the reference amount.
            if (finalprice > pricecount)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }

            LbPriceA.Text = pricecount.ToString();
            // A reference amount of zero would divide by zero, so the percentage is reported as
            // "0".
            if (finalprice != 0)
            {
                LbPriceB.Text = Math.Round(pricecount * 100 / finalprice, 2).ToString();
            }
            else
            {
                LbPriceB.Text = "0";
            }
            // The remainder goes negative if instalments exceed the reference; BtAddPayClick reads
            // it after each insert to decide completion.
            LbPriceC.Text = (finalprice - pricecount).ToString();
            LbNote.Text = titlename;
            // BtAddPayClick reads LbPrice and LbPriceA back as the reference amount and the amount
            // already planned.
            LbPrice.Text = finalprice.ToString();
        }

        /// <summary>
        /// A row whose column 5 reads "否" is handed to PayPlanB.aspx, using column 1 as the id.
        /// Otherwise the handler copies the id, title and contract price into labels and loads any
        /// audit or settlement amount before showing the plan.
        /// </summary>
        protected void GvSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (string.Equals(Gv.Rows[e.NewSelectedIndex].Cells[5].Text, "否"))
            {
                Response.Redirect("PayPlanB.aspx?iouid=" + Gv.Rows[e.NewSelectedIndex].Cells[1].Text);
            }

            //打开窗口
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

            lbIouid.Text = Gv.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbTitle.Text = Gv.Rows[e.NewSelectedIndex].Cells[2].Text;
            LbContractPrice.Text = Gv.Rows[e.NewSelectedIndex].Cells[4].Text;

            //取得审计
            if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))
            {
                var ok = CGAuditBLL.GetAuditPrice(lbIouid.Text);
                if (ok > 0)
                {
                    SpanAudit.Visible = true;
                    LbAuditPrice.Text = ok.ToString();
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

            //取得结算
            if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))
            {
                var ok = pmcheckBLL.GetFinalPrice(lbIouid.Text);
                if (ok > 0)
                {
                    SpanFinal.Visible = true;
                    LbFinalPrice.Text = ok.ToString();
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

        /// <summary>
        /// Splits the width evenly by integer division: 6 cells give 100 / 6 = 16, so each cell is
        /// 16% wide.
        /// </summary>
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int widenum = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widenum.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Closes the popup through client script and rebuilds the contract list so that changes
        /// appear.
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
            //关闭页面
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewList();
        }

        /// <summary>
        /// Filters the table in Session["dt1"] and stores the result back, so repeated searches
        /// narrow further. Only ViewList restores the full list.
        /// </summary>
        protected void BtSearch1Click(object sender, EventArgs e)
        {
            var dt = pubBLL.DtSearch((DataTable)(Session["dt1"]), tbSearch1.Text.Trim());
            Session["dt1"] = dt;
            Gv.DataSource = dt;
            Gv.DataBind();

            if (Gv.Rows.Count > 0)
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

        /// <summary>
        /// Exports whatever Session["dt1"] currently holds, which includes any search filter.
        /// </summary>
        protected void BtExcel1Click(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)(Session["dt1"]), Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 5 holds the instalment id. It is hidden from display but still read by
            // GridView1RowDeleting.
            e.Row.Cells[5].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            int widenum = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widenum.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Deletes the instalment whose id is in column 5 of the clicked row, then redraws the
        /// plan, which moves the delete link to the new last row.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
            }

            ShowPayPlan();
        }

        /// <summary>
        /// Validates the date and amount, caps the amount at the remaining balance, and holds back
        /// the closing instalment until a required audit or settlement amount exists. It then
        /// inserts the instalment and marks the plan complete once nothing remains.
        /// </summary>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            // These labels were filled by ShowPayPlan, so a contract must already be selected.
            decimal price = System.Convert.ToDecimal(LbPrice.Text);
            decimal paysum;
            decimal payed = System.Convert.ToDecimal(LbPriceA.Text);
            //1.检查日期
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime paydate;
            try
            {
                paydate = System.Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }

            if (GridView1.Rows.Count > 0)
            {
                // Column 2 of the last instalment is its date, which keeps payment dates
                // non-decreasing.
                if (paydate < System.Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }

            //2.检查金额
            var price1 = tbPrice.Text.Trim();
            //2.1输入合同内金额
            if (!string.IsNullOrWhiteSpace(price1))
            {
                try
                {
                    //输入比例
                    if (string.Equals(price1.Substring(price1.Length - 1), "%"))
                    {
                        paysum = Math.Round(price * System.Convert.ToDecimal(price1.TrimEnd(new char[] { '%' })) / 100, 2);
                    }
                    else
                    {
                        paysum = System.Convert.ToDecimal(price1, mg.Cu());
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



            // Example: reference 8000, already planned 5000, input 4000 gives 9000 >= 8000, so the
            // amount is cut to 3000. In the last branch the alert is shown but the capped amount
            // is still saved.
            if (paysum + payed >= price)
            {
                paysum = price - payed;

                //有审计的，未完结
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))
                {
                    // SpanAudit is visible only when a positive audit amount was loaded at
                    // selection.
                    if (!SpanAudit.Visible)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要审计，待审计后完成付款计划。')</script>");
                        return;
                    }
                }
                else if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))   //有验收的，未结算
                {
                    if (!SpanFinal.Visible)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要验收结算，待结算后完成付款计划。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + paysum.ToString(mg.Cu()) + "元')</script>");
                }
            }

            // This is the cumulative percentage after this instalment, for example (3000 + 5000) *
            // 100 / 8000 = 100.00.
            decimal pricebi = 0;
            if (price != 0)
                pricebi = Math.Round((paysum + payed) * 100 / price, 2);

            // The sequence number continues from the number of instalments already listed.
            var xn = GridView1.Rows.Count + 1;
            // The gate is checked again by label text, for cases where the amount reached 100%
            // without the cap above.
            if (pricebi >= 100)
            {
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))
                {
                    if (string.IsNullOrWhiteSpace(LbAuditPrice.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要审计，待审计后完成付款计划。')</script>");
                        return;
                    }
                }
                else if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))   //有验收的，未结算
                {
                    if (string.IsNullOrWhiteSpace(LbFinalPrice.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要验收，待验收后完成付款计划。')</script>");
                        return;
                    }
                }

            }

            //add
            trinfo = CgPayPlanBLL.Ins(lbIouid.Text, lbTitle.Text, xn, paysum, "付至" + LbNote.Text + pricebi + "%", paydate);
            if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }

            ShowPayPlan();

            tbPayDate.Text = string.Empty;
            tbPrice.Text = string.Empty;
            TextBox1.Text = string.Empty;

            // LbPriceC was just refreshed by ShowPayPlan. The plan is flagged "是" only when the
            // remainder is zero or less and any audit or settlement amount the contract needs has
            // been loaded.
            if (System.Convert.ToDecimal(LbPriceC.Text) <= 0)
            {
                if (string.Equals(CGContractBLL.GetAudit(lbIouid.Text), "是"))
                {
                    if (!String.IsNullOrWhiteSpace(LbAuditPrice.Text))
                    {
                        CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                    }
                }
                else if (string.Equals(CGContractBLL.GetCheckState(lbIouid.Text), "是"))   //有验收的，未结算
                {
                    if (!String.IsNullOrWhiteSpace(LbFinalPrice.Text))
                    {
                        CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                    }
                }
                else
                {
                    CGApplicationBLL.UpPayPlan(lbIouid.Text, "是");
                }
            }
        }
    }
}
