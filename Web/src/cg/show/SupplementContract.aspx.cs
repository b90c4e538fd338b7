/*
 * Serves a supplementary-entry contract form keyed by the Iouid query value. Page_Load checks the
 * signed-in user from Session["mg"] against the "采购" and "财务" permission categories, then showList
 * loads the contract row, first creating it from bid-list or application data when none exists.
 * btUpload_Click saves files into the cg/ht folder and lists them ticked in cblFileList;
 * btAddNotice_Click later keeps the ticked names and deletes the unticked files from disk.
 * btAddNotice_Click writes the main and subsidiary contract fields through two updateContract
 * calls, then redirects according to the acceptance choice. lbAppiouid, lbManager, lbManagerName
 * and lbDepartment carry the loaded row's keys across postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace Web.cg.show
{
    public partial class SupplementContract : System.Web.UI.Page
    {
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();

        /// <summary>
        /// dsinfo and trinfo are reassigned by every business call. Each result is checked for a
        /// non-null strException before its ds.Tables[0] is read, and that text is shown in an
        /// alert.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced from Session["mg"] on each load and in showList. Its mgid is the key for the
        /// permission lookups, and mgid and mgname are recorded when showList inserts a contract.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with its default arguments ends the response, so without a session
            // user the cast below is not reached.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //权限检测
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // This first "采购" lookup only checks for a query error. Its rows are not used, because
            // the role is decided by the lookups that follow.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            string strJS = "";
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // A "财务" row gives "cw"; otherwise a "采购" row gives "cg". A user in neither category
            // gets an alert and Response.End, which stops the page. A user in both categories is
            // treated as "cw".
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                strJS = "cw";
            }
            else
            {
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    strJS = "cg";
                }
                else
                {
                    Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    Response.End();
                }
            }

            // Runs on the first load only. On postbacks the control values come back from view
            // state, so showList is not run again and does not overwrite the user's edits.
            if (!this.Page.IsPostBack)
            {
                if (!string.IsNullOrWhiteSpace(strJS))
                {
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // The raw query value becomes the contract key used by showList and by
                            // both button handlers.
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                            showList();
                        }
                        else
                        {
                            // A blank or missing Iouid only registers a client-side alert and
                            // redirect. The server still renders the page, with empty fields.
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            string Conid = lbAppiouid.Text;
            string Conname = tbConname.Text.Trim();
            string Company = tbCompany.Text.Trim();
            string Address = tbAddress.Text.Trim();
            string Tel = tbTel.Text.Trim();
            string Email = tbEmail.Text.Trim();
            string Businesslicense = tbBusinesslicense.Text.Trim();
            string Attachment = "";
            // The mapped root from lspub plus "cg/ht", the same folder btUpload_Click saves into.
            string strAttachment = lspub.filemappath() + "cg/ht";
            // Example: a.pdf ticked, b.pdf unticked and c.pdf ticked give "a.pdf|c.pdf", and b.pdf
            // is deleted; TrimEnd drops the trailing separator. The deletion runs before the
            // checks below, so a later early return still leaves unticked files removed. If the
            // folder is missing, Attachment stays empty.
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(strAttachment))
            {
                for (int a = 0; a < cblFileList.Items.Count; a++)
                {
                    if (cblFileList.Items[a].Selected)
                    {
                        Attachment = Attachment + cblFileList.Items[a].Text + "|";
                    }
                    else
                    {
                        System.IO.File.Delete(strAttachment + "\\" + cblFileList.Items[a].Text);
                    }
                }
                Attachment = Attachment.TrimEnd(new char[] { '|' });
            }
            // The acceptance choice is required; its index also decides the redirect at the end.
            if (rblCheckstate.SelectedIndex < 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确定是否需要验收')</script>");
                return;
            }
            double Price = 0;
            if (String.IsNullOrWhiteSpace(tbPrice.Text))
            {
                tbPrice.Text = "0";
            }
            try
            {
                Price = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            //修改采购主合同
            if (!string.IsNullOrWhiteSpace(Conname))
            {
                // Main contract update keyed by Conid, with manager and department taken from the
                // labels showList filled. A blank Conname stops here, so the subsidiary fields are
                // not saved either.
                trinfo = contractBLL.updateContract(Conname, Company, Address, Tel, Email, Businesslicense, Attachment, rblCheckstate.SelectedValue, Price, lbManager.Text, lbManagerName.Text, "补录编辑", Conid, lbDepartment.Text);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }

            //修改附属合同
            string Conotherid = tbConotherid.Text.Trim();
            string Corporate = tbCorporate.Text.Trim();
            string Consigner = tbConsigner.Text.Trim();
            string Depositbank = tbDepositbank.Text.Trim();
            string Bankaccount = tbBankaccount.Text.Trim();
            string Signname = tbSignname.Text.Trim();
            // A blank box sends 1900-1-1. On reload, showList shows a stored sign date beginning
            // with "1900" as an empty box.
            DateTime Signdate = Convert.ToDateTime("1900-1-1");
            if (!string.IsNullOrWhiteSpace(tbSigndate.Text))
            {
                try
                {
                    Signdate = Convert.ToDateTime(tbSigndate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生效日期格式不正确。')</script>");
                    return;
                }
            }
            // A blank end date also sends 1900-1-1. Unparseable text alerts and returns after the
            // main contract has already been updated.
            DateTime Enddate = Convert.ToDateTime("1900-1-1");

            if (!string.IsNullOrWhiteSpace(tbEnddate.Text.Trim()))
            {
                try
                {
                    Enddate = Convert.ToDateTime(tbEnddate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同结束日期格式不正确。')</script>");
                    return;
                }
            }
            // The subsidiary fields go through the updateContract overload that takes the two
            // dates. lbAppiouid keys the row, and the trimmed contract name is passed again.
            trinfo = contractBLL.updateContract(Conotherid, Corporate, Consigner, Depositbank, Bankaccount, Signname, Signdate, Enddate, lbManager.Text, lbManagerName.Text, "补录编辑", lbAppiouid.Text, tbConname.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Index 0 is the item showList selects for checkstate "是". That choice goes to
            // SupplementPmcheckapp.aspx; the other goes to SupplementPay.aspx, both with the same
            // Iouid.
            if (rblCheckstate.SelectedIndex == 0)
            {
                Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
            }
        }
        #region 载入主表合同信息
        /// <summary>
        /// Fills the form for lbAppiouid. When selectContract finds no row, a contract is inserted
        /// from the bid-list row (title, winner, winning price) or, failing that, from the
        /// application row (title, no winner, price 0), and selectContract runs again so the code
        /// below reads the new row. Any query error shows its text and leaves the form unfilled.
        /// </summary>
        private void showList()
        {
            ///加载管理员所在部门
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //加载修订信息
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string Department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                    string Title = dsinfo.ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                    string Winbider = dsinfo.ds.Tables[0].Rows[0]["winbider"].ToString();
                    string strPrice = dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString();
                    //备用价格
                    double dPrice = 0;
                    if (!string.IsNullOrWhiteSpace(strPrice))
                    {
                        try
                        {
                            dPrice = Convert.ToDouble(strPrice);
                        }
                        catch
                        {
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(strPrice))
                    {
                        try
                        {
                            dPrice = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString());
                        }
                        catch
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('价格格式不正确。')</script>");
                            return;
                        }
                    }
                    //添加缺少的修订信息
                    trinfo = contractBLL.insContract(lbAppiouid.Text, Title, dPrice, Winbider, mg.mgid, mg.mgname, "补录编辑", Department);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string Department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                        string Title = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                        string Winbider = "";
                        double dPrice = 0;
                        //添加缺少的修订信息
                        trinfo = contractBLL.insContract(lbAppiouid.Text, Title, dPrice, Winbider, mg.mgid, mg.mgname, "补录编辑", Department);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                    }
                    else
                    {
                        // No contract, no bid-list row and no application row for this id: nothing
                        // is inserted and the form stays empty.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                        return;
                    }
                }
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // conid is written back into lbAppiouid. The department and manager labels feed
                // the first updateContract call in btAddNotice_Click.
                lbAppiouid.Text = dsinfo.ds.Tables[0].Rows[0]["conid"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbManager.Text = dsinfo.ds.Tables[0].Rows[0]["managerid"].ToString();
                lbManagerName.Text = dsinfo.ds.Tables[0].Rows[0]["managername"].ToString();
                //主合同信息初次赋值
                tbConname.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                tbCompany.Text = dsinfo.ds.Tables[0].Rows[0]["company"].ToString();
                tbAddress.Text = dsinfo.ds.Tables[0].Rows[0]["address"].ToString();
                tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                tbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
                tbBusinesslicense.Text = dsinfo.ds.Tables[0].Rows[0]["businesslicense"].ToString();
                // "a.pdf|c.pdf" becomes two items, both ticked, so saving without changes keeps
                // both files on disk.
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    string[] Img_List = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < Img_List.Length; i++)
                    {
                        cblFileList.Items.Add(Img_List[i]);
                        cblFileList.Items.FindByValue(Img_List[i]).Selected = true;
                    }
                }
                // Exact ordinal match: "是" selects item 0 and "否" selects item 1. Any other value
                // leaves both radios unselected, and btAddNotice_Click then asks for a choice.
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString(), "是", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[0].Selected = true;
                }
                else if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString(), "否", StringComparison.Ordinal))
                {
                    rblCheckstate.Items[1].Selected = true;
                }
                else
                {
                    rblCheckstate.ClearSelection();
                }
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["price"].ToString()))
                {
                    tbPrice.Text = "0";
                }
                else
                {
                    tbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                }
                //附属合同信息初始赋值
                tbConotherid.Text = dsinfo.ds.Tables[0].Rows[0]["conotherid"].ToString();
                tbCorporate.Text = dsinfo.ds.Tables[0].Rows[0]["corporate"].ToString();
                tbConsigner.Text = dsinfo.ds.Tables[0].Rows[0]["consigner"].ToString();
                tbDepositbank.Text = dsinfo.ds.Tables[0].Rows[0]["depositbank"].ToString();
                tbBankaccount.Text = dsinfo.ds.Tables[0].Rows[0]["bankaccount"].ToString();
                tbSignname.Text = dsinfo.ds.Tables[0].Rows[0]["signname"].ToString();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString()))
                {
                    // A date text beginning "1900" is shown empty; other dates are reformatted as
                    // yyyy-MM-dd. A parse failure leaves the box as it was.
                    if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString().Substring(0, 4), "1900", StringComparison.Ordinal))
                    {
                        tbSigndate.Text = "";
                    }
                    else
                    {
                        try
                        {
                            tbSigndate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["signdate"].ToString()).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    tbSigndate.Text = "";
                }
                try
                {
                    // Has no "1900" check. A parse failure, including an empty value, leaves
                    // tbEnddate unchanged.
                    tbEnddate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["enddate"].ToString()).ToString("yyyy-MM-dd");
                }
                catch
                {
                }
            }
        }
        #endregion
        #region "#按钮# 添加凭证"
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // FileName is the client-side file name.
            string Report_name = FileUpload1.FileName;//获取客户端文件名

            publicBLL.Filename(Report_name);

            //IIS服务使用系统用户,对该文件夹必须有"修改"和"读取"权限
            //获取服务器当前日期和用户上传文件名做为文件的新名称
            string strFtpFileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Report_name;

            // The stored name is a 14-digit yyyyMMddHHmmss timestamp, an underscore and the client
            // name, so the same name uploaded in different seconds gives separate files. The
            // folder is created when absent.
            string filePath = lspub.filemappath() + "cg/ht";
            if (!System.IO.Directory.Exists(filePath))
            {
                System.IO.Directory.CreateDirectory(filePath);
            }
            string strImageFileName = filePath + "\\" + strFtpFileName;
            FileUpload1.SaveAs(strImageFileName);

            // The new name is added ticked so btAddNotice_Click keeps it. The file is already on
            // disk before the contract is saved.
            cblFileList.Items.Add(strFtpFileName);
            cblFileList.Items.FindByValue(strFtpFileName).Selected = true;
            lbFileNameList.Visible = true;
        }
        #endregion
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception error = Server.GetLastError();
            // Handles only request-validation failures: it writes a message with a history-back
            // link and clears the error, so no error page follows. Other exceptions are left to
            // normal handling.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<" + "a href=\"javascript:history.back(0);\"" + ">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
    }
}
