/*
 * Lets a finance manager turn planned payments into quota allocations. The first load checks the
 * "财务管理" permission, fills the department filter and lists planned payments with the current
 * balance. Selecting a payment row copies its fields into labels and a dialog, and shows that
 * application's payment plan and completed payments. Confirming re-checks the permission, records
 * a negative quota entry with InsQuota, links the payment to the new quota row through UpQuotaId,
 * and then refreshes the list and the balance. The labels filled on selection carry the row's data
 * into the confirm postback.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;

namespace Web.cg.show.quota
{
    public partial class QuotaAllocation : System.Web.UI.Page
    {
        readonly CgClass CgC = new CgClass();
        readonly LsClass LsC = new LsClass();
        readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        readonly CGPay PayBLL = new CGPay();
        readonly CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Result of the last InsQuota or UpQuotaId call; a non-null StrException aborts the step
        /// and is alerted.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly GARTATRO.BLL.LSPublic LsPBLL = new GARTATRO.BLL.LSPublic();
        /// <summary>
        /// Due-date cutoff for listed payments; this far-future value means no cutoff and is
        /// restored on every request.
        /// </summary>
        DateTime planpaydate = Convert.ToDateTime("9999-12-01");
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permission and department setup only run on the first request; BtUpClick repeats the
            // permission check for its own postback.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                DdlDepartment.Items.Clear();
                // Takes the "managedepartment" column of every permission row held by the user for
                // "财务管理".
                string[] dep = PermissionCategoriesBLL.SelectStaff(mg.MgId, "财务管理").AsEnumerable().
                    Select(d => d.Field<string>("managedepartment")).ToArray();
                if (dep == null || dep.Length == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // Any row with "所有" gives the full department list; otherwise only the user's own
                // managed departments are bound as both text and value.
                if (dep.Contains("所有"))
                {
                    LsC.SetDepAll(DdlDepartment);
                }
                else
                {
                    DdlDepartment.DataSource = dep;
                    DdlDepartment.DataBind();
                }
                ViewPayList();
                LbBalance.Text = CGQuotaBLL.DBalance().ToString();
            }
        }

        private void ViewPayList()
        {
            // Maps the period chosen in ddlDate to a cutoff from now, e.g. "三个月内" gives now plus
            // three months; an unmatched text leaves the far-future default.
            switch (ddlDate.Text)
            {
                case "一个月内":
                    planpaydate = DateTime.Now.AddMonths(1);
                    break;
                case "三个月内":
                    planpaydate = DateTime.Now.AddMonths(3);
                    break;
                case "半年内":
                    planpaydate = DateTime.Now.AddMonths(6);
                    break;
                case "一年内":
                    planpaydate = DateTime.Now.AddMonths(12);
                    break;
                case "所有":
                    planpaydate = Convert.ToDateTime("9999-12-01");
                    break;
            }
            // Lists "计划" payments due before the cutoff, filtered by department and by the trimmed
            // application and company texts.
            gvPayList.DataSource = PayBLL.SelectPay("计划", planpaydate, DdlDepartment.Text, tbApp.Text.Trim(), tbCompany.Text.Trim());

            gvPayList.DataBind();
            // An empty result shows the "没有待付款项目" message; otherwise the message is cleared.
            if (gvPayList.Rows.Count == 0)
            {
                lbMessage.Text = "没有待付款项目。";
            }
            else
            {
                lbMessage.Text = "";
            }
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            ViewPayList();
        }

        protected void GvPayListSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The literal writes a doSubmit2 call into the response, so it runs in the browser
            // once this postback renders.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Cell positions follow the grid's column order: 0 department, 1 application id, 2
            // title, 5 amount, 7 note, and 9 the hidden key read into LbId.
            lbDepartment.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[2].Text;
            LbId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[9].Text;
            LbMoney.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[5].Text;
            LbPayNote.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[7].Text;
            // The amount box starts with the planned amount, and amountBig shows that amount as
            // converted by NumtoChinese.
            TbMoney.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[5].Text;
            amountBig.Text = LsPBLL.NumtoChinese(TbMoney.Text.Trim());
            //绑定计划款信息
            ShowPayPlan(lbConId.Text);
            //绑定已付款信息
            GvShow(lbConId.Text);
        }

        protected void BtUpClick(object sender, EventArgs e)
        {
            // This postback has its own session and permission check, because Page_Load only
            // checks on the first request.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.Mg)Session["mg"];
            }
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            // The typed amount is stored negated, e.g. "2000" becomes -2000; an empty box sends 0,
            // and text that is not a decimal stops with an alert.
            decimal money = 0;
            if (!string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                try
                {
                    money = 0 - Convert.ToDecimal(TbMoney.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入数字')</script>");
                    return;
                }
            }
            // Department, application, title and payment id come from the labels filled when the
            // row was selected, and the entry is recorded as "已分配" under the session user.
            trinfo = CGQuotaBLL.InsQuota(lbDepartment.Text, money, lbConId.Text, lbTiTle.Text, LbId.Text, "", "", "已分配", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // UpQuotaId links the payment to the new quota row only when InsQuota returned a
                // row id.
                if (!string.IsNullOrWhiteSpace(trinfo.RowId))
                {
                    trinfo = PayBLL.UpQuotaId(LbId.Text, trinfo.RowId);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            TbMoney.Text = "";
            amountBig.Text = "";
            // Closes the dialog through a btnclose call in the response, then refreshes the list
            // and balance so the handled payment and the new balance show.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewPayList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString();
        }

        /// <summary>
        /// Clears only the amount box and its converted text; the labels keep the selected row.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            TbMoney.Text = "";
            amountBig.Text = "";
        }

        #region 绑定已付款信息
        private void GvShow(string AppId)
        {
            // Lists this application's payments in the "完成" state.
            GridView1.DataSource = PayBLL.SelectPay(AppId, "完成");
            GridView1.DataBind();
            // Index 0 of the array is shown as the price type and index 1 as the price, so index 1
            // must parse as a decimal for the sum below.
            string[] price = CgC.GetFinalPriceArr(AppId);
            LbPrictType.Text = price[0];
            LbPrice.Text = price[1];
            decimal payed = PayBLL.GetPaySum(AppId);
            LbPayed.Text = payed.ToString();
            // Remaining amount is price minus paid so far, e.g. 10000 - 6500 shows 3500.
            lbOtherPrice.Text = (Convert.ToDecimal(price[1]) - payed).ToString();
        }
        protected void GvQuotaRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the seventh cell in every row of the grid wired to this handler.
            e.Row.Cells[6].Visible = false;
        }
        #endregion

        protected void GvPayListRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 9 holds the payment key copied into LbId on selection; it is hidden in every
            // row, header included.
            e.Row.Cells[9].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer width counting the hidden cell: 10 cells give 10% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString() + "%");
            }
        }

        #region 绑定计划款信息
        private void ShowPayPlan(string strAppId)
        {
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(strAppId);
            gvPayPlan.DataBind();
            // The plan section is hidden when the application has no payment-plan rows.
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
            }
            else
            {
                divPlan.Visible = true;
            }
        }
        protected void GvPayPlanRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // No cell is hidden in this grid, so 5 cells give 20% each.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString() + "%");
            }
        }
        #endregion
    }
}
