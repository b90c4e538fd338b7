/*
 * Records finance acceptance, audit and payment plan for a supplementary procurement identified by
 * the Iouid query value, which is kept in lbAppiouid. On first load Page_Load checks the session
 * and the "财务管理" permission, then ShowList fills the form from the contract, acceptance and audit
 * records. ViewPrice rebinds the payment plan grid and writes the planned total, the planned
 * percentage and the remaining amount into LbPriceA, LbPriceB and LbPriceC. BtAddPayClick and
 * BtAddNoticeClick read those labels, so the plan must be refreshed before either handler can see
 * correct totals. File buttons upload, download or delete documents through CgC in a folder keyed
 * by the Iouid.
 */
using CG.BLL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cwgl
{
    public partial class SupplementPmCheckApp : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks only repeat the access check; the form keeps its values in view state and
            // is not reloaded.
            if (Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                if (!PermissionCategoriesBLL.ExistStaff(((GARTATRO.Model.Mg)Session["mg"]).MgId, "财务管理"))
                {
                    // A redirect here ends the request, so a user whose permission was revoked
                    // cannot post any handler.
                    Response.Redirect("/cg/show/application/Application.aspx");
                }
            }
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // The Iouid is kept in a label so that every later postback handler can read it
                // without the query string.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                    ShowList();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// 提交申请
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Choosing "暂未验收" skips every check and save; the handler only redirects to the view
            // page.
            if (!string.Equals(ddlState.SelectedValue, "暂未验收", StringComparison.Ordinal))
            {
                string accep;
                // A newly chosen file takes priority; otherwise the file name already shown in
                // LinkButton1 is reused.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                {
                    accep = CgC.UploadFile(FileUpload1, lbAppiouid.Text, FileType);
                }
                else
                {
                    accep = LinkButton1.Text;
                }
                if (string.IsNullOrWhiteSpace(accep))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传验收报告。')</script>");
                    return;
                }
                string changeup;
                // The change document is optional: unlike the acceptance report, an empty result
                // is not rejected.
                if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
                {
                    changeup = CgC.UploadFile(FileUpload2, lbAppiouid.Text, FileTypeChange);
                }
                else
                {
                    changeup = LinkButton2.Text;
                }
                // The stored state is the selected option with "补录" in front of it.
                string state = "补录" + ddlState.SelectedValue;
                if (string.IsNullOrWhiteSpace(tbCheckdate.Text))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入验收日期。')</script>");
                    return;
                }
                DateTime checkdate;
                try
                {
                    checkdate = Convert.ToDateTime(tbCheckdate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('验收日期格式不正确。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbContractEndDate.Text))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期不能为空')</script>");
                    return;
                }
                DateTime endDate;
                try
                {
                    endDate = Convert.ToDateTime(tbContractEndDate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额不能为空')</script>");
                    return;
                }
                decimal finalprice;
                try
                {
                    finalprice = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
                }
                catch
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额格式不正确。')</script>");
                    return;
                }
                if (finalprice <= 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额不能小于0。')</script>");
                    return;
                }
                // The payment plan must contain at least one line before the acceptance can be
                // submitted.
                if (GridView1.Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                    return;
                }
                // LbPriceC is the amount still unplanned, as computed by ViewPrice; a negative
                // value means the plan exceeds the price.
                if (Convert.ToDecimal(LbPriceC.Text) < 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划有误。')</script>");
                    return;
                }
                // When the contract's audit flag is not "是", the plan must cover the full price,
                // so any remaining amount blocks submission. Audited contracts may submit with an
                // amount still open.
                if (!string.Equals(CGContractBLL.GetAudit(lbAppiouid.Text), "是", StringComparison.Ordinal) && Convert.ToDecimal(LbPriceC.Text) > 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                    return;
                }
                //提交审计
                decimal auditprice = 0;
                // These defaults are only stored when an audit price is entered, and in that case
                // they are overwritten below.
                DateTime auditdate = DateTime.Now;
                string audit = string.Empty;
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    //提交审计金额
                    if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                    {
                        try
                        {
                            auditprice = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                        }
                        catch
                        {
                            ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额格式不正确。')</script>");
                            return;
                        }
                        if (auditprice < 0)
                        {
                            ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额不能小于0。')</script>");
                            return;
                        }
                    }
                    if (string.IsNullOrWhiteSpace(TbAuditDate.Text))
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('如项目已审计，请填写审计时期，否则清除审计金额。')</script>");
                        return;
                    }
                    try
                    {
                        // Unlike the other dates, this one is parsed with the current thread
                        // culture rather than mg.Cu().
                        auditdate = Convert.ToDateTime(TbAuditDate.Text);
                    }
                    catch
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计日期格式有误。')</script>");
                        return;
                    }
                    // Audit reports use the same FileType folder key as acceptance reports.
                    if (!string.IsNullOrWhiteSpace(FileUpload3.FileName))
                    {
                        audit = CgC.UploadFile(FileUpload3, lbAppiouid.Text, FileType);
                    }
                    else
                    {
                        audit = LinkButton3.Text;
                    }
                    if (string.IsNullOrWhiteSpace(audit))
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('如项目已审计，请上传审计报告，否则清除审计金额。')</script>");
                        return;
                    }
                }
                //提交合同结束时间
                CGContractBLL.UpEndDate(lbAppiouid.Text, endDate);
                // InsBulu returns the new record's id; an empty id is treated as a failed insert.
                if (string.IsNullOrWhiteSpace(PmCheckBLL.InsBulu(lbAppiouid.Text, lbTitle.Text, accep, changeup, finalprice, checkdate, state, mg.MgId, mg.MgName)))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交异常')</script>");
                    return;
                }
                // The audit record is written only when an audit price was entered; its
                // TransitInfo result is not checked.
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    trinfo = CGAuditBLL.Ins(lbAppiouid.Text, lbTitle.Text, audit, auditprice, auditdate, mg.MgId, mg.MgName);
                }
            }
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// 显示详细内容
        /// </summary>
        private void ShowList()
        {
            // The contract supplies the title and end date. Its "audit" flag shows Panel1 with the
            // audit fields only when it equals "是".
            DataTable d = CGContractBLL.Select(lbAppiouid.Text);
            if (d.Rows.Count > 0)
            {
                lbTitle.Text = d.Rows[0]["conname"].ToString();
                tbContractEndDate.Text = d.Rows[0]["enddate"].ToString();
                if (string.Equals(d.Rows[0]["audit"].ToString(), "是"))
                {
                    Panel1.Visible = true;
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }

            // An acceptance record that already exists fills the form. Removing "暂未验收" keeps a
            // saved record from being set back to not accepted.
            DataTable dt1 = PmCheckBLL.SelectIouid(lbAppiouid.Text);
            if (dt1.Rows.Count > 0)
            {
                if (ddlState.Items.FindByText("暂未验收") != null)
                {
                    ddlState.Items.Remove("暂未验收");
                }
                lbCheckappid.Text = dt1.Rows[0]["id"].ToString();
                // The title from the acceptance record replaces the one taken from the contract.
                lbTitle.Text = dt1.Rows[0]["conname"].ToString();
                tbCheckdate.Text = dt1.Rows[0]["checkdate"].ToString();
                if (!string.IsNullOrWhiteSpace(dt1.Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dt1.Rows[0]["attachment"].ToString();
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }
                if (!string.IsNullOrWhiteSpace(dt1.Rows[0]["projectchange"].ToString()))
                {
                    LinkButton2.Text = dt1.Rows[0]["projectchange"].ToString();
                    btDel2.Visible = true;
                }
                else
                {
                    btDel2.Visible = false;
                }
                tbFinalprice.Text = dt1.Rows[0]["finalprice"].ToString();
                // The saved state selects the matching option; a value with no matching option
                // leaves the current selection.
                ListItem i = ddlState.Items.FindByText(dt1.Rows[0]["state"].ToString());
                if (i != null)
                {
                    ddlState.SelectedIndex = ddlState.Items.IndexOf(i);
                }
            }
            DataTable dt2 = CGAuditBLL.Select(lbAppiouid.Text);
            if (dt2.Rows.Count > 0)
            {
                TbAuditprice.Text = dt2.Rows[0]["auditprice"].ToString();
                TbAuditDate.Text = dt2.Rows[0]["auditdate"].ToString();
                if (!string.IsNullOrWhiteSpace(dt2.Rows[0]["attachment"].ToString()))
                {
                    LinkButton3.Text = dt2.Rows[0]["attachment"].ToString();
                    BtDel3.Visible = true;
                }else
                {
                    BtDel3.Visible = false;
                }
            }
            //计算付款计划
            if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                ViewPrice();
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelClick(object sender, EventArgs e)
        {
            // The file is deleted and the record's attachment is then cleared through
            // PmCheckBLL.Up with an empty name. If that update fails, the file is already gone.
            CgC.DelFile(lbAppiouid.Text, LinkButton1.Text);
            trinfo = PmCheckBLL.Up("", lbCheckappid.Text);
            if (trinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbFileNameList.Visible = false;
            LinkButton1.Text = "";
            btDel.Visible = false;
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // Shared by download links; the clicked button's text is the stored file name.
            LinkButton linkButton = (LinkButton)sender;
            if (linkButton != null)
            {
                CgC.DownFile(lbAppiouid.Text, linkButton.Text, Page);
            }
        }

        /// <summary>
        /// 添加付款计划
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddPayClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // LbPriceA holds the amount already planned, as last written by ViewPrice.
            decimal a = Convert.ToDecimal(LbPriceA.Text);
            decimal okPrice, price;
            // Names the base price in the line description; it changes to "审计金额" when an audit
            // price is entered.
            string error = "结算金额";
            try
            {
                price = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额请填入数字')</script>");
                return;
            }
            if (price <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入大于0的数字')</script>");
                return;
            }
            // An entered audit price replaces the final price as the base for percentages and for
            // the cap below.
            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                error = "审计金额";
                try
                {
                    price = Convert.ToDecimal(TbAuditprice.Text.Trim());
                }
                catch
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计金额请填入数字')</script>");
                    return;
                }
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime dy;
            try
            {
                dy = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }
            // Plan lines must keep their dates in order: the new date cannot be before the date of
            // the last row, read from cell 2.
            if (GridView1.Rows.Count > 0)
            {
                if (dy < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.Cu()))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            string paytype = tbPrice.Text.Trim();
            if (!string.IsNullOrWhiteSpace(paytype))
            {
                try
                {
                    // A trailing "%" makes the entry a share of the base price, rounded to cents.
                    // For example, "30%" of 10000 gives 3000.00. Any other entry is taken as an
                    // amount.
                    if (string.Equals(paytype.Substring(paytype.Length - 1), "%", StringComparison.Ordinal))
                    {
                        okPrice = Math.Round(price * Convert.ToDecimal(paytype.TrimEnd('%')) / 100, 2);
                    }
                    else
                    {
                        okPrice = Convert.ToDecimal(paytype, mg.Cu());
                    }
                }
                catch
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                    return;
                }
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                return;
            }
            // A line that would reach or pass the base price is cut down to the remainder. For
            // example, with 8000 already planned on a price of 10000, a 3000 entry becomes 2000.
            // The alert is shown, but the capped line is still inserted.
            if (okPrice + a >= price)
            {
                okPrice = price - a;
                // For a contract flagged "是" for audit, the plan cannot be closed until an audit
                // price has been entered.
                if (string.Equals(CGContractBLL.GetAudit(lbAppiouid.Text), "是", StringComparison.Ordinal) && string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项目需要审计，但没有填写审计金额。须待审计后完成付款计划。')</script>");
                    return;
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + okPrice.ToString(mg.Cu()) + "元')</script>");
            }
            // The cumulative percentage goes into the line description. For example, (3000 + 6000)
            // × 100 / 10000 gives 90, so the text reads "付至结算金额90%".
            decimal bli = Math.Round((okPrice + a) * 100 / price, 2);
            // Line numbers follow the grid's row count. Only the last row can be deleted, so the
            // numbers stay consecutive.
            int lastid = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, lastid, okPrice, "付至" + error + bli.ToString() + "%", dy);
            if (trinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewPrice();
            // Once a line exists the prices are locked, so the percentages already stored stay
            // consistent with the base price.
            tbFinalprice.Enabled = false;
            TbAuditprice.Enabled = false;
            // When nothing remains to plan, the application's payment-plan flag is set to "是"; all
            // three branches make the same call.
            if (Convert.ToDecimal(LbPriceC.Text) <= 0)
            {
                if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
                {
                    //提交审计金额
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                }
                else if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                }
                else
                {
                    CgApplicationBLL.UpPayPlan(lbAppiouid.Text, "是");
                }
            }
        }

        /// <summary>
        /// 刷新支付计划
        /// </summary>
        private void ViewPrice()
        {
            // The panel for adding lines is hidden first and shown again only while part of the
            // price is still unplanned.
            PlPlanPay.Visible = false;
            DataTable dt = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView1.DataSource = dt;
            GridView1.DataBind();
            // Only the last row's delete link is made visible, so lines are removed from the end.
            if (GridView1.Rows.Count > 0)
            {
                ((LinkButton)GridView1.Rows[GridView1.Rows.Count - 1].FindControl("LbtDel")).Visible = true;
            }
            decimal payAll, price;
            price = 0;
            // The audit price takes precedence over the final price; a value that fails to parse
            // leaves the price at 0.
            if (!string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                try
                {
                    price = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                }
                catch
                {

                }
            }
            else if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                try
                {
                    price = Convert.ToDecimal(tbFinalprice.Text.Trim(), mg.Cu());
                }
                catch
                {

                }
            }
            // payAll is the stored sum of all plan lines for this Iouid, so it does not depend on
            // what the grid shows.
            payAll = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            if (price > payAll)
            {
                PlPlanPay.Visible = true;
            }
            else
            {
                PlPlanPay.Visible = false;
            }
            LbPriceA.Text = payAll.ToString();
            // Example: price 10000 and payAll 4000 give 40 in LbPriceB and 6000 in LbPriceC. A
            // zero price shows "0" and avoids dividing by zero.
            LbPriceB.Text = price != 0 ? Math.Round(payAll * 100 / price, 2).ToString() : "0";
            LbPriceC.Text = (price - payAll).ToString();
            DivPrice.Visible = true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // Cell 5 holds the key passed to CgPayPlanBLL.Del; GridView1RowCreated hides it
                // from view.
                trinfo = CgPayPlanBLL.Del(GridView1.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Runs even when e is null, so the totals are always recomputed.
            ViewPrice();
        }

        /// <summary>
        /// 上传验收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // UploadFile returns the stored file name, or an empty string when nothing was saved;
            // this only keeps the file name on the page.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, lbAppiouid.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                btDel.Visible = false;
                lbFileNameList.Visible = false;
            }
            else
            {
                btDel.Visible = true;
                lbFileNameList.Visible = true;
            }
        }
        /// <summary>
        /// 上传变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUpload2Click(object sender, EventArgs e)
        {
            // Like the acceptance upload, but the change document goes under the FileTypeChange
            // key.
            LinkButton2.Text = CgC.UploadFile(FileUpload2, lbAppiouid.Text, FileTypeChange);
            if (string.IsNullOrWhiteSpace(LinkButton2.Text))
            {
                btDel2.Visible = false;
                lbFileNameList2.Visible = false;
            }
            else
            {
                btDel2.Visible = true;
                lbFileNameList2.Visible = true;
            }
        }

        /// <summary>
        /// 付款计划隐藏行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 5 carries the plan line's key for deletion and is hidden in every row, the
            // header included.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division spreads the width evenly. For example, 6 cells give 16% each, and
            // the rest of the width is left unassigned.
            int cW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cW.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 删除审计文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDel3Click(object sender, EventArgs e)
        {
            // Only the file and the on-page name are removed; the saved audit record keeps its
            // attachment until the form is submitted again.
            CgC.DelFile(lbAppiouid.Text, LinkButton3.Text);
            LinkButton3.Text = "";
            BtDel3.Visible = false;
            lbFileNameList3.Text = string.Empty;
        }

        /// <summary>
        /// 上传审计文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button3Click(object sender, EventArgs e)
        {
            // The chosen audit file is saved right away; it is recorded against the application
            // only when BtAddNoticeClick runs.
            LinkButton3.Text = CgC.UploadFile(FileUpload3, lbAppiouid.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton3.Text))
            {
                BtDel3.Visible = false;
                lbFileNameList3.Text = string.Empty;
            }
            else
            {
                BtDel3.Visible = true;
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e)
        {
            LinkButton linkButton = (LinkButton)sender;
            if (linkButton != null)
            {
                CgC.DownFile(lbAppiouid.Text, linkButton.Text, Page);
            }
        }

        /// <summary>
        /// Recomputes the plan totals whenever the final price changes, so the remaining amount
        /// follows the new base.
        /// </summary>
        protected void FinalpriceTextChanged(object sender, EventArgs e)
        {
            ViewPrice();
        }

        /// <summary>The CGContract created</summary>
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        /// <summary>The CGAudit created</summary>
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        /// <summary>The cg created</summary>
        private readonly CgClass CgC = new CgClass();
        /// <summary>The cg application created</summary>
        private readonly CG.BLL.CGApplication CgApplicationBLL = new CG.BLL.CGApplication();
        /// <summary>The pm check created</summary>
        private readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();
        /// <summary>The cg created</summary>
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// Inserts, deletes, lists and sums payment plan lines for one Iouid.
        /// </summary>
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();

        /// <summary>
        /// Storage key shared by acceptance and audit reports.
        /// </summary>
        private readonly string FileType = "pmcheck";
        /// <summary>
        /// Storage key for change documents.
        /// </summary>
        private readonly string FileTypeChange = "pmchange";

        /// <summary>
        /// Like BtDel3Click, this removes only the file and the on-page name; the acceptance record
        /// keeps its change document until the next submit.
        /// </summary>
        protected void BtDel2Click(object sender, EventArgs e)
        {
            CgC.DelFile(lbAppiouid.Text, LinkButton2.Text);
            LinkButton2.Text = "";
            btDel2.Visible = false;
            lbFileNameList2.Visible = false;
        }
    }
}
