/*
 * Lets finance staff list payment records, open one contract's payments, confirm a payment, manage
 * its attachment, delete a completed payment, export the list and print a payment form. Page_Load
 * checks the session and the "财务" permission, fills the department list and calls ViewPayList,
 * which queries PayBLL, renames the columns and caches the table in Session["dt1"] for
 * BtSearchClick and BtExcelClick. Selecting a gvPayList row writes the department, contract id,
 * title and company into labels, and selecting a GridView1 row writes the payment id into lbId.
 * Later handlers read these labels on each postback, so a contract and then a payment must be
 * selected before the update, delete and attachment buttons can act on the right records.
 */
using System;
using System.Data;
using System.Linq;

namespace Web.cg.show.pay
{
    public partial class PayView : System.Web.UI.Page
    {
        readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        readonly CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();
        readonly CgClass CgC = new CgClass();
        readonly GARTATRO.BLL.LSPublic PubBLL = new GARTATRO.BLL.LSPublic();
        readonly LsClass LsC = new LsClass();
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        readonly CG.BLL.CGPay PayBLL = new CG.BLL.CGPay();
        /// <summary>
        /// Holds the result of PayBLL.SelectPayId; ShowPay treats a non-null StrException as a
        /// failed lookup.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Set from Session["mg"] only in the first-load branch of Page_Load and in BtUpClick and
        /// BtDelClick; mg.Cu() supplies the culture for date parsing and width formatting.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Result of the last update call; a non-null StrException is shown in an alert and stops
        /// the handler.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Passed to CgC.UploadFile together with the contract id when an attachment is stored.
        /// </summary>
        readonly string FileType = "pay";
        /// <summary>
        /// Start and end of the date range, written by ViewPayList just before it calls SelectPay.
        /// </summary>
        DateTime planpaydate = new DateTime();
        DateTime planpaydate1 = new DateTime();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The first request checks permission, builds the department list and runs the query;
            // postbacks only check the session and permission again.
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Drops any table cached by an earlier visit so search and export use only the
                // table that ViewPayList caches below.
                Session.Remove("dt1");

                //判断权限
                if (PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务") == false)
                {
                    // Without the permission the startup script alerts and navigates on the
                    // client, and no list is built.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                }
                else
                {
                    DataTable dt = PermissionCategoriesBLL.SelectStaff(mg.MgId,"财务");
                    if (dt.Rows.Count > 0)
                    {
                        // Each permission row names one department the user may manage.
                        string[] depStrings = dt.AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray();
                        // "所有" grants every department, so the list comes from LsC.SetDep instead
                        // of the granted names.
                        if (depStrings.Contains("所有"))
                        {
                            //得到所有的机构
                            LsC.SetDep(ddlDepartment);
                            // The all-departments entry is added only when there is more than one
                            // department; its value "所有机构" makes ViewPayList send a one-slot
                            // department array.
                            if (ddlDepartment.Items.Count > 1)
                            {
                                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                                item.Text = "所有机构";
                                item.Value = "所有机构";
                                ddlDepartment.Items.Insert(0, item);
                            }
                        }
                        else
                        {
                            // Binds only the granted department names.
                            ddlDepartment.DataSource = depStrings;
                            ddlDepartment.DataBind();
                            if (ddlDepartment.Items.Count > 1)
                            {
                                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                                item.Text = "所有机构";
                                // Same text as the all entry but a different value, so ViewPayList
                                // sends every listed department; with A and B granted the list is
                                // [部分机构, A, B] and the first entry sends {A, B}.
                                item.Value = "部分机构";
                                ddlDepartment.Items.Insert(0, item);
                            }
                        }
                        //得到符合条件的列表
                        ViewPayList();
                    }
                    else
                    {
                        // The permission check passed but SelectStaff returned no rows, so there
                        // are no departments to list.
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/Desk.aspx'</script>");
                    }
                }
            }
            else if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else if (PermissionCategoriesBLL.ExistStaff(((GARTATRO.Model.Mg)Session["mg"]).MgId, "财务") == false)
            {
                // Permission removed between requests stops further postbacks from running.
                Response.Redirect("/cg/show/application/Application.aspx");
            }
        }
        #region 查询列表
        /// <summary>
        /// 按条件显示已付款列表
        /// </summary>
        private void ViewPayList()
        {
            string strDocId = "all";
            // A checked box sends an empty string in place of "all" for that filter; SelectPay
            // decides what each value selects.
            if (cbNoDocId.Checked) strDocId = string.Empty;
            string strAtt = "all";
            if (CbNoAtt.Checked) strAtt = string.Empty;
            //判断日期条件是否填写和合法
            if (string.IsNullOrWhiteSpace(tbDate.Text) == false && string.IsNullOrWhiteSpace(tbDate1.Text) == false)
            {
                // Both boxes must be filled; if either one fails to parse, both ends fall back to
                // now.
                try
                {
                    planpaydate = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
                    planpaydate1 = Convert.ToDateTime(tbDate1.Text.Trim(), mg.Cu());
                }
                catch
                {
                    planpaydate = DateTime.Now;
                    planpaydate1 = DateTime.Now;
                }
            }
            else
            {
                //判断日期时间
                planpaydate = DateTime.Now;
                planpaydate1 = DateTime.Now;
                // A preset range moves only the start back and leaves the end at now; for example
                // "近三个月内" starts three months before the current time. "所有" sets the start to
                // 9999-12-31, and any other text leaves both ends at now.
                switch (ddlDate.Text)
                {
                    case "近一个月内":
                        planpaydate = DateTime.Now.AddMonths(-1);
                        break;
                    case "近三个月内":
                        planpaydate = DateTime.Now.AddMonths(-3);
                        break;
                    case "近半年内":
                        planpaydate = DateTime.Now.AddMonths(-6);
                        break;
                    case "近一年内":
                        planpaydate = DateTime.Now.AddMonths(-12);
                        break;
                    case "所有":
                        planpaydate = Convert.ToDateTime("9999-12-31");
                        break;
                    default:
                        break;
                }
            }
            string[] dep;
            if (string.Equals(ddlDepartment.SelectedItem.Value, "所有机构"))
            {
                // "所有机构" sends an array with one null entry.
                dep = new string[1];
            }
            else if (string.Equals(ddlDepartment.SelectedItem.Value, "部分机构"))
            {
                // Copies every item after the first entry; with three items in the list, two
                // departments are sent.
                dep = new string[ddlDepartment.Items.Count - 1];
                for (int i = 0; i < ddlDepartment.Items.Count - 1; i++)
                {
                    dep[i] = ddlDepartment.Items[i + 1].Value;
                }
            }
            else
            {
                // A single department chosen directly.
                dep = new string[1] { ddlDepartment.SelectedItem.Value };
            }
            // The query combines state, date range, departments, funds type, the doc id filter,
            // applicant text, company text, an empty string and the attachment filter.
            DataTable dt = PayBLL.SelectPay(ddlState.SelectedItem.Value, planpaydate, planpaydate1,
                                                dep, ddlFunds.SelectedItem.Value, strDocId,
                                                tbApp.Text.Trim(), tbCompany.Text.Trim(), string.Empty,strAtt);
            if (dt.Rows.Count > 0)
            {
                //改表头
                dt.Columns["department"].ColumnName = "采购单位";
                dt.Columns["conid"].ColumnName = "采购单号";
                dt.Columns["conname"].ColumnName = "项目名称";
                dt.Columns["company"].ColumnName = "供应商";
                dt.Columns["payorder"].ColumnName = "付款次序";
                dt.Columns["planpaydate"].ColumnName = "计划支付日期";
                dt.Columns["planmoney"].ColumnName = "计划支付金额";
                dt.Columns["money"].ColumnName = "实际支付金额";
                dt.Columns["docid"].ColumnName = "财务凭证号";
                dt.Columns["payeddate"].ColumnName = "实际支付日期";
                dt.Columns["state"].ColumnName = "状态";
                dt.Columns["attachment"].ColumnName = "附件";
                BtExcel.Visible = true;
                lbMessage.Text = "";
                // The search box appears only when there is more than one row to filter.
                if (dt.Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // Cached even when empty, so export and search always work on the latest query result.
            Session["dt1"] = dt;
            gvPayList.DataSource = dt;
            gvPayList.DataBind();
        }
        #endregion
        #region 获对应项目的所有详细信息和付款列表
        /// <summary>
        /// 获对应项目的所有详细信息和付款列表
        /// </summary>
        /// <param name="strAppId"></param>
        private void GvShow(string strAppId)
        {
            // Lists every payment of the given contract; the print button appears only when at
            // least one exists.
            GridView1.DataSource = PayBLL.SelectPay(strAppId);
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btPayPrint.Visible = true;
            }
            else
            {
                btPayPrint.Visible = false;
            }
            // Hides and clears the edit panel, so a refresh always ends with no payment selected.
            Back();
        }
        #endregion
        #region 显示对应的付款照准信息
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 0 holds the payment id; GridView1RowCreated hides that column from view.
            ShowPay(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            // Delete is offered only when the chosen payment is the last row and its state is
            // "完成"; with three payments, only the third, once complete, shows the button.
            if (string.Equals(lbId.Text, GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text) == true
                    && string.Equals(lbPayState.Text, "完成"))
            {
                BtDel.Visible = true;
            }
            else
            {
                BtDel.Visible = false;
            }
        }
        private void ShowPay(string id)
        {
            plUp.Visible = true;
            // lbId keeps the payment id for BtUpClick, BtDelClick and the attachment handlers.
            lbId.Text = id;
            dsinfo = PayBLL.SelectPayId(lbId.Text);
            if (dsinfo.StrException != null)
            {
                // The lookup error text is placed directly inside the alert script.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbFunds.Text = dsinfo.Ds.Tables[0].Rows[0]["funds"].ToString();
                    lbPayorderFinish.Text = dsinfo.Ds.Tables[0].Rows[0]["payorder"].ToString();
                    lbPayState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                    lbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["planmoney"].ToString();
                    // An empty paid date defaults the box to today so the confirm form has a
                    // value.
                    if (string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString()))
                    {
                        tbPayDate.Text = DateTime.Now.ToString("yyy-MM-dd");
                    }
                    else
                    {
                        tbPayDate.Text = dsinfo.Ds.Tables[0].Rows[0]["payeddate"].ToString();
                    }
                    tbDocId.Text = dsinfo.Ds.Tables[0].Rows[0]["docid"].ToString();
                    tbPayNote.Text = dsinfo.Ds.Tables[0].Rows[0]["paynote"].ToString();
                    // A stored attachment name becomes the download link text and enables the
                    // delete-file button.
                    if (string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()) == false)
                    {
                        LinkButton1.Text = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString();
                        BtDelFile.Visible = true;
                    }
                    else
                    {
                        LinkButton1.Text = "";
                        BtDelFile.Visible = false;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到付款记录')</script>");
                }
            }
        }
        #endregion
        #region 付款照准处理
        /// <summary>
        /// 付款照准处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUpClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //处理附件
            if (string.IsNullOrWhiteSpace(LinkButton1.Text) && string.IsNullOrWhiteSpace(FileUpload1.FileName) == false)
            {
                LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);
                if (string.IsNullOrWhiteSpace(LinkButton1.Text) == false)
                {
                    PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
                }
            }
            //处理支付信息
            //检查时间是否填写
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写付款日期')</script>");
                return;
            }
            DateTime payMoneyTime;
            //检查时间格式是否正确
            try
            {
                // Parsed with the culture from mg.Cu(); a parse failure stops the handler before
                // anything is saved.
                payMoneyTime = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确')</script>");
                return;
            }
            // Only a payment in state "完成" gets its paid date, doc id, note and the current time
            // written; for other states the handler just refreshes.
            if (string.Equals(lbPayState.Text, "完成", StringComparison.Ordinal))
            {
                trinfo = PayBLL.Up(lbId.Text, payMoneyTime, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), DateTime.Now);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Reloads the contract's payments, which also closes the edit panel, and then reruns
            // the main query so the list reflects the change.
            GvShow(lbConId.Text);
            ViewPayList();
        }
        /// <summary>
        /// 返回
        /// </summary>
        private void Back()
        {
            // tbDocId and the attachment link are not reset here; the next ShowPay overwrites
            // them.
            lbId.Text = "";
            lbPayorderFinish.Text = "";
            tbPayNote.Text = "";
            tbPayDate.Text = "";
            plUp.Visible = false;
        }
        #endregion 
        #region 查看按条件过滤的列表
        protected void BtChaClick(object sender, EventArgs e)
        {
            // Reruns the query with the current filter controls.
            ViewPayList();
        }
        #endregion
        #region 查看对应机构对应项目的
        /// <summary>
        /// 查看对应机构对应项目的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvPayListSelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The script runs on the client after the page renders.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Cells 0 to 3 are read by position as department, contract id, title and company; the
            // later handlers use these labels.
            LbDep.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbCompany.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[3].Text;
            ShowPayPlan(lbConId.Text);
            GvShow(lbConId.Text);
        }
        #endregion
        #region GridView属性随宽度变化
        protected void GvPayListRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");   //超出部分换行
            // Gives each cell an equal whole-number share of the width; with seven cells each gets
            // 14%, which totals 98%.
            int cellCount = e.Row.Cells.Count;
            int perWidth;
            perWidth = 100 / cellCount;   //计算出一列所占的宽度百分比
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + perWidth.ToString(mg.Cu()) + "%");
            }
        }

        #endregion GridView属性随宽度变化
        #region 查看归集计划
        private void ShowPayPlan(string iouid)
        {
            // The plan section is shown only when the contract has plan rows.
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(iouid);
            gvPayPlan.DataBind();
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
            }
            else
            {
                divPlan.Visible = true;
            }
        }
        #endregion
        #region GridView属性随宽度变化
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the id column from view; GridView1SelectedIndexChanging still reads it as the
            // payment id.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");   //超出部分换行
            int cellCount = e.Row.Cells.Count;
            int perWidth;
            perWidth = 100 / cellCount;   //计算出一列所占的宽度百分比
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + perWidth.ToString(mg.Cu()) + "%");
            }
        }
        #endregion GridView属性随宽度变化
        #region 完成的付款显示附件链接
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                System.Web.UI.WebControls.LinkButton lb = (System.Web.UI.WebControls.LinkButton)e.Row.FindControl("LinkButton1");
                // Cell 6 holds the state; only complete payments show the attachment link.
                if (string.Equals(e.Row.Cells[6].Text, "完成", StringComparison.Ordinal))
                {
                    lb.Visible = true;
                }
                else
                {
                    lb.Visible = false;
                }
            }
        }
        #endregion

        protected void BtCClick(object sender, EventArgs e)
        {
            // The script closes the detail view on the client, and the list is refreshed behind
            // it.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            //更新上一个页面
            ViewPayList();
        }
        #region 把表转成EXCEL
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports the cached table, so it includes any narrowing done by BtSearchClick.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        #endregion
        #region 下载列表中的附件
        /// <summary>
        /// The grid's delete command is used here to download the row's attachment, named by the
        /// lbAtt label, for the contract id in cell 1; no record is deleted.
        /// </summary>
        protected void GvPayListRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            System.Web.UI.WebControls.Label la = (System.Web.UI.WebControls.Label)gvPayList.Rows[e.RowIndex].FindControl("lbAtt");
            if (la != null)
            {
                CgC.DownFile(gvPayList.Rows[e.RowIndex].Cells[1].Text, la.Text, Page);
            }
        }
        #endregion
        #region 查询处理结果
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table and replaces the cache with the result, so each search
            // narrows the previous one until ViewPayList runs again.
            DataTable newdt = PubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = newdt;
            gvPayList.DataSource = newdt;
            gvPayList.DataBind();
            if (gvPayList.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
        #endregion
        #region 操作区
        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // For "专项支付" funds, the quota is returned before the payment is removed.
            if (string.Equals(lbFunds.Text, "专项支付"))
            {
                string strQuoId = PayBLL.GetQuoId(lbId.Text);
                //如果此项支付不属于专项支付则只删除支付记录
                if (string.IsNullOrWhiteSpace(strQuoId) == false)
                {
                    //登记退还额度余额
                    trinfo = CGQuotaBLL.InsQuota(LbDep.Text, Convert.ToDecimal(lbMoney.Text), lbConId.Text, lbTiTle.Text, lbId.Text,
                                  "删除支付记录，收回额度，额度分配ID：" + strQuoId,
                                  "", "完成", mg.MgId, mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    //将额度对应专项设置为返还
                    trinfo = CGQuotaBLL.UpdateQuota(strQuoId, "完成", "回收额度，收回ID为：" + trinfo.RowId);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // The stored attachment file is deleted before the record so its name can still be
            // looked up.
            string att = PayBLL.GetAtt(lbId.Text);
            if (string.IsNullOrWhiteSpace(att) == false)
            {
                CgC.DelFile(lbConId.Text, att);
            }
            PayBLL.Del(lbId.Text);
            //更新业务处理状态
            trinfo = ApplicationBLL.UpPay(lbConId.Text, "否");
            //重新显示与付款有关的数据
            GvShow(lbConId.Text);
        }
        #endregion
        #region 下载附件
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lbLike = (System.Web.UI.WebControls.LinkButton)sender;
            if (lbLike != null)
            {
                // The clicked link's text is the file name, looked up under the contract id.
                CgC.DownFile(lbConId.Text, lbLike.Text, Page);
            }
        }
        #endregion
        #region 删除附件
        protected void BtDelFileClick(object sender, EventArgs e)
        {
            // Removes the file and then clears the attachment name on the payment record.
            CgC.DelFile(lbConId.Text, LinkButton1.Text);
            trinfo = PayBLL.UpdateAttachment(lbId.Text, "");
            LinkButton1.Text = "";
            BtDelFile.Visible = false;
        }
        #endregion
        #region 上传附件
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Unlike BtUpClick, this uploads even when an attachment already exists, and on
            // success it replaces the stored name.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, lbConId.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                BtDelFile.Visible = false;
            }
            else
            {
                BtDelFile.Visible = true;
                PayBLL.UpdateAttachment(lbId.Text, LinkButton1.Text);
            }
        }
        #endregion
        #region 印制支付单
        protected void BtPayPrintClick(object sender, EventArgs e)
        {
            //判断合同是否签订
            string conState = ApplicationBLL.GetContract(lbConId.Text);
            // The contract flag selects the print page: "是" uses the contract form and "否" the
            // no-contract form, and any other value prints nothing.
            switch(conState)
            {
                case "是":
                    LsC.PrintA("PayPrint.aspx?iouid=" + lbConId.Text);
                    break;
                case "否":
                    LsC.PrintA("PayNoContractPrint.aspx?iouid=" + lbConId.Text);
                    break;
                default:break;
            }
        }
        #endregion
    }
}
