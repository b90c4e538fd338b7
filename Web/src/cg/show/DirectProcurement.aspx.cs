/*
 * Runs the direct-procurement workflow page. It lists applications that are in procurement and not
 * yet finished, and shows the chosen one's details, attachments, item list and approval trail. It
 * also builds a payment plan for that application and finally marks it as procurement-complete.
 * The selected application id is kept in lbAppiouid and the actual total in lbFacttotal, and every
 * later handler reads both across postbacks. ShowAppList must run before ViewPrice, because
 * ViewPrice reads the total that ShowAppList writes. Payment sums are read back from the rendered
 * GridView3 cells. Each backend call returns a result object, and a non-null StrException on it
 * aborts the step with an alert.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show
{
    /// <summary>
    /// 直采业务。
    /// </summary>
    public partial class DirectProcurement : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// Holds the last query result; handlers check StrException before they touch Ds.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Holds the last write result; a non-null StrException means the write failed.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        /// <summary>
        /// Filled from the session only on the first request. Postbacks keep this freshly built
        /// instance, and its Cu() supplies the culture for every parse and format below.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();

        /// <summary>
        /// On the first request, it requires a session login and the procurement permission before
        /// it binds the list. Each postback repeats both checks and redirects on failure.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the session cast
                    // below is not reached when there is no login.
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (permissioncategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    GvShow();
                }
                else
                {
                    // A user without permission gets a client-side alert and is sent back to the
                    // application page; the list is never bound.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                }
            }
            else if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else if (!permissioncategoriesBLL.ExistStaff(((GARTATRO.Model.Mg)Session["mg"]).MgId, "采购"))
            {
                Response.Redirect("/cg/show/application/Application.aspx");
            }
        }

        /// <summary>
        /// 数据库中读取采购中的直采申请，然后绑定。
        /// </summary>
        private void GvShow()
        {
            // Asks for applications in the "in procurement" state, flagged "否", of the "direct
            // procurement" type.
            dsinfo = applicationBLL.SelectApplication("采购中", "否", "直采");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // An empty list sends the user back to the desk page, because there is nothing to
            // process.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有待处理的直采项目。');window.location.href='/cg/show/Desk.aspx'</script>");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The first cell of the clicked row holds the application id. Every later handler
            // reads it from this label, and the label keeps its text across postbacks.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a call to the client-side doSubmit2 function once details are loaded.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachments are stored as one pipe-separated string; for example,
                    // "a.pdf|b.docx" becomes two list items.
                    string[] fujian = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fujian.Length; i++)
                    {
                        BulletedList1.Items.Add(fujian[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                // Loads the items and payment plan, then the approval trail, all keyed on the id
                // stored above.
                ShowAppList();
                ShowCheck();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the sixth column in the header and in every row alike.
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, so 7 cells give 100/7 = 14, and each cell is 14% wide; the hidden
            // cell is counted too.
            int celWidth = 100 / e.Row.Cells.Count;//计算每列宽度
            for (int i = 0; i < e.Row.Cells.Count; i++)//遍历每一列
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + celWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Row.Parent.Parent is the GridView, so a click anywhere on a row posts back the
                // "Select$n" command and raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Compares the last three characters, lower-cased, with "pdf". For example,
            // "Quote.PDF" opens in the browser and "list.xlsx" is downloaded.
            if (string.Equals(BulletedList1.Items[e.Index].Text.Substring(BulletedList1.Items[e.Index].Text.Length - 3).ToLower(mg.Cu()), "pdf", StringComparison.Ordinal))
            {
                LsC.OpenPDF(CgC.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
            }
            else
            {
                LsC.DownFile(CgC.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Handles only request-validation failures by writing a message with a back link and
            // clearing the error; any other error is left to normal handling.
            if (Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// 载入物品信息，并注入行事件。
        /// </summary>
        private void ShowAppList()
        {
            // Shows the planned budget and the sum of actual amounts. The payment plan logic later
            // parses lbFacttotal as a decimal.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            lbFacttotal.Text = applicationBLL.GetSum(lbAppiouid.Text, string.Empty).ToString();

            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
            divFinish.Visible = true;
            // Pre-fills the payment date with today, formatted as yyyy-MM-dd.
            tbPayDate.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
            // Refreshes the payment plan now that lbFacttotal is current.
            ViewPrice();
        }

        protected void GvAppListRowEditing(object sender, GridViewEditEventArgs e)
        {
            // The edit index is set before the rebind so that the edit template's controls exist
            // when FindControl runs below.
            gvAppList.EditIndex = e.NewEditIndex;

            ShowAppList();
            Label lbState_e = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbstate_e");
            TextBox tbFactproject_e = (TextBox)gvAppList.Rows[e.NewEditIndex].FindControl("tbfactproject_e");
            DropDownList ddlUnit_e = (DropDownList)gvAppList.Rows[e.NewEditIndex].FindControl("ddlunit_e");
            // The unit dropdown is filled before any item in it is selected.
            CgC.SetUnit(ddlUnit_e);
            // 对于子任务来说，执行情况未填写。
            if (string.IsNullOrWhiteSpace(lbState_e.Text) && string.IsNullOrWhiteSpace(tbFactproject_e.Text))
            {
                // When nothing has been recorded yet, the actual fields are pre-filled from the
                // requested project, quantity, price and unit.
                Label lb = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbproject_e");
                tbFactproject_e.Text = lb.Text;
                Label lbnumber_e = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbnumber_e");
                ((TextBox)gvAppList.Rows[e.NewEditIndex].FindControl("tbfactnumber_e")).Text = lbnumber_e.Text;
                Label lbprice_e = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbprice_e");
                ((TextBox)gvAppList.Rows[e.NewEditIndex].FindControl("tbfactprice_e")).Text = lbprice_e.Text;
                Label lbunit_e = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbunit_e"); //带出来单位
                ListItem li = ddlUnit_e.Items.FindByText(lbunit_e.Text);
                if (li != null)
                {
                    ddlUnit_e.SelectedIndex = (ddlUnit_e.Items.IndexOf(li));
                }
            }
            else
            {
                // When a record exists, only the unit needs restoring; the actual text boxes
                // already carry the saved values.
                Label lbFactUnit_e = (Label)gvAppList.Rows[e.NewEditIndex].FindControl("lbfactunit_e");  //找出来 DropDownList 单位中 对应的 项
                ListItem li = ddlUnit_e.Items.FindByText(lbFactUnit_e.Text);
                if (li != null)
                {
                    ddlUnit_e.SelectedIndex = (ddlUnit_e.Items.IndexOf(li));
                }
            }
        }

        protected void GvAppListRowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Read from the first cell, which GvAppListRowCreated hides from view.
            string ord = gvAppList.Rows[e.RowIndex].Cells[0].Text; //直采目录的顺序号
            TextBox tbfactproject_e = (TextBox)gvAppList.Rows[e.RowIndex].FindControl("tbfactproject_e");
            DropDownList ddlunit_e = (DropDownList)gvAppList.Rows[e.RowIndex].FindControl("ddlunit_e");
            TextBox tbfactnumber_e = (TextBox)gvAppList.Rows[e.RowIndex].FindControl("tbfactnumber_e");
            TextBox tbfactprice_e = (TextBox)gvAppList.Rows[e.RowIndex].FindControl("tbfactprice_e");
            DropDownList ddlstate_e = (DropDownList)gvAppList.Rows[e.RowIndex].FindControl("ddlstate_e");

            // A blank quantity or price is saved as 0, so partial progress can be stored for
            // unfinished items.
            decimal number = 0;
            decimal price = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(tbfactnumber_e.Text))
                {
                    number = Convert.ToDecimal(tbfactnumber_e.Text.Trim(), mg.Cu());
                }
                if (!string.IsNullOrWhiteSpace(tbfactprice_e.Text))
                {
                    price = Convert.ToDecimal(tbfactprice_e.Text.Trim(), mg.Cu());
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数量或单价不是数字格式。')</script>");
                return;
            }
            // Only an item marked "完成" (completed) must have its project, unit, quantity and price
            // all filled.
            if (string.Equals(ddlstate_e.Text, "完成", StringComparison.Ordinal))
            {
                if (string.IsNullOrWhiteSpace(tbfactproject_e.Text) || string.IsNullOrWhiteSpace(ddlunit_e.Text) || string.IsNullOrWhiteSpace(tbfactnumber_e.Text) || string.IsNullOrWhiteSpace(tbfactprice_e.Text))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('信息不完整。')</script>");
                    return;
                }
            }

            trinfo = applicationBLL.UpdateFact(ord, tbfactproject_e.Text.Trim(), number, price, ddlunit_e.Text, ddlstate_e.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Leaves edit mode and rebinds, which also recalculates the totals and the payment
            // plan.
            gvAppList.EditIndex = -1;
            ShowAppList();
        }
        /// <summary>
        /// Discards the edit and rebinds the items read-only.
        /// </summary>
        protected void GvAppListRowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvAppList.EditIndex = -1;
            ShowAppList();
        }

        protected void GvAppListRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the order-number column that GvAppListRowUpdating reads.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int celWidth = 100 / e.Row.Cells.Count;//计算每列宽度
            for (int i = 0; i < e.Row.Cells.Count; i++)//遍历每一列
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + celWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 载入审批记录。
        /// </summary>
        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
            // The count is reset before the first bind, so the last-item check in
            // DlCheckItemDataBound cannot match yet. The real count is then stored, and the second
            // bind draws the end marker on the true last item.
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
        }

        /// <summary>
        /// 载入审批记录。
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbshow = (Label)e.Item.FindControl("lbShow");
            string show;
            Label lbCheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbCheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbChecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbChecktime = (Label)e.Item.FindControl("lbchecktime");
            Image imgShixian = (Image)e.Item.FindControl("Image1");
            Image imgShixian2 = (Image)e.Item.FindControl("Image2");
            Panel pl2 = (Panel)e.Item.FindControl("plCheckOver");
            imgShixian2.ImageUrl = "";
            pl2.Visible = false;

            // 已经填写审批过程
            if (!string.IsNullOrWhiteSpace(lbCheckdecided.Text))
            {
                show = lbCheckername.Text + "审核：" + lbCheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                {
                    show = show + "审核留言：" + lbChecknote.Text + " ";
                }
                show = show + "审核时间：" + lbChecktime.Text;
                // Each item after the first gets a connector image above it: solid for a decided
                // step, dashed for a pending one.
                if (e.Item.ItemIndex > 0)
                {
                    imgShixian.ImageUrl = "/css/images/shixian.png";
                }
                // Only when the last step is decided do the closing connector and the finished
                // panel appear. For example, with 3 checkers this happens at item index 2.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    imgShixian2.ImageUrl = "/css/images/shixian.png";
                    pl2.Visible = true;
                }
            }
            else
            {
                show = "等待" + lbCheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    imgShixian.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbshow.Text = show;
        }

        protected void BtAddPayClick(object sender, EventArgs e)
        {
            decimal Price;
            decimal PriceSum = 0;
            // The actual total from ShowAppList; zero or less means there is nothing to pay.
            decimal FactTotal = Convert.ToDecimal(lbFacttotal.Text.Trim(), mg.Cu());
            if (FactTotal <= 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本项目无需付款')</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }

            decimal SumPrice = 0;
            DateTime Date = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.Cu());
            int Ord;
            for (int i = 0; i < GridView3.Rows.Count; i++)
            {
                // Adds up the existing plan amounts, which are read from the second column of the
                // rendered payment rows.
                SumPrice = SumPrice + Convert.ToDecimal(GridView3.Rows[i].Cells[1].Text);
            }
            if (Convert.ToDecimal(lbFacttotal.Text) < SumPrice)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款计划已经完成。')</script>");
                return;
            }
            // Payment dates must not go backwards. The new date is compared with the third column
            // of the last plan row.
            if (GridView3.Rows.Count > 0 && Date < Convert.ToDateTime(GridView3.Rows[GridView3.Rows.Count - 1].Cells[2].Text, mg.Cu()))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                return;
            }

            try
            {
                string rp = tbPrice.Text.Trim();
                // A trailing "%" means a share of the total, rounded to 2 decimals; for example, a
                // total of 1250 and "30%" give 375.00. An empty entry throws inside the try block
                // and shows the alert.
                if (string.Equals(rp.Substring(rp.Length - 1), "%", StringComparison.Ordinal))
                {
                    Price = Math.Round(FactTotal * Convert.ToDecimal(rp.TrimEnd('%')) / 100, 2);
                }
                else
                {
                    Price = Convert.ToDecimal(rp, mg.Cu());
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写付款金额或付款比例百分数')</script>");
                return;
            }

            for (int i = 0; i < GridView3.Rows.Count; i++)
            {
                PriceSum = PriceSum + Convert.ToDecimal(GridView3.Rows[i].Cells[1].Text, mg.Cu());
            }
            // An amount over the remainder is cut down to the remainder and the user is told. For
            // example, with a total of 1250, 900 already planned and 500 entered, 350 is saved.
            if (PriceSum + Price > FactTotal)
            {
                Price = FactTotal - PriceSum;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付不能大于" + Price.ToString(mg.Cu()) + "元')</script>");
            }
            // Sequence numbers follow row order: the new entry is one past the current count.
            Ord = GridView3.Rows.Count + 1;
            trinfo = CgPayPlanBLL.Ins(lbAppiouid.Text, lbTitle.Text, Ord, Price, string.Empty, Date);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            ViewPrice();
        }

        /// <summary>
        /// Rebinds the plan and decides which controls show. The add panel shows while the plan is
        /// short of the total. The finish button shows only once the plan covers the total and
        /// every item reads "完成". The amount box is then pre-filled with the remainder.
        /// </summary>
        private void ViewPrice()
        {
            decimal SumPrice = CgPayPlanBLL.GetSumPrice(lbAppiouid.Text);
            GridView3.DataSource = CgPayPlanBLL.SelectPayPlan(lbAppiouid.Text);
            GridView3.DataBind();
            if (GridView3.Rows.Count > 0)
            {
                // Only the newest entry gets a delete link, so entries are removed from the end.
                LinkButton lbt = (LinkButton)GridView3.Rows[GridView3.Rows.Count - 1].FindControl("LbtDel");
                lbt.Visible = true;
                if (SumPrice < Convert.ToDecimal(lbFacttotal.Text, mg.Cu()))
                {
                    divpayadd.Visible = true;
                    PayPlanFinish.Visible = false;
                }
                else
                {
                    divpayadd.Visible = false;
                    bool Ok = true;
                    for (int i = 0; i < gvAppList.Rows.Count; i++)
                    {
                        // A row where lbstate_v is not found counts as not complete.
                        Label Lbstate = (Label)gvAppList.Rows[i].FindControl("lbstate_v");
                        if (Lbstate == null)
                        {
                            Ok = false;
                            break;
                        }
                        else
                        {
                            if (!string.Equals(Lbstate.Text, "完成", StringComparison.Ordinal))
                            {
                                Ok = false;
                                break;
                            }
                        }
                    }
                    if (Ok)
                    {
                        PayPlanFinish.Visible = true;
                    }
                    else
                    {
                        PayPlanFinish.Visible = false;
                    }
                }
            }
            else
            {
                PayPlanFinish.Visible = false;
                // With no plan yet, the add panel is shown only if there is something to pay.
                if (Convert.ToDecimal(lbFacttotal.Text) > 0)
                {
                    divpayadd.Visible = true;
                }
            }
            // For example, a total of 1250 with 900 planned leaves 350 in the amount box.
            tbPrice.Text = (Convert.ToDecimal(lbFacttotal.Text) - SumPrice).ToString();
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // Deletes the payment plan entry at the row's index, passing its sixth cell text
                // to Del as the key.
                trinfo = CgPayPlanBLL.Del(GridView3.Rows[e.RowIndex].Cells[5].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
            }
            ViewPrice();
        }

        protected void PayPlanFinishClick(object sender, EventArgs e)
        {
            decimal s;
            s = 0;
            // Sums the plan again from the rendered rows, so only a plan that covers the total can
            // close the application.
            for (int i = 0; i < GridView3.Rows.Count; i++)
            {
                s = s + Convert.ToDecimal(GridView3.Rows[i].Cells[1].Text.Trim());
            }

            if (s >= Convert.ToDecimal(lbFacttotal.Text.Trim()))
            {
                // Sets the application state to "采购完成" (procurement complete). It then rebinds the
                // list, which redirects to the desk page if no applications remain, and emits the
                // client-side btnclose call.
                applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "采购完成");
                GvShow();
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
        }
    }
}
