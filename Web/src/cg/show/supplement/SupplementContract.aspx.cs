/*
 * Runs the page where a supplementary contract is edited for the record named by the Iouid query
 * value, together with its payment plan and attachments. Page_Load checks the session user and a
 * permission level, keeps that level in lbState and the record key in lbAppiouid, and on the first
 * request calls showList. showList loads the contract row, or creates one from bid or application
 * data, fills the form and then calls viewPrice to bind the plan grid. btAddPay and delPayPlan add
 * or remove plan rows and rebind the grid, while btAddNotice checks the form against that grid,
 * saves the contract in two updates, keeps or deletes attachments and redirects by role and record
 * state. The handlers share the labels as page state and reuse the dsinfo, trinfo and mg fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Web.cg.show.supplement
{
    public partial class SupplementContract : System.Web.UI.Page
    {
        #region
        /// <summary>
        /// Helper used for attachment upload and deletion; both calls pass the record key and
        /// FileType.
        /// </summary>
        cg_class cg_class = new cg_class();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// dsinfo holds the latest query result and trinfo the latest write result; a non-null
        /// strException in either means the call failed, and every caller shows it and stops.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo(); GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Session user, reloaded from Session by the handlers that parse input; its cu() is the
        /// format provider used for every number and date conversion here.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        /// <summary>
        /// File type code passed to every upload call on this page.
        /// </summary>
        string FileType = "ht";
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 判断权限
            // Without a session user the request is sent to the start page before any permission
            // query runs.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
            //判断是否是采购中心员工
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            // A failed permission query ends the response here, so nothing below runs for that
            // request.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // Categories are tried in order and the first one with rows wins: the first sets cwgl,
            // the second cw, the third cg.
            string sname;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                sname = "cwgl";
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
                    sname = "cw";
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
                        sname = "cg";
                    }
                    else
                    {
                        // None of the three categories matched; the explicit return also lets the
                        // compiler treat sname as assigned on every path that reaches the check
                        // below.
                        Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        Response.End();
                        return;
                    }
                }
            }
            #endregion

            if (!string.IsNullOrWhiteSpace(sname))
            {
                // Only the first request reads the query string; postbacks take the level and key
                // from the labels set here.
                if (!IsPostBack)
                {
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                    {
                        // lbState keeps the level code that btAddNotice switches on when choosing
                        // where to redirect.
                        lbState.Text = sname;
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

        #region 更新合同信息
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            #region 判断录入合同文本信息是否完整

            // The acceptance choice decides both which checks apply below and where the page
            // redirects after saving.
            if (rblCheckstate.SelectedIndex < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请确定是否需要验收')</script>");
                return;
            }
            // For the second option the plan must exist and its last row's cumulative cell must
            // read exactly "100"; the comparison is on text, so "100.00" would not pass.
            if (rblCheckstate.Items[1].Selected)
            {
                if (GridView1.Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请按合同约定录入付款计划。')</script>");
                    return;
                }
                else
                {
                    //判断付款比例之和是否为100
                    if (GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text != "100")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划录入不完整。')</script>");
                        return;
                    }
                }
            }



            if (string.IsNullOrWhiteSpace(tbPrice.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入合同金额。')</script>");
                return;
            }
            double pr;
            try
            {
                // Parsed with the user's culture; any parse failure only shows an alert and leaves
                // the record unchanged.
                pr = Convert.ToDouble(tbPrice.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            if (pr < 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同金额不能小于0。')</script>");
                return;
            }

            // A zero price skips the plan check, which also keeps the division below away from
            // zero.
            if (pr > 0)
            {
                //判断付款总金额是否为合同总价
                double ypay = 0;
                // Keeps a running total of the amount column and requires each row's cumulative
                // cell to equal it as a percentage of the price, rounded to 2 places. Example:
                // price 1000 with rows 300 and 700 gives 30 then 100; a row showing 35 stops the
                // save and names that row's sequence number.
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    try
                    {
                        ypay = Convert.ToDouble(GridView1.Rows[j].Cells[1].Text, mg.cu()) + ypay;
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取付款金额有误。')</script>");
                        return;
                    }
                    try
                    {
                        if (Math.Round((ypay * 100 / pr), 2) != Convert.ToDouble(GridView1.Rows[j].Cells[2].Text, mg.cu()))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('第" + GridView1.Rows[j].Cells[0].Text + "次付款数据不正确。')</script>");
                            return;
                        }
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划数据不规范。')</script>");
                        return;
                    }
                }

            }
            // First of two updates: company, contact, acceptance choice and price, with the record
            // state "补录编辑". It is saved before attachments and dates are handled, so a later date
            // error leaves this update in place.
            trinfo = contractBLL.updateContract(lbTitle.Text, tbCompany.Text.Trim(), tbLiaison.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbBusinesslicense.Text.Trim(), "", rblCheckstate.SelectedValue, pr, lbManager.Text, lbManagerName.Text, "补录编辑", lbAppiouid.Text, lbDepartment.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            #endregion

            #region 上传合同附件
            string satt = "";
            // The chosen file is uploaded here only when the list is still empty; otherwise files
            // must be added with btUpload first.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                cg_class.uploadfile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);

            }
            // Checked items are joined into satt and unchecked ones are deleted from storage.
            // Example: a.pdf checked, b.pdf unchecked, c.pdf checked gives "a.pdf|c.pdf" and b.pdf
            // is removed.
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        satt = satt + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        cg_class.delFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                    }
                }
                satt = satt.TrimEnd(new[] { '|' });
            }
            #endregion
            #region 更新合同补充信息
            // The DateTime.Now defaults are never sent; a blank field leaves its string empty.
            DateTime Dsigndate = DateTime.Now, Denddate = DateTime.Now;
            string Ssigndate = "", Senddate = "";
            if (!string.IsNullOrWhiteSpace(tbSigndate.Text))
            {
                try
                {
                    Dsigndate = Convert.ToDateTime(tbSigndate.Text.Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                    return;
                }
                // The parsed date is written back as text in the user's culture, so any accepted
                // input is stored in one format.
                Ssigndate = Dsigndate.ToString(mg.cu());
            }
            if (!string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                try
                {
                    Denddate = Convert.ToDateTime(tbEnddate.Text.Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
                Senddate = Denddate.ToString(mg.cu());
            }


            // Second update: bank, signer and date fields plus the attachment list, again with the
            // state "补录编辑".
            trinfo = contractBLL.updateContract(tbConotherid.Text.Trim(), tbConsigner.Text.Trim(), tbDepositbank.Text.Trim(), tbBankaccount.Text.Trim(), tbSignname.Text.Trim(), Ssigndate, Senddate, lbManager.Text, lbManagerName.Text, "补录编辑", lbAppiouid.Text, lbTitle.Text, satt);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            #endregion

            // Index 0 is the option showList selects for a stored checkstate of "是".
            if (rblCheckstate.SelectedIndex == 0)//无需验收
            {
                //跳转到无需验收签！
                Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                // The state is read after both updates. cg always goes to SupplementView; cw goes
                // to SupplementView for "补录编辑" and SupplementCheckView for "补录待审核"; cwgl also
                // sends "补录待审批" to SupplementCheckViewM. Any other state makes no redirect and the
                // page renders again.
                string strAppState = applicationBLL.getState(lbAppiouid.Text);
                switch (lbState.Text)
                {
                    case "cg":
                        Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "cw":
                        switch (strAppState)
                        {
                            case "补录编辑":
                                Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                                break;
                            case "补录待审核":
                                Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                                break;
                        }
                        break;
                    case "cwgl":
                        switch (strAppState)
                        {
                            case "补录编辑":
                                Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                                break;
                            case "补录待审核":
                                Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                                break;
                            case "补录待审批":
                                Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + lbAppiouid.Text);
                                break;
                        }

                        break;
                }
            }
        }

        #endregion

        #region 显示列表

        /// <summary>
        /// Fills every form field from the contract row for lbAppiouid and then binds the payment
        /// plan.
        /// </summary>
        private void showList()
        {
            #region 判断是否具有管理权限

            // Checked again because this method reads mg.cu() and mg.mgid before any handler has
            // reloaded mg.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];

            #endregion
            #region 显示合同列表
            //读取合同情况
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no contract row yet, one is created first: from the first bid list row (winner
            // and winning price) when there is one, else from the application (title and
            // department, empty winner, price 0). Either way the row is read back so the code
            // below always reads a contract row.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;

                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string ldname = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                    string conname = dsinfo.ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                    string wname = dsinfo.ds.Tables[0].Rows[0]["winbider"].ToString();
                    string wprice_X = dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString();
                    double wprice = 0;
                    // An empty price becomes 0; a price that cannot be parsed stops at the second
                    // conversion with an alert, before any insert.
                    if (!string.IsNullOrWhiteSpace(wprice_X))
                    {
                        try
                        {
                            wprice = Convert.ToDouble(wprice_X, mg.cu());
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        wprice = string.IsNullOrWhiteSpace(wprice_X) ? 0 : Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString(), mg.cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('价格格式不正确。')</script>");
                        return;
                    }
                    // The new row starts in state "补录编辑" with the current user as manager.
                    trinfo = contractBLL.InsContract(lbAppiouid.Text, conname, wprice, wname, mg.mgid, mg.mgname, "补录编辑", ldname);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;

                    }
                    //获取合同信息
                    dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    //从采购申请信息中查询合同标题和部门
                    dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string ldname = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                        string conname = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                        string wname = "";
                        double wprice = 0;
                        // The application path always inserts price 0, so the form opens with a
                        // zero price that must be replaced before a plan can be added.
                        trinfo = contractBLL.InsContract(lbAppiouid.Text, conname, wprice, wname, mg.mgid, mg.mgname, "补录编辑", ldname);
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;

                        }
                        //获取合同信息
                        dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                    }
                    else
                    {
                        // Neither a bid nor an application row exists, so no contract can be built
                        // and the form stays empty.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询数据异常。')</script>");
                        return;
                    }
                }
            }


            // The key label is replaced by the contract's conid value, and every later save,
            // upload and plan call uses it.
            lbAppiouid.Text = dsinfo.ds.Tables[0].Rows[0]["conid"].ToString();

            lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
            tbLiaison.Text = dsinfo.ds.Tables[0].Rows[0]["liaison"].ToString();
            lbManager.Text = dsinfo.ds.Tables[0].Rows[0]["managerid"].ToString();
            lbManagerName.Text = dsinfo.ds.Tables[0].Rows[0]["managername"].ToString(); 
            lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
            lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
            tbCompany.Text = dsinfo.ds.Tables[0].Rows[0]["company"].ToString();
            tbAddress.Text = dsinfo.ds.Tables[0].Rows[0]["address"].ToString();
            tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
            tbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
            tbBusinesslicense.Text = dsinfo.ds.Tables[0].Rows[0]["businesslicense"].ToString();


            // Cleared first so a reload never repeats items.
            cblFileList.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                // The stored list uses the same '|' separator that btAddNotice writes; each name
                // is added checked, so saving without changes keeps every file.
                string[] fname = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

                for (int j = 0; j < fname.Length; j++)
                {
                    cblFileList.Items.Add(fname[j]);
                    cblFileList.Items.FindByValue(fname[j]).Selected = true;
                }
            }
            // "是" selects the first option, "否" the second, and any other value leaves both
            // unselected so btAddNotice will ask for a choice.
            if (dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString() == "是")
            {
                rblCheckstate.Items[0].Selected = true;
            }
            else if (dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString() == "否")
            {
                rblCheckstate.Items[1].Selected = true;
            }
            else
            {
                rblCheckstate.ClearSelection();
            }
            tbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
            tbConotherid.Text = dsinfo.ds.Tables[0].Rows[0]["conotherid"].ToString();
            tbConsigner.Text = dsinfo.ds.Tables[0].Rows[0]["consigner"].ToString();
            tbDepositbank.Text = dsinfo.ds.Tables[0].Rows[0]["depositbank"].ToString();
            tbBankaccount.Text = dsinfo.ds.Tables[0].Rows[0]["bankaccount"].ToString();
            tbSignname.Text = dsinfo.ds.Tables[0].Rows[0]["signname"].ToString();
            tbSigndate.Text = dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString();
            tbEnddate.Text = dsinfo.ds.Tables[0].Rows[0]["enddate"].ToString();
            #endregion

            #region 显示付款计划
            // Runs last so the grid matches the contract shown.
            viewPrice();
            #endregion
        }

        #endregion

        /// <summary>
        /// Uploads straight away and shows the file list label once it has any entry.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            cg_class.uploadfile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            if (cblFileList.Items.Count>0)
            {
                lbFileNameList.Visible = true;
            }
        }

        #region 增加付款计划

        /// <summary>
        /// Appends one row to the payment plan, optionally with a payment document, and rebinds the
        /// grid. The grid rows are read as sequence number, amount, cumulative percentage and date
        /// in cells 0 to 3, with the document column in cell 4.
        /// </summary>
        protected void btAddPay_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The acceptance choice must be made before planning payments.
            if (rblCheckstate.SelectedItem == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择是否验收。')</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(tbPayDate.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入付款日期')</script>");
                return;
            }
            DateTime paydate;
            try
            {
                paydate = Convert.ToDateTime(tbPayDate.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款日期格式不正确。')</script>");
                return;
            }




            // The grid still shows the rows bound before this postback, so the last row is the
            // latest plan entry: a plan already at 100 or more is closed, and a new date may not
            // be earlier than the latest one.
            if (GridView1.Rows.Count > 0)
            {
                if (Convert.ToDouble(GridView1.Rows[GridView1.Rows.Count - 1].Cells[2].Text, mg.cu()) >= 100)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划已经完成。')</script>");
                    return;
                }
                else if (paydate < Convert.ToDateTime(GridView1.Rows[GridView1.Rows.Count - 1].Cells[3].Text, mg.cu()))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付日期不能小于上次支付日期')</script>");
                    return;
                }
            }
            double d;
            try
            {
                // A blank amount fails this conversion and is reported as not numeric.
                d = Convert.ToDouble(tbPlanPrice.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款金额请填入数字')</script>");
                return;
            }

            #region 计算本次支付金额
            // Sum of the amounts already planned, taken from the amount column.
            double yp = 0;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                yp = yp + Convert.ToDouble(GridView1.Rows[i].Cells[1].Text, mg.cu());
            }
            double tp;//合同总价
            try
            {
                tp = Convert.ToDouble(tbPrice.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额请填入数字')</script>");
                return;
            }
            // The price must be positive, which also keeps the percentage division below from
            // dividing by zero.
            if (tp <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入大于0的数字')</script>");
                return;
            }
            // An amount that would exceed the price is cut to the rest and the row is still
            // inserted with a warning. Example: price 1000, planned 800, entered 300 gives 200 and
            // the alert names 200.
            if (yp + d > tp)
            {
                d = tp - yp;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次支付不能大于" + d.ToString(mg.cu()) + "元')</script>");
            }
            #endregion
            // Cumulative percentage after this row, rounded to 2 places; in the example (800 +
            // 200) * 100 / 1000 gives 100.
            double d2 = Math.Round((yp + d) * 100 / tp, 2);
            // Sequence numbers run 1, 2, 3 and so on, taken from the row count before this insert.
            int slnum = GridView1.Rows.Count + 1;
            trinfo = CgPayPlanBLL.insPayPlan(lbAppiouid.Text, lbTitle.Text, slnum, d, d2, paydate);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            #region 填写付款单编号后添加到付款列表
            // A payment document is written only when a document number is entered.
            if (!string.IsNullOrWhiteSpace(tbDocId.Text))
            {
                int iRows = GridView1.Rows.Count;
                int lzpayrid = 0;
                if (iRows > 0)
                {
                    // An empty GridView cell renders as a non-breaking space entity; decoding and
                    // trimming turns it into length 0, so this reads whether the latest row
                    // already has a document value.
                    lzpayrid = HttpUtility.HtmlDecode(GridView1.Rows[GridView1.Rows.Count - 1].Cells[4].Text.Trim()).Trim().Length;
                }
                // A document is written when there are no earlier rows or when the latest earlier
                // row has one; otherwise only the plan row is added.
                if (iRows == 0 || lzpayrid > 0)
                {
                    dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // The application's funds value names the payment, with "常规支付" as the default
                    // when it is missing or blank.
                    string lzpay_name = "常规支付";
                    if (dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["funds"].ToString()))
                    {
                        lzpay_name = dsinfo.ds.Tables[0].Rows[0]["funds"].ToString();
                    }
                    // The planned date, amount and percentage are passed twice, as both the
                    // planned and the paid values, and the document starts in state "补录编辑".
                    trinfo = payBLL.insPay(lbAppiouid.Text, lbTitle.Text, lbDepartment.Text, lzpay_name, slnum, paydate, d, d2, paydate, d, d2, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.mgid, mg.mgname);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            #endregion


            // Rebinding shows the new row and updates the button and add-table visibility.
            viewPrice();
        }
        #endregion

        #region 显示付款记录
        /// <summary>
        /// Binds the plan rows for the current key to the grid; the delete button shows only when
        /// rows exist, and the add table stays visible while the last row's cumulativescale is
        /// below 100.
        /// </summary>
        private void viewPrice()
        {
            // On a failed query the grid keeps its old rows and the visibility is not changed.
            dsinfo = CgPayPlanBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
        #endregion
        #region 删除该付款计划
        /// <summary>
        /// Only the last row can be deleted: its plan entry by its sequence number, then the
        /// payment document with the same number. Repeated clicks remove rows from the end, so the
        /// remaining sequence numbers stay contiguous.
        /// </summary>
        protected void delPayPlan_Click(object sender, EventArgs e)
        {
            if (GridView1.Rows.Count > 0)
            {
                // If this delete fails nothing else is removed; if the document delete below
                // fails, the plan row is already gone but the grid is not rebound.
                trinfo = CgPayPlanBLL.delPayPlan(lbAppiouid.Text, GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }


                //删除单据信息
                trinfo = payBLL.delPayIouid(lbAppiouid.Text, Convert.ToInt16(GridView1.Rows[GridView1.Rows.Count - 1].Cells[0].Text, mg.cu()));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                viewPrice();
            }
        }
        #endregion
    }
}
