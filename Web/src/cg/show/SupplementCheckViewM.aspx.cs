/*
 * Shows one application record, chosen by the Iouid query string, together with its budget lines,
 * bid, contract, inspection rows, payments and review history, and lets a reviewer pass it or send
 * it back. Page_Load checks the session user and a permission lookup, then stores the id in
 * lbAppiouid. viewApp then fills every section by calling the section loaders in turn, and each of
 * them writes into the shared dsinfo field. Attachment lists and the inspection grid stream stored
 * files back as downloads from per-section folders. btSub_Click and btReturnSub_Click write status
 * changes and a review record, then call viewApp again to redisplay the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
namespace Web.cg.show
{
    /// <summary>
    /// The page's fields are recreated on every request. State that must survive a postback is
    /// therefore read back from controls such as lbAppiouid, gvPay and lbCheckState, and from
    /// Session["mg"].
    /// </summary>
    public class SupplementCheckViewM : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlTable tbList;
        protected HyperLink hlPrint;
        protected Label lbTitle;
        /// <summary>
        /// Holds the application id taken from the Iouid query string. Every loader and postback
        /// handler reads the id from here, not from the query string.
        /// </summary>
        protected Label lbAppiouid;
        protected Label lbBudget;
        protected Label lbStaffid;
        protected Label lbStaff;
        protected Label lbApplicationdate;
        protected Label lbBid;
        protected Label lbContract;
        protected Label lbMaintenance;
        protected Label lbFunds;
        protected Label lbInstallment;
        protected Label lbPay;
        protected Label lbState;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected Panel plAppList;
        protected GridView gvAppList;
        protected Button btEditBid;
        protected Label BidTiTle;
        protected Label lbBidagent;
        protected Label lbContacts;
        protected Label lbBidagenttel;
        protected Label lbBidagentemail;
        protected Label lbBidnoticeid;
        protected BulletedList blFujian;
        protected Label lbBidweb;
        protected Label lbBiddatestar;
        protected Label lbBidopendate;
        protected Label lbWinbidnoticeid;
        protected Label lbWinbider;
        protected Label lbWinbidprice;
        protected BulletedList blWinbidnotice;
        protected Label lbWinbiddateend;
        protected Button btEditContact;
        protected Label lbContractTitle;
        protected Label lbOtherid;
        protected Label lbCompany;
        protected Label lbCorporate;
        protected Label lbConsigner;
        protected Label lbAddress;
        protected Label lbTel;
        protected Label lbEmail;
        protected Label lbDepositbank;
        protected Label lbBankaccount;
        protected Label lbBusinesslicense;
        protected BulletedList BulletedList2;
        protected Label lbPrice;
        /// <summary>
        /// Filled from the contract's checkstate column. btSub_Click compares this text with 是 to
        /// choose the status it writes.
        /// </summary>
        protected Label lbCheckState;
        protected Label lbSignname;
        protected Label lbSigndate;
        protected Label lbEnddate;
        protected Button btEditPmCheck;
        protected GridView GridView1;
        protected Button btEditPay;
        /// <summary>
        /// btSub_Click reads the first cell of each bound row back as the key passed to
        /// payBLL.updatepay.
        /// </summary>
        protected GridView gvPay;
        protected DataList dtlCheckList;
        /// <summary>
        /// Panel1 holds the pass and return buttons and Panel2 holds the return-reason form.
        /// viewApp and btReturn_Click switch between them.
        /// </summary>
        protected Panel Panel1;
        protected Button btSub;
        protected Button btReturn;
        protected Panel Panel2;
        protected TextBox tbRetrun;
        protected Button btReturnSub;
        protected RequiredFieldValidator RequiredFieldValidator11;
        protected Button btBack;

        /// <summary>
        /// Runs its checks and loading only on the first request, not on postbacks, so the handlers
        /// depend on control state restored on postback and on lbAppiouid keeping the id. Each
        /// failure path registers an alert script and returns before viewApp runs, leaving the
        /// controls at their markup defaults.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the response, so nothing below runs
                    // without a session user.
                    Response.Redirect("/default.aspx");
                }

                // Page fields are built fresh on every request, so mg must be read from the
                // session here and again in each postback handler that needs the user.
                mg = (GARTATRO.Model.mg)Session["mg"];

                // Any returned row counts as permission. The second argument is the category
                // string the lookup filters by.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    // Every alert on this page uses this page type and the empty key.
                    // ClientScriptManager keeps only the first script registered for a given type
                    // and key, so a second alert in the same request is not emitted.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Zero rows means no permission. The user is sent to application.aspx by script
                // rather than by a server redirect, so the page still renders before the browser
                // navigates.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {  
                        // A missing Iouid and a blank one lead to the same alert and the same
                        // script redirect to Supplement.aspx.
                        if (Request.QueryString["Iouid"] != null)
                        {
                            if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                            {
                                // Storing the id in a label lets later postbacks use it without
                                // the query string.
                                lbAppiouid.Text = Request.QueryString["Iouid"];
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");                                
                                return;
                            }
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");                            
                            return;
                        }
                    
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");                    
                    return;
                }
                // Reached only when the session, permission and id checks have all passed.
                viewApp();
            }
        }
        /// <summary>
        /// 显示申请信息
        /// </summary>
        private void viewApp()
        {
            tbList.Visible = true;
            // Cleared before reloading so that a redisplay after a postback does not append the
            // same attachments again to items restored from the previous request.
            BulletedList1.Items.Clear();
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                // The print link carries the same id, as the query parameter iouid.
                hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names separated by '|'. For example,
                    // "plan.doc|quote.pdf" becomes two list items, plan.doc and quote.pdf. Trim
                    // only strips whitespace at the two ends of the whole value, not around the
                    // separators.
                    string[] fujian = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fujian.Length; i++)
                    {
                        BulletedList1.Items.Add(fujian[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                lbContract.Text = dt.Rows[0]["contract"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbMaintenance.Text = dt.Rows[0]["maintenance"].ToString();
                lbInstallment.Text = dt.Rows[0]["installment"].ToString();
                lbPay.Text = dt.Rows[0]["pay"].ToString();
                lbFunds.Text = dt.Rows[0]["funds"].ToString();

                // A section loader that hits an error registers an alert and returns, but viewApp
                // carries on with the next section.
                showAppList();


                viewbid();
                viewcontract();
                viewPmCheck();
                gvshowpay();
                //显示审核流程
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectList(lbAppiouid.Text));
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The DataList shows the history rows in the order the query returns them.
                dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                dtlCheckList.DataBind();

                // Shows the pass and return buttons and hides the reason form, which also closes
                // the form after btReturn_Click opened it.
                Panel1.Visible = true;
                Panel2.Visible = false;

              
                
            }
        }
        /// <summary>
        /// Streams the clicked application attachment as a download. The file is looked up by its
        /// list text in the cg\application\ folder below the root returned by lspub.filemappath().
        /// The other four download handlers repeat these steps with different folders and source
        /// controls.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string strpath = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string strext = "";
                string strname = BulletedList1.Items[e.Index].Text;
                // The last dot decides the type. For example, "a.b.PDF" gives ".pdf" after ToLower
                // and maps to application/pdf. A name with no dot skips the switch, and strsave
                // stays the empty string.
                int intindex = strname.LastIndexOf(".");
                string strsave = "";
                if (intindex >= 0)
                {
                    strext = strname.Substring(intindex).ToLower();
                    switch (strext)
                    {
                        case ".doc":
                            strsave = "application/msword";
                            break;
                        case ".docx":
                            strsave = "application/msword";
                            break;
                        case ".xls":
                            strsave = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strsave = "application/ms-excel";
                            break;
                        case ".ppt":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strsave = "application/pdf";
                            break;
                        case ".jpg":
                            strsave = "image/jpeg";
                            break;
                        case ".gif":
                            strsave = "image/gif";
                            break;
                        case ".png":
                            strsave = "image/png";
                            break;
                        // Any extension not listed, such as ".zip", is sent as
                        // application/octet-stream.
                        default:
                            strsave = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(strpath, System.IO.FileMode.OpenOrCreate))
                {


                    // The buffered output is cleared first so no page markup comes before the file
                    // bytes. The file name in Content-Disposition is URL-encoded, and the response
                    // charset and encoding are set to GB2312.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strsave;


                    // The whole file is read into one array of fs.Length bytes and written with a
                    // single BinaryWrite.
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops the request, so the page itself is not rendered after the
                    // file.
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // An exception raised while opening or reading the file lands here and registers
                // an alert instead of sending a download.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Handles only request-validation failures, which ASP.NET raises when posted input looks
        /// like markup. It writes a short message with a history-back link and clears the error so
        /// the default error page is not shown. Any other exception is left in place and goes
        /// through the normal error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// Goes back to the list page, SupplementCheckM.aspx.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckM.aspx");
        }
        /// <summary>
        /// 显示预算表
        /// </summary>
        private void showAppList()
        {
            double  dbtotal = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {

                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    dbtotal = dbtotal + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbBudget.Text = dbtotal.ToString();
                gvAppList.DataSource = dsinfo.ds;
                gvAppList.DataBind();
                plAppList.Visible = true;
            }

        }
        /// <summary>
        /// 显示付款记录
        /// </summary>
        private void gvshowpay()
        {
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvPay.DataSource = dsinfo.ds;
            gvPay.DataBind();
        }
        /// <summary>
        /// 显示标表
        /// </summary>
        private void viewbid()
        {
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                BidTiTle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] memberList = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < memberList.Length; i++)
                    {
                        blFujian.Items.Add(memberList[i]);
                    }
                }
                lbBidweb.Text = dt.Rows[0]["bidweb"].ToString();
                lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
                lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
                lbWinbidnoticeid.Text = dt.Rows[0]["winbidnoticeid"].ToString();
                lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString();
                blWinbidnotice.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                {
                    string[] memberList1 = dt.Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < memberList1.Length; i++)
                    {
                        blWinbidnotice.Items.Add(memberList1[i]);

                    }
                }
                lbWinbiddateend.Text = dt.Rows[0]["winbiddateend"].ToString();
            }
        }
        /// <summary>
        /// Same download steps as BulletedList1_Click, reading the clicked blFujian item from the
        /// cg\bid\ folder.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string strpath = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;
            try
            {
                string strext = "";
                string strname = blFujian.Items[e.Index].Text;
                int intindex = strname.LastIndexOf(".");
                string strsave = "";
                if (intindex >= 0)
                {
                    strext = strname.Substring(intindex).ToLower();
                    switch (strext)
                    {
                        case ".doc":
                            strsave = "application/msword";
                            break;
                        case ".docx":
                            strsave = "application/msword";
                            break;
                        case ".xls":
                            strsave = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strsave = "application/ms-excel";
                            break;
                        case ".ppt":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strsave = "application/pdf";
                            break;
                        case ".jpg":
                            strsave = "image/jpeg";
                            break;
                        case ".gif":
                            strsave = "image/gif";
                            break;
                        case ".png":
                            strsave = "image/png";
                            break;
                        default:
                            strsave = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(strpath, System.IO.FileMode.OpenOrCreate))
                {


                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strsave;


                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Same download steps as BulletedList1_Click, reading the clicked blWinbidnotice item from
        /// the cg\winbid\ folder.
        /// </summary>
        protected void blWinbidnotice_Click(object sender, BulletedListEventArgs e)
        {
            string strpath = lspub.filemappath() + "cg\\winbid\\" + blWinbidnotice.Items[e.Index].Text;
            try
            {
                string strext = "";
                string strname = blWinbidnotice.Items[e.Index].Text;
                int intindex = strname.LastIndexOf(".");
                string strsave = "";
                if (intindex >= 0)
                {
                    strext = strname.Substring(intindex).ToLower();
                    switch (strext)
                    {
                        case ".doc":
                            strsave = "application/msword";
                            break;
                        case ".docx":
                            strsave = "application/msword";
                            break;
                        case ".xls":
                            strsave = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strsave = "application/ms-excel";
                            break;
                        case ".ppt":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strsave = "application/pdf";
                            break;
                        case ".jpg":
                            strsave = "image/jpeg";
                            break;
                        case ".gif":
                            strsave = "image/gif";
                            break;
                        case ".png":
                            strsave = "image/png";
                            break;
                        default:
                            strsave = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(strpath, System.IO.FileMode.OpenOrCreate))
                {


                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blWinbidnotice.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strsave;


                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// 显示合同
        /// </summary>
        private void viewcontract()
        {
            dsinfo = contractBLL.selectContract(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbContractTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbCorporate.Text = dt.Rows[0]["corporate"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                lbCheckState.Text = dt.Rows[0]["checkstate"].ToString();
                BulletedList2.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] memberList1 = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < memberList1.Length; i++)
                    {
                        BulletedList2.Items.Add(memberList1[i]);

                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();

            }
        }
        /// <summary>
        /// Same download steps as BulletedList1_Click, reading the clicked BulletedList2 item from
        /// the cg\ht\ folder.
        /// </summary>
        protected void blFujianContract_Click(object sender, BulletedListEventArgs e)
        {
            string strpath = lspub.filemappath() + "cg\\ht\\" + BulletedList2.Items[e.Index].Text;
            try
            {
                string strext = "";
                string strname = BulletedList2.Items[e.Index].Text;
                int intindex = strname.LastIndexOf(".");
                string strsave = "";
                if (intindex >= 0)
                {
                    strext = strname.Substring(intindex).ToLower();
                    switch (strext)
                    {
                        case ".doc":
                            strsave = "application/msword";
                            break;
                        case ".docx":
                            strsave = "application/msword";
                            break;
                        case ".xls":
                            strsave = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strsave = "application/ms-excel";
                            break;
                        case ".ppt":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strsave = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strsave = "application/pdf";
                            break;
                        case ".jpg":
                            strsave = "image/jpeg";
                            break;
                        case ".gif":
                            strsave = "image/gif";
                            break;
                        case ".png":
                            strsave = "image/png";
                            break;
                        default:
                            strsave = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(strpath, System.IO.FileMode.OpenOrCreate))
                {


                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList2.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strsave;


                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Binds the rows returned by pmcheckBLL.selectpmcheck_iouid into GridView1 without
        /// checking the row count. GridView1_SelectedIndexChanging serves each row's file.
        /// </summary>
        private void viewPmCheck()
        {
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// Serves the file named by the LinkButton1 control in the third cell (index 2) of the row
        /// being selected, reading it from the cg\pmcheck\ folder. If that cell has no LinkButton1,
        /// FindControl returns null and nothing happens. Otherwise the download follows the same
        /// steps as the list handlers.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbl = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[2].FindControl("LinkButton1");
            if (lbl != null)
            {
                string strpath = lspub.filemappath() + "cg\\pmcheck\\" + lbl.Text;
                try
                {
                    string strext = "";
                    string strname = lbl.Text;
                    int intindex = strname.LastIndexOf(".");
                    string strsave = "";
                    if (intindex >= 0)
                    {
                        strext = strname.Substring(intindex).ToLower();
                        switch (strext)
                        {
                            case ".doc":
                                strsave = "application/msword";
                                break;
                            case ".docx":
                                strsave = "application/msword";
                                break;
                            case ".xls":
                                strsave = "application/ms-excel";
                                break;
                            case ".xlsx":
                                strsave = "application/ms-excel";
                                break;
                            case ".ppt":
                                strsave = "application/vnd.ms-powerpoint";
                                break;
                            case ".pptx":
                                strsave = "application/vnd.ms-powerpoint";
                                break;
                            case ".pdf":
                                strsave = "application/pdf";
                                break;
                            case ".jpg":
                                strsave = "image/jpeg";
                                break;
                            case ".gif":
                                strsave = "image/gif";
                                break;
                            case ".png":
                                strsave = "image/png";
                                break;
                            default:
                                strsave = "application/octet-stream";
                                break;
                        }
                    }
                    using (System.IO.FileStream fs = new System.IO.FileStream(strpath, System.IO.FileMode.OpenOrCreate))
                    {


                        Response.Clear();
                        Response.Buffer = true;
                        Response.Charset = "GB2312";
                        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lbl.Text));
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        Response.ContentType = strsave;


                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, (int)fs.Length);
                        Response.BinaryWrite(bytes);
                        Response.Flush();
                        Response.End();

                        fs.Close();
                        fs.Dispose();
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                }
            }
        }
        /// <summary>
        /// One handler for the four edit buttons, told apart by control ID. Each button goes to its
        /// own editing page with the same Iouid; for example, btEditPay with id 42 goes to
        /// SupplementPay.aspx?Iouid=42. An ID not listed returns without navigating.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (bt != null)
            {
                switch (bt.ID)
                {
                    case "btEditBid":
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact":
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck":
                        Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPay":
                        Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    default:
                        return;
                }
            }
        }
        /// <summary>
        /// Passes the review in order: it sets the bid list status, then the contract and
        /// application status, then marks every payment row in gvPay with 完成. It then writes a 复核通过
        /// review record under the session user and redisplays the page. These are separate calls;
        /// when one reports strException the method alerts and returns, and the updates already
        /// made are not undone.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, "签订合同");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The contract and the application both get 验收合格 when lbCheckState reads exactly 是,
            // otherwise 合同签订. The comparison is ordinal, so text with surrounding spaces does not
            // count as a match.
            string strstate = "合同签订";
            if (string.Equals(lbCheckState.Text, "是", StringComparison.Ordinal))
            {
                strstate = "验收合格";
            }
            trinfo = contractBLL.updatecontract(lbAppiouid.Text, strstate);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, strstate);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //付款变为完成
            for (int i = 0; i < gvPay.Rows.Count; i++)
            {
                // The rows are those gvPay held when the page was last rendered, restored on
                // postback. With no payment rows the loop does nothing. A failure on one row stops
                // the loop, and the rows before it stay updated.
                trinfo = payBLL.updatepay(gvPay.Rows[i].Cells[0].Text, "完成");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // The review record stores the id, the session user's id and name, the role string
            // 复核人员, the result 复核通过 and an empty reason.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "复核人员", "复核通过", ""));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reloading shows the new states and history, and viewApp also switches the display
            // back to Panel1.
            viewApp();
        }
        /// <summary>
        /// Only swaps the panels to expose the reason box; nothing is saved until btReturnSub_Click
        /// runs.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            Panel2.Visible = true;
        }
        /// <summary>
        /// Sends the application back. After validating the reason, it sets the application status
        /// to 复核退回, writes a review record holding the trimmed reason, and redisplays the page.
        /// Unlike btSub_Click, it leaves the bid, contract and payment records unchanged.
        /// </summary>
        protected void btReturnSub_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbRetrun.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写退回原因。')</script>");
                return;
            }
            // The limit is checked on the untrimmed text. For example, 195 characters plus 10
            // trailing spaces (205 in total) are rejected, even though only the 195 would be
            // stored.
            if (tbRetrun.Text.Length > 200)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('退回原因限定200字以内。')</script>");
                return;
            }
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "复核退回");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "复核人员", "复核退回", tbRetrun.Text.Trim()));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewApp();
        }
        /// <summary>
        /// The business-layer objects below are created anew with each page instance, like every
        /// other field here.
        /// </summary>
        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holder for every query method. Each call overwrites it, so its contents
        /// are only valid until the next query call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result holder for the update and insert calls in btSub_Click and btReturnSub_Click. Its
        /// strException is checked after every call.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Provides filemappath(), the root folder to which the download handlers append their cg\
        /// subfolder and the file name.
        /// </summary>
        lspublic lspub = new lspublic();
        /// <summary>
        /// Placeholder that is replaced from Session["mg"] in Page_Load and in the postback
        /// handlers that need the user.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
    }
}
