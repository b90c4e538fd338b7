/*
 * Lets a finance or purchasing user record, as a supplement, a project's acceptance check and its
 * payment plan, for the application given by the Iouid query string. Page_Load resolves the user's
 * highest permission level into lbState. showList then fills the form from an existing check
 * record, or takes the title from the contract, and viewPrice binds the plan rows into GridView1.
 * btAddPay appends plan rows with a cumulative percentage and delPayPlan removes the last one.
 * btAddNotice checks the grid against the settlement amount, saves the check record and redirects
 * by permission level and application state. Hidden labels set on first load (lbAppiouid,
 * lbCheckappid, lbState, lbTitle) are the keys every later handler reads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using GARTATRO.Model;
using System.Web.Services;
using System.Data.SqlClient;

namespace Web.cg.show.supplement
{
    /// <summary>
    /// 工程项目付款-财务部审批
    /// </summary>
    public partial class SupplementPmCheckApp : System.Web.UI.Page
    {
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// Shared result holders that each data call overwrites; a non-null strException marks a
        /// failed call, and ds.Tables[0] holds the rows otherwise.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        private mg mg = new mg();
        private CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        private cg_class cg_class = new cg_class();
        /// <summary>
        /// Category keys passed to cg_class.uploadfile, one for the acceptance report and one for
        /// the change document.
        /// </summary>
        private string FileType = "pmcheck";
        private string FileTypeChange = "pmchange";
        /// <summary>
        /// Checks the three permission categories in a fixed order, and the first one held sets the
        /// level: "财务管理" gives cwgl, "财务" gives cw and "采购" gives cg. A user holding both "财务" and
        /// "采购" therefore gets cw. A failed lookup, or holding none of the three, writes an alert
        /// script and ends the response.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with the default end-response behaviour stops the request, so the session
            // cast below only runs for a logged-in session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            string state = "";
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // A permission counts as held when the lookup returns at least one row.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                state = "cwgl";
            }
            else
            {
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    state = "cw";
                }
                else
                {
                    dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null)
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        Response.End();
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        state = "cg";
                    }
                    else
                    {
                        Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        Response.End();
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(state))
            {
                // Initialisation runs only on the first request; postbacks depend on the label
                // values written here.
                if (!Page.IsPostBack)
                {
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                    {
                        // Stored so that btAddNotice can choose its redirect target after saving.
                        lbState.Text = state;
                        lbAppiouid.Text = Request.QueryString["Iouid"];
                        showList();
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    }
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
        }

        /// <summary>
        /// Grants access if any one of the three categories is held, in any order. Unlike
        /// Page_Load, a failed lookup counts as not held instead of ending the response, so a
        /// button handler can show an alert and return.
        /// </summary>
        private bool hasRight()
        {
            if (Session["mg"] == null)
            {
                return false;
            }
            mg m = (mg)Session["mg"];
            foreach (string c in new string[] { "财务管理", "财务", "采购" })
            {
                datasetinfo d = permissioncategoriesBLL.selectPermission_staff(m.mgid, c);
                if (d.strException == null && d.ds.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the acceptance check and then redirects. Choosing "暂未验收" skips every validation
        /// and save, and goes straight to the redirect switch.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }

            if (ddlState.SelectedValue != "暂未验收")
            {
                if (GridView1.Rows.Count == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                    return;
                }
                // The last plan row's cumulative-percentage cell must read exactly "100" as text,
                // which means the whole settlement amount is planned.
                if (!GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text.Equals("100"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                    return;
                }
                string attachment;
                // A newly chosen file is uploaded and replaces any report name already shown in
                // LinkButton1.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                {
                    attachment = cg_class.uploadfile(FileUpload1, lbAppiouid.Text, FileType);
                }
                else
                {
                    attachment = LinkButton1.Text;
                }
                // An acceptance report is required. An empty result from the upload, or no earlier
                // file, stops the save.
                if (string.IsNullOrWhiteSpace(attachment))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传验收报告。')</script>");
                    return;
                }

                string fileinfo;
                // The change document is optional, and an empty name is saved as it is.
                if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
                {
                    fileinfo = cg_class.uploadfile(FileUpload2, lbAppiouid.Text, FileTypeChange);
                }
                else
                {
                    fileinfo = LinkButton2.Text;
                }

                // The saved state is the selected text prefixed with "补录".
                string state = "补录" + ddlState.SelectedValue;

                // 1900-01-01 is the placeholder date. showList treats a stored year of 1900 as an
                // empty date.
                DateTime checkdate = Convert.ToDateTime("1900-01-01", mg.cu());
                if (!string.IsNullOrWhiteSpace(tbCheckdate.Text))
                {
                    try
                    {
                        checkdate = Convert.ToDateTime(tbCheckdate.Text.Trim(), mg.cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('验收日期格式不正确。')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('验收日期不能为空')</script>");
                    return;
                }

                DateTime contractenddate = Convert.ToDateTime("1900-01-01", mg.cu());
                if (!string.IsNullOrWhiteSpace(tbContractEndDate.Text))
                {
                    try
                    {
                        contractenddate = Convert.ToDateTime(tbContractEndDate.Text.Trim(), mg.cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期不能为空')</script>");
                    return;
                }

                double finalprice = 0;
                if (string.IsNullOrWhiteSpace(tbFinalprice.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结算金额不能为空')</script>");
                    return;
                }

                try
                {
                    finalprice = Convert.ToDouble(tbFinalprice.Text.Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结算金额格式不正确。')</script>");
                    return;
                }
                // A zero settlement amount is allowed and skips the plan checks below. A negative
                // amount is rejected.
                if (finalprice < 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结算金额不能小于0。')</script>");
                    return;
                }
                if (finalprice > 0)
                {
                    if (GridView1.Rows.Count == 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                        return;
                    }

                    // Walks the plan rows, keeping a running sum of amounts (cell 1). For the rows
                    // it checks, round(sum × 100 / finalprice, 2) must equal that row's cumulative
                    // percentage (cell 2). With finalprice 1000 and rows of 300 and 700, the rows
                    // must show 30 and 100.
                    double allplanprice = 0;
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        try
                        {
                            allplanprice = allplanprice + Convert.ToDouble(GridView1.Rows[i].Cells[1].Text, mg.cu());
                        }
                        catch
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('读取付款金额有误。')</script>");
                            return;
                        }
                        double planpricescale;
                        try
                        {
                            planpricescale = Convert.ToDouble(GridView1.Rows[i].Cells[2].Text, mg.cu());
                        }
                        catch
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款计划数据不规范。')</script>");
                            return;
                        }
                        // Date text longer than four characters is parsed as the planned pay date.
                        // Empty text is checked as well, and text of one to four characters skips
                        // the percentage check.
                        if (GridView1.Rows[i].Cells[3].Text.Length > 4)
                        {
                            DateTime paydate;
                            try
                            {
                                paydate = Convert.ToDateTime(GridView1.Rows[i].Cells[3].Text, mg.cu());
                            }
                            catch
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('计划支付日期读取错误。')</script>");
                                return;
                            }
                            // Rows planned before the acceptance date are not checked against the
                            // settlement amount; rows on or after it are.
                            if (paydate >= checkdate)
                            {
                                if (Math.Round((allplanprice * 100 / finalprice), 2) != planpricescale)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('第" + GridView1.Rows[i].Cells[0].Text + "次付款数据不正确。')</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (GridView1.Rows[i].Cells[3].Text.Length == 0)
                            {
                                if (Math.Round((allplanprice * 100 / finalprice), 2) != planpricescale)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('第" + GridView1.Rows[i].Cells[0].Text + "次付款数据不正确。')</script>");
                                    return;
                                }
                            }
                        }
                    }

                    if (!GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text.Equals("100"))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }

                // With no check id loaded by showList, a new record is inserted. Otherwise the
                // existing one is updated, and that call passes only the attachment, state, check
                // date, ids and amount.
                if (string.IsNullOrWhiteSpace(lbCheckappid.Text))
                {
                    trinfo = pmcheckBLL.insPmcheckapp(lbAppiouid.Text, lbTitle.Text, attachment, fileinfo, finalprice, checkdate, state, contractenddate, mg.mgid, mg.mgname);
                }
                else
                {
                    trinfo = pmcheckBLL.updatepmcheckBL(attachment, state, checkdate, lbCheckappid.Text, lbAppiouid.Text, finalprice);

                }

                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

            }

            // The redirect depends on level and application state. cg always goes to the view
            // page. cw and cwgl go to the view or review page for "补录编辑" and "补录待审核", and only
            // cwgl also handles "补录待审批". In any other case the page just re-renders.
            string sapp_state = applicationBLL.getState(lbAppiouid.Text);
            switch (lbState.Text)
            {
                case "cg":
                    Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                    break;
                case "cw":
                    if (sapp_state.Equals("补录编辑"))
                    {
                        Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                    }
                    else
                    {
                        if (sapp_state.Equals("补录待审核"))
                        {
                            Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                        }
                    }
                    break;
                case "cwgl":
                    if (sapp_state.Equals("补录编辑"))
                    {
                        Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                    }
                    else
                    {
                        if (sapp_state.Equals("补录待审核"))
                        {
                            Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                        }
                        else
                        {
                            if (sapp_state.Equals("补录待审批"))
                            {
                                Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + lbAppiouid.Text);
                            }
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// 显示信息
        /// </summary>
        private void showList()
        {
            // Fills the form from the check record for this application if one exists; otherwise
            // only the contract name is loaded as the title.
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                //尚未验收完成，还没有提交的申请
                dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }
            else
            {
                //已经填报的验收申请
                if (ddlState.Items.FindByText("暂未验收") != null)
                {
                    ddlState.Items.Remove("暂未验收");
                }
                lbCheckappid.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString()))
                {
                    // The first four characters are compared with "1900" to recognise the
                    // placeholder date written by btAddNotice.
                    if (dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString().Substring(0, 4).Equals("1900"))
                    {
                        tbCheckdate.Text = "";
                    }
                    else
                    {
                        try
                        {
                            tbCheckdate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                        }
                        catch
                        {
                            tbCheckdate.Text = "";
                        }
                    }
                }
                else
                {
                    tbCheckdate.Text = "";
                }

                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString();
                }
                // The delete button appears only when an attachment name is shown.
                if (string.IsNullOrWhiteSpace(LinkButton1.Text))
                {
                    btDel.Visible = false;
                }
                else
                {
                    btDel.Visible = true;
                }

                tbFinalprice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                // Selects the dropdown item whose text equals the stored state; if none matches,
                // the current selection stays.
                ListItem li = ddlState.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["state"].ToString());
                if (li != null)
                {
                    ddlState.SelectedIndex = ddlState.Items.IndexOf(li);
                }
            }

            // Reached on every path that did not return early, so the plan grid is bound after the
            // header fields.
            viewPrice();
        }

        /// <summary>
        /// 删除已经上传的附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            // The file is looked up under cg\pmcheck below the mapped root and deleted if present.
            // The stored attachment name is then cleared by updating the record with an empty
            // string.
            string filename = lspub.filemappath() + @"cg\pmcheck\" + LinkButton1.Text;
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            trinfo = pmcheckBLL.updatepmcheck("", lbCheckappid.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbFileNameList.Visible = false;
            LinkButton1.Text = "";
            btDel.Visible = false;
        }

        /// <summary>
        /// 点击下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // Downloads the file named by the clicked link's text from the application's folder,
            // which cg_class.GetCgPath resolves from the query string.
            LinkButton lb = (LinkButton)sender;
            if (lb != null)
            {
                lspub.DownFile(cg_class.GetCgPath(Request.QueryString["iouid"]), lb.Text, Page);
            }
        }

        /// <summary>
        /// +1支付申请
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddPay_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }

            DateTime paydate;
            try
            {
                paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }

            // Once the last row reaches 100 percent the plan is closed. A new row's date must also
            // not be earlier than the last row's date (cell 3).
            if (GridView1.Rows.Count > 0)
            {
                if (Convert.ToDouble(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.cu()) >= 100)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款计划已经完成。')</script>");
                    return;
                }
                if (paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[3].Text, mg.cu()))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }

            double planprice = 0;
            try
            {
                planprice = Convert.ToDouble(tbPlanPrice.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额请填入数字')</script>");
                return;
            }


            // Sums the amounts already in the grid, which still shows the rows from before this
            // click.
            double alreadyprice = 0;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                alreadyprice = alreadyprice + Convert.ToDouble(GridView1.Rows[i].Cells[1].Text, mg.cu());
            }

            double finalprice;
            try
            {
                finalprice = Convert.ToDouble(tbFinalprice.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结算金额请填入数字')</script>");
                return;
            }
            if (finalprice <= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入大于0的数字')</script>");
                return;
            }

            // An amount that would exceed the settlement total is cut down to the remainder, an
            // alert shows that remainder, and the cut amount is still saved if it is above zero.
            if (alreadyprice + planprice > finalprice)
            {
                planprice = finalprice - alreadyprice;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次支付不能大于" + planprice.ToString(mg.cu()) + "元')</script>");
                if (planprice <= 0)
                {
                    return;
                }
            }

            // Cumulative percentage to two decimals, for example (800 + 200) × 100 / 1000 = 100.
            double cumulativescale = Math.Round((alreadyprice + planprice) * 100 / finalprice, 2);

            // Row numbers start at 1 and follow the row count; delPayPlan deletes by this number.
            int number = GridView1.Rows.Count + 1;

            trinfo = CgPayPlanBLL.insPayPlan(lbAppiouid.Text, lbTitle.Text, number, planprice, cumulativescale, paydate);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A pay record is created only for the first row, or when the previous last row's cell
            // 4 has text. HtmlDecode followed by Trim makes an empty cell rendered as &nbsp; count
            // as length 0.
            if (!string.IsNullOrWhiteSpace(tbDocId.Text))
            {
                int j = GridView1.Rows.Count;
                int planstate = 0;
                if (j > 0)
                {
                    planstate = HttpUtility.HtmlDecode(GridView1.Rows[GridView1.Rows.Count - 1].Cells[4].Text.Trim()).Trim().Length;
                }
                if (j == 0 || planstate > 0)
                {
                    dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    // Falls back to "常规支付" when the application has no funds value.
                    string funds = "常规支付";
                    if (dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["funds"].ToString()))
                    {
                        funds = dsinfo.ds.Tables[0].Rows[0]["funds"].ToString();
                    }

                    // The planned date, amount and percentage are passed twice, and the record
                    // starts in state "补录编辑".
                    trinfo = payBLL.insPay(lbAppiouid.Text, lbTitle.Text, dsinfo.ds.Tables[0].Rows[0]["department"].ToString(), funds, number, paydate, planprice, cumulativescale, paydate, planprice, cumulativescale, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.mgid, mg.mgname);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }

            viewPrice();
            // The settlement amount is locked once a row exists, so the stored percentages stay
            // consistent with it.
            tbFinalprice.Enabled = false;
        }

        /// <summary>
        /// Binds the plan rows to GridView1. The delete button shows only when rows exist. The
        /// add-row table hides once the last row's cumulative percentage reaches 100, and shows
        /// again when the plan is empty.
        /// </summary>
        private void viewPrice()
        {
            dsinfo = CgPayPlanBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                delPayPlan.Visible = true;
                if (Convert.ToDouble(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1]["cumulativescale"].ToString(), mg.cu()) < 100)
                {
                    tablebAddPrice.Visible = true;
                }
                else
                {
                    tablebAddPrice.Visible = false;
                }
            }
            else
            {
                delPayPlan.Visible = false;
                tablebAddPrice.Visible = true;
            }
        }

        /// <summary>
        /// Removes only the last plan row, by its number in cell 0, first from the plan table and
        /// then from the pay records. The grid is rebound afterwards.
        /// </summary>
        protected void delPayPlan_Click(object sender, EventArgs e)
        {
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            if (GridView1.Rows.Count > 0)
            {
                trinfo = CgPayPlanBLL.delPayPlan(lbAppiouid.Text, GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                trinfo = payBLL.delPayIouid(lbAppiouid.Text, Convert.ToInt16(GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text, mg.cu()));
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                viewPrice();
            }
        }


        /// <summary>
        /// Uploads the acceptance report at once and shows its name. An empty result hides the name
        /// and the delete button.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            LinkButton1.Text = cg_class.uploadfile(FileUpload1, lbAppiouid.Text, FileType);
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
        /// Same as btUpload_Click, but for the change document under the FileTypeChange category.
        /// </summary>
        protected void btUpload2_Click(object sender, EventArgs e)
        {
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            LinkButton2.Text = cg_class.uploadfile(FileUpload2, lbAppiouid.Text, FileTypeChange);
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

        protected void btDel2_Click(object sender, EventArgs e)
        {
            if (!hasRight())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            // Deletes the file from cg\pmprojectchange below the mapped root. The link and buttons
            // are cleared only when that file exists, and no record is updated here.
            string filename = lspub.filemappath() + @"cg\pmprojectchange\" + LinkButton2.Text;
            if (File.Exists(filename))
            {
                File.Delete(filename);
                LinkButton2.Text = "";
                btDel2.Visible = false;
                lbFileNameList2.Visible = false;
            }
        }
    }
}
