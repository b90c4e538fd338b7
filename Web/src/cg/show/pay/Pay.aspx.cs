/*
 * Finance staff use this page to settle planned payment entries on purchase projects. Page_Load
 * checks the session user's finance permission and fills the department filter, and ViewPayList
 * then lists pending items through PayBLL.SelectPay. Picking a list row stores the department,
 * project id and title in labels, loads the payment plan, fills GridView1 with the project's
 * payment rows through GvShow, and opens the last row through ShowPay. Labels such as lbId,
 * lbRowIndex, lbConId, LbPayed, LbPrice and the LbM fields, along with which of DivM1 or DivM2 is
 * visible, carry state across postbacks, so ShowPay and GvShow must run before BtUpClick,
 * BtMolingClick or BtDelClick. Payments funded as "专项支付" also consume or return quota records
 * through CGQuotaBLL.
 */
using System;
using System.Linq;
using System.Data;
namespace Web.cg.show.pay
{
    /// <summary>
    /// Pay 应付款
    /// </summary>
    public partial class Pay : System.Web.UI.Page
    {
        /// <summary>
        /// 结算BLL
        /// </summary>
        private readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();
        /// <summary>
        /// 结算BLL
        /// </summary>
        private readonly CG.BLL.CGPmCheck CGPmCheckBLL = new CG.BLL.CGPmCheck();
        /// <summary>
        /// 合同
        /// </summary>
        private readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();
        /// <summary>
        /// 共同类
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// 公共信息类
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        /// <summary>
        /// 付款计划
        /// </summary>
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        /// <summary>
        /// 额度管理BLL
        /// </summary>
        private readonly CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        /// <summary>
        /// 已支付信息BLL
        /// </summary>
        private readonly CG.BLL.CGPay PayBLL = new CG.BLL.CGPay();
        /// <summary>
        /// 数据集结果
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// 增删改结果
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// 系统管理员实体
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// 职责分类
        /// </summary>
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// 应付集合BLL
        /// </summary>
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// 付款日期
        /// </summary>
        private DateTime planpaydate = Convert.ToDateTime("9999-11-30");
        /// <summary>
        /// 工程集成类
        /// </summary>
        private readonly CgClass CgC = new CgClass();
        /// <summary>
        /// 财务付款文档路径类别
        /// </summary>
        private readonly string FileType = "pay";

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every request starts by requiring a logged-in user object in the session, and the
            // code depends on Response.Redirect ending the request before mg is read.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The finance role check runs on every request, postbacks included. A user without it
            // gets an alert script and redirect, and Response.End stops the rest of the page.
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // On postbacks the dropdown and grids keep their view state, so they are only built
            // here on the first load. Event handlers refresh the list themselves.
            if (Page.IsPostBack)
            {
                return;
            }
            // SelectStaff returns one row per managed department for this user. An empty result
            // sends the user to the desk page before anything is bound.
            DataTable dt = PermissionCategoriesBLL.SelectStaff(mg.MgId, "财务");
            if (dt.Rows.Count <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/Desk.aspx'</script>");
                return;
            }
            // When any of the user's rows holds "所有", the full department list from LsC.SetDep is
            // shown instead of only the user's own departments.
            string[] managedepartment = dt.AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray();
            if (managedepartment.Contains("所有"))
            {
                LsC.SetDep(ddlDepartment);
                // The "所有机构" entry is added at index 0 only when there is more than one department
                // to choose from. Its value "所有机构" tells ViewPayList to apply no department
                // filter.
                if (ddlDepartment.Items.Count > 1)
                {
                    System.Web.UI.WebControls.ListItem newItem = new System.Web.UI.WebControls.ListItem()
                    {
                        Text = "所有机构",
                        Value = "所有机构"
                    };
                    ddlDepartment.Items.Insert(0, newItem);
                }
            }
            else
            {

                // A limited user sees only their own departments. For example, {"A","B"} binds as
                // items A and B, and then "所有机构" with value "部分机构" is inserted in front of them.
                ddlDepartment.DataSource = managedepartment;
                ddlDepartment.DataBind();
                if (ddlDepartment.Items.Count > 1)
                {
                    System.Web.UI.WebControls.ListItem newItem = new System.Web.UI.WebControls.ListItem()
                    {
                        Text = "所有机构",
                        Value = "部分机构"
                    };
                    ddlDepartment.Items.Insert(0, newItem);
                }
            }
            // The pending list is only built here on first load. Handlers call ViewPayList again
            // after they change data.
            ViewPayList();
        }

        /// <summary>
        /// 显示列表
        /// </summary>
        private void ViewPayList()
        {
            // The date filter text sets the cutoff for planned pay dates. For example, "三个月内"
            // chosen on 15 March gives 15 June. Any other text leaves the field's initial value,
            // which is reset on each request because the page object is new.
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
                    planpaydate = Convert.ToDateTime("9999-12-01", mg.Cu());
                    break;
            }
            string[] department;
            // The department filter becomes an array. "所有机构" sends a single empty string to
            // SelectPay.
            if (string.Equals(ddlDepartment.SelectedItem.Value, "所有机构"))
            {
                department = new string[] { "" };
            }
            else if (string.Equals(ddlDepartment.SelectedItem.Value, "部分机构"))
            {
                // For "部分机构", every item after index 0 is copied, which depends on the "所有机构"
                // entry being the first item. Items [所有机构, A, B] give {"A","B"}.
                department = new string[ddlDepartment.Items.Count - 1];
                for (int i = 0; i < ddlDepartment.Items.Count - 1; i++)
                {
                    department[i] = ddlDepartment.Items[i + 1].Value;
                }

            }
            else
            {
                // A single chosen department is sent as a one-element array.
                department = new string[] { ddlDepartment.SelectedItem.Value };
            }
            // The query is fixed to "计划" entries and also filters by the funds dropdown and the
            // trimmed project and company search boxes.
            gvPayList.DataSource = PayBLL.SelectPay("计划", planpaydate, department, ddlFunds.SelectedItem.Value, tbApp.Text.Trim(), tbCompany.Text.Trim());
            gvPayList.DataBind();
            // An empty result shows a "nothing pending" message. Otherwise the message is cleared.
            if (gvPayList.Rows.Count > 0)
            {
                lbMessage.Text = "";
                return;
            }
            lbMessage.Text = "没有待付款项目。";
        }

        /// <summary>
        /// 显示考项目付款信息
        /// </summary>
        /// <param name="AppId">项目ID</param>
        private void GvShow(string AppId)
        {
            // GridView1 lists every payment row of the project. Column 0 holds the payment id and
            // column 8 holds the state, and the ordering checks in BtUpClick and BtMolingClick
            // read that state.
            GridView1.DataSource = PayBLL.SelectPay(AppId);
            GridView1.DataBind();
            // When a contract exists, DivM2 shows the contract price, check state, final price,
            // audit flag and audit price. Without one, DivM1 shows the application total. Which
            // div is visible later decides which figure counts as the full amount.
            DataTable dt = CGContractBLL.Select(AppId);
            if (dt.Rows.Count > 0)
            {
                DivM1.Visible = false;
                DivM2.Visible = true;
                LbM21.Text = dt.Rows[0]["price"].ToString();
                LbM22.Text = dt.Rows[0]["checkstate"].ToString();
                LbM23.Text = CGPmCheckBLL.GetFinalPrice(AppId).ToString();
                LbM24.Text = dt.Rows[0]["audit"].ToString();
                LbM25.Text = CGAuditBLL.GetAuditPrice(AppId).ToString();
            }
            else
            {
                DivM1.Visible = true;
                DivM2.Visible = false;
                LbM10.Text = ApplicationBLL.GetSum(AppId, string.Empty).ToString();
            }
            // GetFinalPriceArr returns the price type label at index 0 and the amount at index 1.
            // The amount is parsed as a decimal to work out what remains: a price of 10000 with
            // 6000 paid gives 4000.
            string[] finalPrice = CgC.GetFinalPriceArr(AppId);
            LbPrictType.Text = finalPrice[0];
            LbPrice.Text = finalPrice[1];
            decimal PaySum = PayBLL.GetPaySum(AppId);
            LbPayed.Text = PaySum.ToString();
            lbOtherPrice.Text = (Convert.ToDecimal(finalPrice[1]) - PaySum).ToString();
        }

        /// <summary>
        /// 显示选中付款信息
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Column 0 carries the payment id. The selected row index is passed as text so ShowPay
            // can keep it in lbRowIndex for the payment-order check.
            ShowPay(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text, e.NewSelectedIndex.ToString(mg.Cu()));
        }

        /// <summary>
        /// 显示付款信息
        /// </summary>
        /// <param name="id">付款ID</param>
        /// <param name="rowindex">行号</param>
        private void ShowPay(string id, string rowindex)
        {
            // The edit panel is shown and the ids are stored before the lookup. On a lookup error
            // the panel stays visible, but its fields keep whatever they held before.
            plUp.Visible = true;
            LbQuota.Text = "";
            lbId.Text = id;
            lbRowIndex.Text = rowindex;
            dsinfo = PayBLL.SelectPayId(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first returned row is used. Its planned amount fills both the read-only
            // label and the editable amount box.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbFunds.Text = dsinfo.Ds.Tables[0].Rows[0]["funds"].ToString();
                lbPayorderFinish.Text = dsinfo.Ds.Tables[0].Rows[0]["payorder"].ToString();
                lbPayState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbplanMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["planmoney"].ToString();
                // A stored attachment name becomes the download link text and shows the delete
                // button. With no attachment, both are cleared or hidden.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString();
                    BtDelFile.Visible = true;
                }
                else
                {
                    LinkButton1.Text = "";
                    BtDelFile.Visible = false;
                }
                lbplanPlanpayDate.Text = dsinfo.Ds.Tables[0].Rows[0]["planpaydate"].ToString();
                tbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["planmoney"].ToString();
                // NumtoChinese turns the amount into its written Chinese form for the amountBig
                // label.
                amountBig.Text = LsPublicBLL.NumtoChinese(tbMoney.Text.Trim());
                // When no pay date has been recorded yet, today's date is offered as the default.
                if (string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString()))
                {
                    tbPayDate.Text = DateTime.Now.ToString("yyy-MM-dd");
                }
                else
                {
                    tbPayDate.Text = dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString();
                }
                tbDocId.Text = dsinfo.Ds.Tables[0].Rows[0]["docid"].ToString();
                // A row in state "完成" is already paid, so its amount is locked and delete is
                // hidden. BtUpClick then only updates its date, document id and note.
                if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["state"].ToString(), "完成"))
                {
                    tbMoney.Enabled = false;
                    btDel.Visible = false;
                }
                else
                {
                    tbMoney.Enabled = true;
                    btDel.Visible = true;
                    // For quota-funded rows, the quota linked to this payment is looked up. A
                    // positive amount is shown as the ceiling, and otherwise the user is warned
                    // that a quota must be approved first. The panel is still shown either way.
                    if (string.Equals(dsinfo.Ds.Tables[0].Rows[0]["funds"].ToString(), "专项支付"))
                    {
                        string strquoid = PayBLL.GetQuoId(id);
                        decimal money = CGQuotaBLL.GetMoney(strquoid);
                        if (money > 0)
                        {
                            LbQuota.Text = "本项目当前支付额度为" + money.ToString() + "元，实际支付不能超过此额度。";
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此项目资金来源为专项资金，需要核定额度后才能支付。')</script>");
                        }
                    }
                }
                btMoling.Visible = false;
                // The round-off button appears only when the amount paid so far plus this row's
                // planned amount reaches the project's full amount. This relies on LbPayed, the
                // LbM labels and the div visibility set by an earlier GvShow for the same project.
                decimal sum = Convert.ToDecimal(LbPayed.Text) + Convert.ToDecimal(lbplanMoney.Text);
                // Without a contract, the application total is the target. With a contract, the
                // audit price is used when audit is "是", otherwise the final price when the check
                // state is "是", otherwise the contract price, and each of these must be above
                // zero. For example, 9000 paid plus 1000 planned against a price of 10000 shows
                // the button.
                if (DivM1.Visible)
                {
                    if (sum >= Convert.ToDecimal(LbM10.Text))
                    {
                        btMoling.Visible = true;                        
                    }
                }
                else if (DivM2.Visible)
                {
                    if (string.Equals(LbM24.Text, "是"))
                    {
                        decimal audit= Convert.ToDecimal(LbM25.Text);
                        if (audit > 0 && sum >= audit)
                        {
                            btMoling.Visible = true;                            
                        }                        
                    }
                   else if (string.Equals(LbM22.Text, "是"))
                    {
                        decimal finalPrice= Convert.ToDecimal(LbM23.Text);
                        if (finalPrice > 0 && sum >= finalPrice)
                        {
                            btMoling.Visible = true;                            
                        }
                    }
                    else
                    {
                        decimal price = Convert.ToDecimal(LbM21.Text);
                        if (price > 0 && sum >= price)
                        {
                            btMoling.Visible = true;
                        }
                    }
                }
                // GvShow is run again so the project grid and summary labels reflect the current
                // data after the panel is filled.
                GvShow(lbConId.Text);
                return;
            }
            // This is reached only when the lookup succeeded but returned no rows.
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到付款记录')</script>");
        }

        /// <summary>
        /// 删除付款信息
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // For quota-funded rows with a positive linked quota, a reclaim record for the planned
            // amount is written first. The original quota is then closed with a note pointing to
            // the new record's RowId.
            if (string.Equals(lbFunds.Text, "专项支付"))
            {
                string strquoid = PayBLL.GetQuoId(lbId.Text);
                if (!string.IsNullOrWhiteSpace(strquoid))
                {
                    decimal money = CGQuotaBLL.GetMoney(strquoid);
                    if (money > 0)
                    {
                        //增加回收额度
                        trinfo = CGQuotaBLL.InsQuota(LbDep.Text, Convert.ToDecimal(lbplanMoney.Text), lbConId.Text, lbTiTle.Text, lbId.Text, "删除支付记录，收回额度，额度分配ID：" + strquoid, "", "完成", mg.MgId, mg.MgName);
                        // Each step returns on the first StrException, so the later quota update
                        // and the delete don't run after a failure.
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        //将原来的额度改变为状态改变，以免重复回收
                        trinfo = CGQuotaBLL.UpdateQuota(strquoid, "完成", "回收额度，收回ID为：" + trinfo.RowId);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            // The payment row itself is deleted only after any quota reclaim steps have succeeded.
            trinfo = PayBLL.Del(lbId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The project grid and summary are refreshed so the deleted row disappears from
            // GridView1.
            GvShow(lbConId.Text);
        }

        /// <summary>
        /// 抹零
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtMolingClick(object sender, EventArgs e)
        {
            // Rounding off is refused for quota-funded rows while any quota linked to this payment
            // id is still in state "已分配".
            if (CGQuotaBLL.Rows(lbId.Text,"已分配")>0&& string.Equals(lbFunds.Text, "专项支付"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此项目资金来源已经审核，需要取消审核后才能抹零。')</script>");
                return;
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The round-off amount is this row's planned amount, parsed with the user's culture.
            decimal moling = Convert.ToDecimal(lbplanMoney.Text.Trim(), mg.Cu());
            int rowindex = Convert.ToInt16(lbRowIndex.Text, mg.Cu());
            // Payments must be settled in grid order. For example, selecting row 2 requires rows 0
            // and 1 to show "完成" in column 8.
            for (int i = 0; i < rowindex; i++)
            {
                if (!string.Equals(GridView1.Rows[i].Cells[8].Text, "完成"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按付款顺序处理')</script>");
                    return;
                }
            }
            //加入验证
            if(Convert.ToDecimal(LbPayed.Text, mg.Cu()) + moling != Convert.ToDecimal(LbPrice.Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('抹零数值不准确。')</script>");
                return;
            }
            DateTime nowTime = DateTime.Now;
            // The row is closed with an amount of 0, and "抹零" is used as both its document id and
            // its note, so nothing is recorded as actually paid.
            trinfo = PayBLL.Up(lbId.Text, "完成", DateTime.Now, 0, "抹零", "抹零", mg.MgId, mg.MgName, nowTime, DateTime.Now);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A round-off always finishes the project, so the application is marked as paid with
            // "是" without recomputing totals.
            trinfo = ApplicationBLL.UpPay(lbConId.Text, "是");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // If the handled row is the last one in GridView1, the client script closes the
            // dialog. Otherwise the grid and summary are reloaded for the next row.
            if (string.Equals(lbRowIndex.Text, (GridView1.Rows.Count - 1).ToString()))
            {
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
            else
            {
                GvShow(lbConId.Text);
            }
            // The panel fields are cleared and the pending list is rebuilt, since this project may
            // now have dropped out of it.
            Back();
            ViewPayList();           
        }

        /// <summary>
        /// 修改付款信息
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtUpClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A file is uploaded here only when no attachment is stored yet and a file was chosen.
            // A non-empty returned name is saved against the payment.
            if (string.IsNullOrWhiteSpace(LinkButton1.Text) && !string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);
                if (!string.IsNullOrWhiteSpace(LinkButton1.Text))
                {
                    PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
                }
            }
            // The row index saved by ShowPay is read back for the payment-order check below.
            int rowindex = Convert.ToInt16(lbRowIndex.Text, mg.Cu());
            // The pay date is required and must parse with the user's culture. Otherwise an alert
            // is shown and nothing is saved.
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款日期')</script>");
                return;
            }
            DateTime paydate;
            try
            {
                paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确')</script>");
                return;
            }
            // An already completed payment only gets its date, document id and note updated. It
            // skips the order, amount and quota checks.
            if (string.Equals(lbPayState.Text, "完成"))
            {
                trinfo = PayBLL.Up(lbId.Text, paydate, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), DateTime.Now);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                // This is the same grid-order rule as in rounding off: every earlier row must
                // already be "完成".
                for (int i = 0; i < rowindex; i++)
                {
                    if (!string.Equals(GridView1.Rows[i].Cells[8].Text, "完成"))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按付款顺序处理')</script>");
                        return;
                    }
                }
                // The amount is required and must parse as a decimal with the user's culture.
                if (string.IsNullOrWhiteSpace(tbMoney.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写支付金额')</script>");
                    return;
                }
                decimal payMoney;
                try
                {
                    payMoney = Convert.ToDecimal(tbMoney.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('支付金额请填写数字')</script>");
                    return;
                }
                // A quota-funded payment needs an "已分配" quota for the project, and only the first
                // returned row is used. That quota must date from the current calendar year.
                if (string.Equals(lbFunds.Text, "专项支付"))
                {
                    dsinfo = CGQuotaBLL.SelectQuota(lbConId.Text, "已分配");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此项目资金来源为专项资金，需要核定额度后才能支付。')</script>");
                        return;
                    }
                    if (Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["quotadate"], mg.Cu()).Year != DateTime.Now.Year)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本项目申请的额度已经跨年度，需要管理人员重新核定额度后才能支付。')</script>");
                        return;
                    }
                    // The stored amount is negated, so a quota recorded as -5000 gives a ceiling
                    // of 5000.
                    decimal money = 0 - Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["money"].ToString().Trim(), mg.Cu());
                    string strDep = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    string strquoid = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                    string DalNote = "";
                    // Paying more than the ceiling is refused. Paying less writes a reclaim record
                    // for the difference, so with a ceiling of 5000 and a payment of 4200, 800 is
                    // reclaimed and the note records both figures.
                    if (payMoney > money)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('支付金额大于审批额度，无法支付。')</script>");
                        return;
                    }
                    if (payMoney < money)
                    {
                        //增加收回记录
                        trinfo = CGQuotaBLL.InsQuota(strDep, money - payMoney, lbConId.Text, lbTiTle.Text, lbId.Text, "收回额度，额度分配ID：" + strquoid, "", "完成", mg.MgId, mg.MgName);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        DalNote = "本次实际支付" + payMoney.ToString(mg.Cu()) + "元，剩余" + (money - payMoney).ToString(mg.Cu()) + "元额度已收回，收回ID：" + trinfo.RowId;
                    }
                    // The quota is closed in every accepted case. When the payment equals the
                    // ceiling exactly, the note stays empty.
                    trinfo = CGQuotaBLL.UpdateQuota(strquoid, "完成", DalNote);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                DateTime nowTime = DateTime.Now;
                //计算百分比
                decimal proportion = 0;
                // The percentage is (price - remaining + this payment) × 100 / price, rounded to 2
                // places. Price minus remaining is the amount already paid, so a price of 10000,
                // remaining 4000 and a payment of 2000 gives 80.00. An empty or zero price leaves
                // it at 0.
                if (!string.IsNullOrWhiteSpace(LbPrice.Text))
                {
                    decimal Pri = Convert.ToDecimal(LbPrice.Text, mg.Cu());
                    if (Pri != 0)
                    {
                        proportion = Math.Round(((Pri - Convert.ToDecimal(lbOtherPrice.Text, mg.Cu()) + payMoney) * 100) / Pri, 2);
                    }

                }
                // The note reads "付至" plus the price type and the percentage, followed by the
                // user's note after "；" when one was entered.
                string note = "付至" + LbPrictType.Text + proportion.ToString() + "%";
                if (!string.IsNullOrWhiteSpace(tbPayNote.Text))
                {
                    note += "；" + tbPayNote.Text.Trim();
                }
                try
                {
                    // The date is parsed again here without the user's culture, and a date later
                    // than the current moment is refused. This check comes after the quota records
                    // above have been written.
                    paydate = Convert.ToDateTime(tbPayDate.Text.Trim());
                    if (paydate > DateTime.Now)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款时间不能晚于当前时间。')</script>");
                        return;
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期不正确。')</script>");
                    return;
                }
                // The payment is closed with state "完成", the entered amount, the document id and
                // the composed note, stamped with the current user.
                trinfo = PayBLL.Up(lbId.Text, "完成", paydate, payMoney, tbDocId.Text.Trim(), note, mg.MgId, mg.MgName, nowTime, DateTime.Now);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                string fina = "否";
                // The same full-amount rule as in ShowPay decides whether the project is finished,
                // but here the entered amount is added in place of the planned one.
                decimal sum = Convert.ToDecimal(LbPayed.Text) + Convert.ToDecimal(tbMoney.Text.Trim());
                if (DivM1.Visible)
                {
                    if (sum >= Convert.ToDecimal(LbM10.Text))
                    {
                        fina = "是";
                    }
                }
                else if (DivM2.Visible)
                {
                    if (string.Equals(LbM24.Text, "是"))
                    {
                        decimal audit = Convert.ToDecimal(LbM25.Text);
                        if (audit > 0 && sum >= audit)
                        {
                            fina = "是";
                        }
                    }
                    else if (string.Equals(LbM22.Text, "是"))
                    {
                        decimal finalPrice = Convert.ToDecimal(LbM23.Text);
                        if (finalPrice > 0 && sum >= finalPrice)
                        {
                            fina = "是";
                        }
                    }
                    else
                    {
                        decimal price = Convert.ToDecimal(LbM21.Text);
                        if (price > 0 && sum >= price)
                        {
                            fina = "是";
                        }
                    }
                }
                // The application is only marked as paid when the total is reached. Otherwise its
                // flag is left untouched.
                if (string.Equals(fina, "是"))
                {
                    trinfo = ApplicationBLL.UpPay(lbConId.Text, fina);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                
            }
            // The last grid row closes the dialog. Any other row reloads the grid, and then the
            // panel is cleared and the pending list is rebuilt.
            if (string.Equals(lbRowIndex.Text, (GridView1.Rows.Count - 1).ToString()))
            {
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
            else
            {
                GvShow(lbConId.Text);
            }
            Back();
            ViewPayList();           
        }

        /// <summary>
        /// 清空显示
        /// </summary>
        private void Back()
        {
            // Only the per-payment inputs are cleared. lbConId, LbDep, lbTiTle and the summary
            // labels keep their project values.
            lbId.Text = "";
            lbRowIndex.Text = "";
            lbPayorderFinish.Text = "";
            lbplanMoney.Text = "";
            lbplanPlanpayDate.Text = "";
            tbMoney.Text = "";
            amountBig.Text = "";
            tbPayNote.Text = "";
            tbPayDate.Text = "";
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtChaClick(object sender, EventArgs e)
        {
            ViewPayList();
        }

        /// <summary>
        /// 表创建后调整宽度
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 0 holds the payment id, which the selection and grid-order code read, so it
            // is hidden rather than removed.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The widths use integer division over every cell, the hidden one included. Nine cells
            // give 11% each, for 99% in total.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 显示一个待付款申请
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void GvPayListSelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The client script doSubmit2 is queued, and cells 0 to 2 of the chosen row supply the
            // department, project id and title used by the quota and payment handlers.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            LbDep.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[2].Text;
            // GvShow must run before ShowPay because ShowPay reads the summary labels and div
            // visibility that GvShow sets.
            ShowPayPlan(lbConId.Text);
            GvShow(lbConId.Text);
            if (GridView1.Rows.Count > 0)
            {
                // The last payment row is opened automatically when the project has any payment
                // rows.
                ShowPay(GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text, (GridView1.Rows.Count - 1).ToString());
            }
        }

        /// <summary>
        /// 付款计划显示信息
        /// </summary>
        /// <param name="strAppId">ID</param>
        private void ShowPayPlan(string strAppId)
        {
            // The payment plan section is hidden when the project has no plan rows.
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(strAppId);
            gvPayPlan.DataBind();
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
                return;
            }
            divPlan.Visible = true;
        }

        /// <summary>
        /// 表创建后调整宽度
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void GvPayListRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // This is the same equal-width layout as GridView1, but no column is hidden here
            // because the handlers read cells 0 to 2.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtCClick(object sender, EventArgs e)
        {
            // Closing queues the client script btnclose and rebuilds the pending list so finished
            // projects drop out.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewPayList();
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // The clicked link's text is the stored file name, and it is fetched under the current
            // project id.
            System.Web.UI.WebControls.LinkButton linkbt = (System.Web.UI.WebControls.LinkButton)sender;
            if (linkbt != null)
            {
                CgC.DownFile(lbConId.Text, linkbt.Text, Page);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtDelFileClick(object sender, EventArgs e)
        {
            // The file is removed under the project id, then the payment's attachment field is
            // blanked and the link and delete button are cleared.
            CgC.DelFile(lbConId.Text, LinkButton1.Text);
            trinfo = PayBLL.UpdateAttachment(lbId.Text, "");
            LinkButton1.Text = "";
            BtDelFile.Visible = false;
        }

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="sender">引用</param>
        /// <param name="e">事件参数</param>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Unlike the upload step in BtUpClick, this replaces the link text even when an
            // attachment already exists. An empty returned name hides the delete button and saves
            // nothing.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                BtDelFile.Visible = false;
                return;
            }
            BtDelFile.Visible = true;
            // The new file name is only stored against the payment after a successful upload.
            PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
        }
    }
}
