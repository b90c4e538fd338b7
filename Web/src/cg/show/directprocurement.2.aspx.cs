/*
 * Lists applications that are 采购中 with the 否 and 直采 filters to users who hold the 采购 permission.
 * The user picks one to see its header, attachments, approval trail and detail lines, then edits
 * each line's actual project, quantity, price, unit and state. Once every line is 完成, the user
 * records a payment and returns to the list. Control runs Page_Load → gvshow, then GridView1
 * selection → showAppList and showcheck, then the gvAppList edit events → showAppList, and finally
 * btFinish_Click → back → gvshow. State between postbacks lives in labels: lbAppiouid holds the
 * selected application id, and lbFacttotal and lbCheckerCount carry values other handlers read.
 * The shared dsinfo field is overwritten by every query, so each method reads it immediately after
 * its own call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Resources;

namespace Web.cg.show
{
    public partial class directprocurement : System.Web.UI.Page
    {
        /// <summary>
        /// The first load checks the session and the 采购 permission, alerts on failure and otherwise
        /// binds the list. A postback repeats the check but redirects instead of alerting, and does
        /// not assign the mg field from the session.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)//如果是第一次打开此页
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect ends the response, so the cast below only runs when a
                    // session object exists.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // A non-null strException means the query failed, and an empty table means the
                // account has no 采购 permission rows. Both cases get the same alert and navigate to
                // the application page.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    // The startup script runs only after the page renders, so this return is what
                    // stops any server-side binding before the browser navigates away.
                    return;
                }
                else//如果当前帐号有权限
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        gvshow();

                        return;
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        return;
                    }
                }

            }
            else
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                GARTATRO.Model.mg pmg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = permissioncategoriesBLL.selectPermission_staff(pmg.mgid, "采购");
                // The || short-circuits, so the table is never touched when the query reported an
                // exception.
                if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    Response.Redirect("/cg/show/application/Application.aspx");
                }
            }
        }

        /// <summary>
        /// Shows the list panel and hides the detail panel, then binds the pending
        /// direct-procurement applications. A query error leaves the grid unbound. An empty result
        /// still binds the empty grid, then alerts and sends the user to desk.aspx.
        /// </summary>
        private void gvshow()
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            //根据查询条件显示符合的数据
            dsinfo = applicationBLL.selectapplication("采购中", "否", "直采");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有待处理的直采项目。');window.location.href='/cg/show/desk.aspx'</script>");
            }
        }

        /// <summary>
        /// Takes the application id from the first cell of the chosen row and keeps it in
        /// lbAppiouid, which every later handler reads. It then loads the header, attachments,
        /// lines and approvals for that id. Nothing changes when the id matches no application.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;

                // Only the first row of the result feeds the header labels.
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();

                // Clearing first stops attachments of a previously selected application from
                // accumulating in the list.
                BulletedList1.Items.Clear();
                //放附件
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {

                    lbFujian.Visible = true;

                    // The attachment field is a '|'-separated list of file names; for example,
                    // "a.pdf|b.doc" becomes two clickable items.
                    string[] strLineValue = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < strLineValue.Length; i++)
                    {
                        BulletedList1.Items.Add(strLineValue[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                // showAppList and showcheck each overwrite dsinfo, so the header must be read
                // before either is called.
                showAppList();

                showcheck();

            }

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's current background in the page-level script variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }

        }

        //下载附件
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Both the folder and the file name depend on lbAppiouid still holding the id set when
            // the row was selected.
            String strurl = cgClass.GetCgPath(lbAppiouid.Text);
            String filename = BulletedList1.Items[e.Index].Text;
            lspub.DownFile(strurl, filename, this.Page);
        }

        #region 异常信息
        //异常信息
        protected void Page_Error(object sender, System.EventArgs e)
        {
            // Handles only request-validation failures. It writes a message with a back link and
            // clears the error so the default error page is not shown. Any other exception keeps
            // propagating.
            Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }

        }
        #endregion


        /// <summary>
        /// Loads the detail lines of lbAppiouid, sums total into budget and facttotal (skipping
        /// blank facttotal values), binds gvAppList, and shows divFinish only when every line's
        /// state is exactly 完成. Example: totals of 100 and 50 with facttotal values 90 and blank
        /// give budget 150 and facttotal 90. If the second line is not 完成, divFinish stays hidden.
        /// With no lines the loop never runs, so finish stays true and divFinish shows zero totals.
        /// </summary>
        private void showAppList()
        {
            double budget = 0;
            double facttotal = 0;
            bool finish = true;//检查是否显示 【完成】 按钮
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (Int16 i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (!String.Equals(dsinfo.ds.Tables[0].Rows[i]["state"].ToString(), "完成", StringComparison.Ordinal))
                {
                    finish = false;
                }
                budget = budget + System.Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[i]["facttotal"].ToString()))
                {
                    facttotal = facttotal + System.Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["facttotal"].ToString(), mg.cu());
                }
            }
            lbFacttotal.Text = facttotal.ToString(mg.cu());
            lbBudget.Text = budget.ToString(mg.cu());

            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();

            if (finish)
            {
                divFinish.Visible = true;
                // Runs on every rebind where all lines are 完成, so the pay date is reset to today's
                // yyyy-MM-dd each time.
                tbPayDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
            }
            else
            {
                divFinish.Visible = false;
            }
        }

        //编辑
        protected void gvAppList_RowEditing(object sender, GridViewEditEventArgs e)
        {

            // The grid is rebound in edit mode before FindControl because the edit-template
            // controls exist only after that rebind.
            gvAppList.EditIndex = e.NewEditIndex;
            showAppList();
            Label lbstate = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbstate_e");
            TextBox tbproject = (TextBox)this.gvAppList.Rows[e.NewEditIndex].FindControl("tbfactproject_e");
            DropDownList ddlUnit = (DropDownList)this.gvAppList.Rows[e.NewEditIndex].FindControl("ddlunit_e");
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                ddlUnit.DataSource = dsinfo.ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();
            }
            // The blank first item allows no unit to be selected. It is inserted even when the
            // unit query failed and the list is otherwise empty.
            ddlUnit.Items.Insert(0, "");

            // When a line has neither a state nor an actual project, the planned project, number,
            // price and unit are copied in as defaults. Otherwise only the saved actual unit is
            // preselected, and the text boxes keep their bound values.
            if (string.IsNullOrWhiteSpace(lbstate.Text) && string.IsNullOrWhiteSpace(tbproject.Text))//如果list变量为空，则把字段赋值过去
            {
                Label d_lbproject = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbproject_e");
                tbproject.Text = d_lbproject.Text;

                Label d_lbnumber = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbnumber_e");
                TextBox d_tbfactnumber = (TextBox)this.gvAppList.Rows[e.NewEditIndex].FindControl("tbfactnumber_e");
                d_tbfactnumber.Text = d_lbnumber.Text;

                Label d_lbprice = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbprice_e");
                TextBox d_tbfactprice = (TextBox)this.gvAppList.Rows[e.NewEditIndex].FindControl("tbfactprice_e");
                d_tbfactprice.Text = d_lbprice.Text;

                Label d_lbunit = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbunit_e");
                // FindByText returns null when the unit is not in the unit table, which leaves the
                // blank item selected.
                ListItem listddlunit = ddlUnit.Items.FindByText(d_lbunit.Text);
                if (listddlunit != null)
                {
                    ddlUnit.SelectedIndex = ddlUnit.Items.IndexOf(listddlunit);
                }
            }
            else
            {
                Label d_lbunit = (Label)this.gvAppList.Rows[e.NewEditIndex].FindControl("lbfactunit_e");
                ListItem listddlunit = ddlUnit.Items.FindByText(d_lbunit.Text);
                if (listddlunit != null)
                {
                    ddlUnit.SelectedIndex = ddlUnit.Items.IndexOf(listddlunit);
                }
            }
        }

        //保存
        protected void gvAppList_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The detail id comes from the first cell, which is the column RowCreated hides.
            string appdetailiouid = gvAppList.Rows[e.RowIndex].Cells[0].Text;
            TextBox tbproject = (TextBox)this.gvAppList.Rows[e.RowIndex].FindControl("tbfactproject_e");
            DropDownList ddlUnit = (DropDownList)this.gvAppList.Rows[e.RowIndex].FindControl("ddlunit_e");
            TextBox tbnumber = (TextBox)this.gvAppList.Rows[e.RowIndex].FindControl("tbfactnumber_e");
            TextBox tbprice = (TextBox)this.gvAppList.Rows[e.RowIndex].FindControl("tbfactprice_e");
            DropDownList ddlstate = (DropDownList)this.gvAppList.Rows[e.RowIndex].FindControl("ddlstate_e");


            // A blank quantity or price is saved as 0. Non-numeric text alerts and returns before
            // anything is saved. Example: "3" and "" are stored as 3 and 0, provided the state is
            // not 完成.
            double appnumber = 0;
            double appprice = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(tbnumber.Text))
                {
                    appnumber = System.Convert.ToDouble(tbnumber.Text.Trim(), mg.cu());
                }
                if (!string.IsNullOrWhiteSpace(tbprice.Text))
                {
                    appprice = System.Convert.ToDouble(tbprice.Text.Trim(), mg.cu());
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数量或单价不是数字格式。')</script>");
                return;
            }

            // All four fields are required only when the chosen state is 完成, so a line can be
            // saved incomplete under any other state.
            if (String.Equals(ddlstate.Text, "完成", StringComparison.Ordinal))
            {
                if (string.IsNullOrWhiteSpace(tbproject.Text) || string.IsNullOrWhiteSpace(ddlUnit.Text) || string.IsNullOrWhiteSpace(tbnumber.Text) || string.IsNullOrWhiteSpace(tbprice.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('信息不完整。')</script>");
                    return;
                }
            }
            trinfo = applicationBLL.updatefact(appdetailiouid, tbproject.Text.Trim(), appnumber, appprice, ddlUnit.Text, ddlstate.Text);

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Leaving edit mode and rebinding refreshes both totals and may reveal divFinish once
            // the last line becomes 完成.
            gvAppList.EditIndex = -1;
            showAppList();
        }

        //取消编辑
        protected void gvAppList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvAppList.EditIndex = -1;
            showAppList();
        }

        /// <summary>
        /// RowCreated fires for header, data and footer rows alike, so the first column is hidden
        /// in each of them.
        /// </summary>
        protected void gvAppList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //把第一列的appdetaliouid隐藏掉
            e.Row.Cells[0].Visible = false;
        }

        //完结
        protected void btFinish_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            DateTime date = System.DateTime.Now;
            // A payment date is required and must parse with mg.cu(). Either failure alerts and
            // returns before any write.
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写付款日期')</script>");
                return;
            }
            else
            {
                try
                {
                    date = System.Convert.ToDateTime(tbPayDate.Text.Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款日期格式不正确')</script>");
                    return;
                }
            }

            // Parses the actual total that showAppList last wrote into lbFacttotal; this is the
            // amount recorded on the payment.
            double total = System.Convert.ToDouble(lbFacttotal.Text, mg.cu());
            //生成付款单
            trinfo = payBLL.insPay(lbAppiouid.Text, lbTitle.Text, lbDepartment.Text, "常规支付", 1, date, total, 100.00, date, total, 100.00, tbDocId.Text.Trim(), "", "完成", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Runs only after the payment insert succeeded. If this update fails, the alert shows
            // but the payment record stays inserted.
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, 100.00);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // back rebinds the pending list. When nothing is left, gvshow alerts and redirects to
            // desk.aspx.
            back();

        }

        //返回
        protected void btBack_Click(object sender, EventArgs e)
        {
            back();
        }
        /// <summary>
        /// Clears the detail labels, attachment list, approval list and line grid so that none of
        /// the previous application is carried over. It then calls gvshow, which switches back to
        /// the list panel.
        /// </summary>
        private void back()
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbAppiouid.Text = "";
            lbBudget.Text = "0";
            lbStaffid.Text = "";
            lbStaff.Text = "";
            lbApplicationdate.Text = "";
            lbState.Text = "";
            lbTitle.Text = "";

            BulletedList1.Items.Clear();

            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();

            gvshow();
        }

        #region 显示审批情况
        //显示审批情况
        private void showcheck()
        {
            // Loads the 申请 approval records of the selected application. The count is written to
            // lbCheckerCount before binding because dlCheck_ItemDataBound reads it to detect the
            // last item.
            dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu());

            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
        }

        /// <summary>
        /// Builds each approval line. A decided item reads "name审核：decision，" plus an optional
        /// "审核留言：note " and "审核时间：time". A pending item reads "等待name审核". Items after the first get
        /// a connector image above them: solid when decided, dashed when pending.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {

            string strInfo = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label d_lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label d_lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label d_lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label d_lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and plCheckOver are reset for each item, so only a decided last item shows
            // the end marker.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(d_lbcheckdecided.Text))
            {
                strInfo = d_lbcheckername.Text + "审核：" + d_lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(d_lbchecknote.Text))
                {
                    strInfo = strInfo + "审核留言：" + d_lbchecknote.Text + " ";
                }
                strInfo = strInfo + "审核时间：" + d_lbchecktime.Text;

                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }

                // ItemIndex is zero-based. With 3 approval records, only item 2 (3 - 1) gets the
                // end image and panel, and only if it is decided.
                if ((e.Item.ItemIndex) == (System.Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1))
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strInfo = "等待" + d_lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = strInfo;

        }
        #endregion
        #region 公共部分

        /// <summary>
        /// All fields are re-created on every request. dsinfo holds query results and trinfo holds
        /// write results, each overwritten by the next call.
        /// </summary>
        private lspublic lspub = new lspublic();
        private cg_class cgClass = new cg_class();

        private CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        private CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        #endregion
    }
}
