/*
 * Shows one procurement application's supplement record as read-only details for a user who has a
 * session and holds the procurement permission, and lets that user download its attachments, open
 * the edit pages or submit the record for review. Page_Load checks the session and permission,
 * takes the application id from the "Iouid" query string into lbAppiouid, and calls viewApp.
 * viewApp fills the header fields and then calls showAppList, viewbid, viewcontract, viewPmCheck
 * and gvshowpay, followed by the review-history query. Every later handler reads the id back from
 * lbAppiouid. Each query overwrites the shared dsinfo field, so a method must use a result before
 * it calls the next query. Each of the five download handlers turns a listed file name into a path
 * inside one fixed folder through attachmentPath and writes the file's bytes to the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

namespace Web.cg.show
{
    public partial class SupplementView : System.Web.UI.Page
    {
        /// <summary>
        /// Business object for the supplement review records. viewApp reads the review history
        /// through SelectList, and btSub_Click adds a new entry through Ins.
        /// </summary>
        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();

        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holder that every query on the page overwrites. A non-null strException
        /// marks a failure, and otherwise ds.Tables[0] holds the rows. Its contents are valid only
        /// until the next query runs.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result of the two writes in btSub_Click, checked through strException in the same way as
        /// dsinfo.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Supplies the physical root directory through filemappath, which attachmentPath uses to
        /// build download paths.
        /// </summary>
        lspublic lspub = new lspublic();
        /// <summary>
        /// Current user taken from Session["mg"]. mgid is used for the permission check, and mgid
        /// and mgname are recorded in the review entry that btSub_Click inserts.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session sends the user to the site root. Response.Redirect(string) ends
            // the request, so the cast below only runs when a session object exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //检查授权
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // A query error is shown as a lack of management rights and the request ends, so a
            // failed lookup never reaches the data.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            else
            {

                // Permission depends only on whether the lookup returns at least one row for this
                // user and the procurement category. An empty result ends the request with a "no
                // query permission" alert.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {//判断是否有权限
                    // The record loads only on the first GET. Postback handlers depend on
                    // lbAppiouid still holding the id that was set here.
                    if (!Page.IsPostBack)
                    {
                        // A missing Iouid and a blank or whitespace-only Iouid both register an
                        // alert that sends the browser back to Supplement.aspx, and the method
                        // returns before viewApp, so nothing is loaded.
                        if (Request.QueryString["Iouid"] != null)
                        {
                            if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                            {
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

                        viewApp();
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Fills the whole page for the application id in lbAppiouid. It runs on the first load and
        /// again after btSub_Click, so every list it fills is cleared first and items do not pile
        /// up.
        /// </summary>
        private void viewApp()
        {
            tbList.Visible = true;

            // Cleared before refilling, so the second call from btSub_Click does not append the
            // attachment names a second time.
            BulletedList1.Items.Clear();

            //显示申请
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // If no application row matches the id, the page stays blank and none of the
                // section loaders or the review history run.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // dtF keeps a reference to this table. The section loaders below replace
                    // dsinfo, and the header fields are read before they are called.
                    DataTable dtF = dsinfo.ds.Tables[0];

                    lbStaffid.Text = dtF.Rows[0]["staffid"].ToString();
                    lbStaff.Text = dtF.Rows[0]["staff"].ToString();
                    lbApplicationdate.Text = dtF.Rows[0]["applicationdate"].ToString();
                    lbState.Text = dtF.Rows[0]["state"].ToString();

                    lbTitle.Text = dtF.Rows[0]["title"].ToString();

                    hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;

                    if (!string.IsNullOrWhiteSpace(dtF.Rows[0]["attachment"].ToString()))//附件
                    {
                        lbFujian.Visible = true;
                        // The attachment column holds file names joined by '|'. For example, "
                        // a.doc|b.pdf " is trimmed and split into "a.doc" and "b.pdf", which
                        // become two list items. An empty segment, as in "a||b", becomes an empty
                        // item.
                        string[] apps = dtF.Rows[0]["attachment"].ToString().Trim().Split(('|'));
                        for (int i = 0; i < apps.Length; i++)
                        {
                            BulletedList1.Items.Add(apps[i]);
                        }
                    }
                    else
                    {
                        lbFujian.Visible = false;
                    }

                    lbContract.Text = dtF.Rows[0]["contract"].ToString();

                    lbBid.Text = dtF.Rows[0]["bid"].ToString();

                    lbMaintenance.Text = dtF.Rows[0]["maintenance"].ToString();

                    lbInstallment.Text = dtF.Rows[0]["installment"].ToString();

                    lbPay.Text = dtF.Rows[0]["pay"].ToString();

                    // The four edit buttons and the submit button appear only when the state is
                    // exactly "补录编辑" or "补录退回", compared case-sensitively. Any other state,
                    // including the one btSub_Click sets, hides them.
                    if (string.Equals(dtF.Rows[0]["state"].ToString(), "补录编辑") || string.Equals(dtF.Rows[0]["state"].ToString(), "补录退回"))
                    {
                        btEditBid.Visible = true;
                        btEditContact.Visible = true;
                        btEditPmCheck.Visible = true;
                        btEditPay.Visible = true;
                        btSub.Visible = true;
                    }
                    else
                    {
                        btEditBid.Visible = false;
                        btEditContact.Visible = false;
                        btEditPmCheck.Visible = false;
                        btEditPay.Visible = false;
                        btSub.Visible = false;
                    }

                    //显示采购清单
                    showAppList();

                    //显示中标通知
                    viewbid();

                    viewcontract();

                    viewPmCheck();

                    gvshowpay();

                    //审核流程
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectList(lbAppiouid.Text));
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    }
                    else
                    {
                        dtlCheckList.DataSource = dsinfo.ds.Tables[0];
                        dtlCheckList.DataBind();
                    }
                }
            }
        }

        /// <summary>
        /// 项目背景附件文件
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            //根据链接文件名获得物理服务器上的文件路径   
            try
            {
                // Resolves the clicked name under the application attachment folder. A name that
                // escapes that folder makes attachmentPath throw, and the catch below reports the
                // download as failed.
                string filepath = attachmentPath("cg\\application\\", BulletedList1.Items[e.Index].Text);
                string kzm = "";
                string s = BulletedList1.Items[e.Index].Text;
                // The content type comes from the text after the last dot, in lower case. For
                // example, "plan.v2.PDF" gives ".pdf" and therefore "application/pdf". An unknown
                // extension gives "application/octet-stream". A name with no dot leaves the type
                // as an empty string.
                int index = s.LastIndexOf(".");
                string ContentType = "";
                if (index >= 0)
                {
                    kzm = s.Substring(index).ToLower();
                    switch (kzm)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }

                using (System.IO.FileStream files = new System.IO.FileStream(filepath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";

                    // The file name is URL-encoded so that non-ASCII names fit in the header.
                    // HttpUtility.UrlEncode turns spaces into '+'.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;

                    // Reads the whole file into one buffer sized from its length and sends it as
                    // the response body.
                    byte[] btFile = new byte[files.Length];
                    files.Read(btFile, 0, (int)files.Length);
                    Response.BinaryWrite(btFile);

                    Response.Flush();

                    // Ends the request so that the page's own HTML is not appended to the file
                    // bytes.
                    Response.End();

                    files.Close();
                    files.Dispose();
                }


            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }


        }

        /// <summary>
        /// 取得附件在指定目录下的完整路径，文件须位于该目录内
        /// </summary>
        private string attachmentPath(string folder, string name)
        {
            // GetFullPath normalises the folder and the combined path, which resolves any ".."
            // segments before the prefix check. The folder arguments passed by this page all end
            // with a backslash, so the prefix comparison includes the separator.
            string dir = System.IO.Path.GetFullPath(lspub.filemappath() + folder);
            string full = System.IO.Path.GetFullPath(dir + name);
            // The resolved path must start with the folder, compared case-insensitively, and must
            // be longer than it. For example, with dir "D:\root\cg\bid\", the name "..\x.doc"
            // resolves to "D:\root\cg\x.doc" and is rejected. An empty name resolves to dir itself
            // and is also rejected.
            if (!full.StartsWith(dir, StringComparison.OrdinalIgnoreCase) || full.Length == dir.Length)
            {
                throw new UnauthorizedAccessException();
            }
            return full;
        }

        /// <summary>
        /// Handles only request-validation errors. It writes a short message with a back link and
        /// clears the error so the normal error handling is skipped. Any other exception is left as
        /// it is.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();

            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");

                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }

        /// <summary>
        /// 显示申请清单
        /// </summary>
        private void showAppList()
        {
            // Accumulates the budget as a double across every row of the list.
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                    }

                    // Shown in the default double format. When there are no rows, lbBudget and the
                    // list panel keep their previous state.
                    lbBudget.Text = total.ToString();//总预算

                    gvAppList.DataSource = dsinfo.ds;
                    gvAppList.DataBind();

                    plAppList.Visible = true;
                }
            }
        }

        /// <summary>
        /// 显示付款记录
        /// </summary>
        private void gvshowpay()
        {
            // Binds the payment grid even when the query returns no rows. Only a query error skips
            // the bind.
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                gvPay.DataSource = dsinfo.ds;
                gvPay.DataBind();
            }
        }

        /// <summary>
        /// 显示招标与中标数据
        /// </summary>
        private void viewbid()
        {
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // Only the first bid row is shown, even when the query returns more than one.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    }
                    else
                    {
                        DataTable dt1 = dsinfo.ds.Tables[0];

                        lbBidagent.Text = dt1.Rows[0]["bidagent"].ToString();
                        lbContacts.Text = dt1.Rows[0]["contacts"].ToString();
                        lbBidagenttel.Text = dt1.Rows[0]["bidagenttel"].ToString();
                        lbBidagentemail.Text = dt1.Rows[0]["bidagentemail"].ToString();

                        BidTiTle.Text = dt1.Rows[0]["bidnoticetitle"].ToString();
                        lbBidnoticeid.Text = dt1.Rows[0]["bidnoticeid"].ToString();
                        // Both attachment lists are cleared before refilling, for the same
                        // repeat-load reason as in viewApp, and they are split on '|' the same
                        // way.
                        blFujian.Items.Clear();
                        if (!string.IsNullOrWhiteSpace(dt1.Rows[0]["attachment"].ToString()))
                        {
                            string[] apps = dt1.Rows[0]["attachment"].ToString().Trim().Split(('|'));
                            for (int i = 0; i < apps.Length; i++)
                            {
                                blFujian.Items.Add(apps[i]);
                            }
                        }
                        lbBidweb.Text = dt1.Rows[0]["bidweb"].ToString();
                        lbBiddatestar.Text = dt1.Rows[0]["biddatestar"].ToString();
                        lbBidopendate.Text = dt1.Rows[0]["bidopendate"].ToString();
                        lbWinbidnoticeid.Text = dt1.Rows[0]["winbidnoticeid"].ToString();
                        lbWinbider.Text = dt1.Rows[0]["winbider"].ToString();
                        lbWinbidprice.Text = dt1.Rows[0]["winbidprice"].ToString();
                        blWinbidnotice.Items.Clear();

                        if (!string.IsNullOrWhiteSpace(dt1.Rows[0]["winattachment"].ToString()))
                        {
                            string[] apps = dt1.Rows[0]["winattachment"].ToString().Trim().Split(('|'));
                            for (int i = 0; i < apps.Length; i++)
                            {
                                blWinbidnotice.Items.Add(apps[i]);
                            }
                        }

                        lbWinbiddateend.Text = dt1.Rows[0]["winbiddateend"].ToString();
                    }
                }
            }
        }


        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            //根据链接文件名获得物理服务器上的文件路径   
            try
            {
                // Same download flow as BulletedList1_Click, with names resolved under the bid
                // attachment folder.
                string filepath = attachmentPath("cg\\bid\\", blFujian.Items[e.Index].Text);
                string kzm = "";
                string s = blFujian.Items[e.Index].Text;
                int index = s.LastIndexOf(".");
                string ContentType = "";
                if (index >= 0)
                {
                    kzm = s.Substring(index).ToLower();
                    switch (kzm)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }

                using (System.IO.FileStream files = new System.IO.FileStream(filepath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";

                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;

                    byte[] btFile = new byte[files.Length];
                    files.Read(btFile, 0, (int)files.Length);
                    Response.BinaryWrite(btFile);

                    Response.Flush();

                    Response.End();

                    files.Close();
                    files.Dispose();
                }


            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void blWinbidnotice_Click(object sender, BulletedListEventArgs e)
        {
            //根据链接文件名获得物理服务器上的文件路径   
            try
            {
                // Same download flow, with names resolved under the win-bid notice folder.
                string filepath = attachmentPath("cg\\winbid\\", blWinbidnotice.Items[e.Index].Text);
                string kzm = "";
                string s = blWinbidnotice.Items[e.Index].Text;
                int index = s.LastIndexOf(".");
                string ContentType = "";
                if (index >= 0)
                {
                    kzm = s.Substring(index).ToLower();
                    switch (kzm)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }

                using (System.IO.FileStream files = new System.IO.FileStream(filepath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";

                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(blWinbidnotice.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;

                    byte[] btFile = new byte[files.Length];
                    files.Read(btFile, 0, (int)files.Length);
                    Response.BinaryWrite(btFile);

                    Response.Flush();

                    Response.End();

                    files.Close();
                    files.Dispose();
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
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
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // Only the first contract row is used. If there are no rows, every contract label
                // keeps its previous text.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt2 = dsinfo.ds.Tables[0];

                    lbContractTitle.Text = dt2.Rows[0]["conname"].ToString();
                    lbOtherid.Text = dt2.Rows[0]["conotherid"].ToString();
                    lbCompany.Text = dt2.Rows[0]["company"].ToString();
                    lbCorporate.Text = dt2.Rows[0]["corporate"].ToString();
                    lbConsigner.Text = dt2.Rows[0]["consigner"].ToString();
                    lbAddress.Text = dt2.Rows[0]["address"].ToString();
                    lbTel.Text = dt2.Rows[0]["tel"].ToString();
                    lbEmail.Text = dt2.Rows[0]["email"].ToString();
                    lbDepositbank.Text = dt2.Rows[0]["depositbank"].ToString();
                    lbBankaccount.Text = dt2.Rows[0]["bankaccount"].ToString();
                    lbBusinesslicense.Text = dt2.Rows[0]["businesslicense"].ToString();
                    // Cleared before refilling, so a repeat load does not duplicate items. The
                    // list is filled from the '|'-separated attachment column.
                    BulletedList2.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt2.Rows[0]["attachment"].ToString()))
                    {
                        string[] apps = dt2.Rows[0]["attachment"].ToString().Trim().Split(('|'));
                        for (int i = 0; i < apps.Length; i++)
                        {
                            BulletedList2.Items.Add(apps[i]);
                        }
                    }
                    lbPrice.Text = dt2.Rows[0]["price"].ToString();
                    lbSignname.Text = dt2.Rows[0]["signname"].ToString();
                    lbSigndate.Text = dt2.Rows[0]["signdate"].ToString();
                    lbEnddate.Text = dt2.Rows[0]["enddate"].ToString();

                }
            }
        }

        protected void blFujianContract_Click(object sender, BulletedListEventArgs e)
        {
            //根据链接文件名获得物理服务器上的文件路径   
            try
            {
                // Same download flow, with names from BulletedList2 resolved under the contract
                // folder.
                string filepath = attachmentPath("cg\\ht\\", BulletedList2.Items[e.Index].Text);
                string kzm = "";
                string s = BulletedList2.Items[e.Index].Text;
                int index = s.LastIndexOf(".");
                string ContentType = "";
                if (index >= 0)
                {
                    kzm = s.Substring(index).ToLower();
                    switch (kzm)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }

                using (System.IO.FileStream files = new System.IO.FileStream(filepath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";

                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(BulletedList2.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;

                    byte[] btFile = new byte[files.Length];
                    files.Read(btFile, 0, (int)files.Length);
                    Response.BinaryWrite(btFile);

                    Response.Flush();

                    Response.End();

                    files.Close();
                    files.Dispose();
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// 显示验收记录
        /// </summary>
        private void viewPmCheck()
        {
            // Binds the acceptance grid whenever the query succeeds, including when it returns no
            // rows.
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }

        /// <summary>
        /// Selecting a row in the acceptance grid is used as a download trigger. The file name is
        /// the text of LinkButton1 in the row's third cell.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton linkbtn = (LinkButton)this.GridView1.Rows[e.NewSelectedIndex].Cells[2].FindControl("LinkButton1");

            // When that cell does not contain LinkButton1, the handler does nothing.
            if (linkbtn != null)
            {
                //根据链接文件名获得物理服务器上的文件路径   
                try
                {
                    // Same download flow, with names resolved under the acceptance folder.
                    string filepath = attachmentPath("cg\\pmcheck\\", linkbtn.Text);
                    string kzm = "";
                    string s = linkbtn.Text;
                    int index = s.LastIndexOf(".");
                    string ContentType = "";
                    if (index >= 0)
                    {
                        kzm = s.Substring(index).ToLower();
                        switch (kzm)
                        {
                            case ".doc":
                                ContentType = "application/msword";
                                break;
                            case ".docx":
                                ContentType = "application/msword";
                                break;
                            case ".xls":
                                ContentType = "application/ms-excel";
                                break;
                            case ".xlsx":
                                ContentType = "application/ms-excel";
                                break;
                            case ".ppt":
                                ContentType = "application/vnd.ms-powerpoint";
                                break;
                            case ".pptx":
                                ContentType = "application/vnd.ms-powerpoint";
                                break;
                            case ".pdf":
                                ContentType = "application/pdf";
                                break;
                            case ".jpg":
                                ContentType = "image/jpeg";
                                break;
                            case ".gif":
                                ContentType = "image/gif";
                                break;
                            case ".png":
                                ContentType = "image/png";
                                break;
                            default:
                                ContentType = "application/octet-stream";
                                break;
                        }
                    }

                    using (System.IO.FileStream files = new System.IO.FileStream(filepath, System.IO.FileMode.OpenOrCreate))
                    {
                        Response.Clear();
                        Response.Buffer = true;
                        Response.Charset = "GB2312";

                        Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(linkbtn.Text));

                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        Response.ContentType = ContentType;

                        byte[] btFile = new byte[files.Length];
                        files.Read(btFile, 0, (int)files.Length);
                        Response.BinaryWrite(btFile);

                        Response.Flush();

                        Response.End();

                        files.Close();
                        files.Dispose();
                    }

                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                }
            }
        }


        /// <summary>
        /// One handler serves all four edit buttons and chooses the target page by button ID. Each
        /// target receives the current application id as Iouid. Response.Redirect ends the request,
        /// so the break statements are not reached, and an unmatched ID does nothing.
        /// </summary>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (bt != null)
            {
                switch (bt.ID)
                {
                    case "btEditBid":
                        //修改投标
                        Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditContact":
                        //修改合同
                        Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPmCheck":
                        //修改验收
                        Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    case "btEditPay":
                        //修改付款
                        Response.Redirect("SupplementPay.aspx?Iouid=" + lbAppiouid.Text);
                        break;
                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Submits the supplement for review. The state is changed first and the review entry is
        /// added second, and viewApp then reloads the page.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            // The session is checked again because the user's id and name are written into the
            // review entry below.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //修改状态
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录待审");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Records the submission in the review history with the current user's id and name and
            // fixed role and action text. If this step fails, the state change above has already
            // been written.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.Ins(lbAppiouid.Text, mg.mgid, mg.mgname, "采购人员", "申请审核", ""));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Reloads from the database. The new state is not one of the two editable states, so
            // the edit and submit buttons become hidden, and the new entry appears in the history
            // list.
            viewApp();
        }
    }
}
