/*
 * Lets a user with the finance permission fill in or amend the bid and award record of the
 * purchase application named by the Iouid query value, then sends them on to the contract step. On
 * the first request it fills the agent drop-down from the user's department, then loads the bid
 * row; if there is no bid row, it creates one from the application's title and department. The
 * agent contact boxes are filled from the chosen agent's record first, and then any non-blank
 * values stored on the bid replace them. Saving checks the form, joins the checked attachment
 * names with '|', and writes the row. It then deletes each unchecked file from storage and
 * redirects.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementBid : System.Web.UI.Page
    {

        /// <summary>
        /// One business-layer helper for each kind of record the page reads or writes; ASP.NET
        /// makes a new page object for each request, so these are rebuilt every time.
        /// </summary>
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGBidlist CGBidlistBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGBidAgent CGBidAgentBLL = new CG.BLL.CGBidAgent();

        /// <summary>
        /// dsinfo holds the result of the last query and trinfo the result of the last update; a
        /// non-null StrException on either is the only failure signal the page checks.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Every handler reloads mg from Session["mg"] before reading it.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LSPublic lspublicBLL = new LSPublic();
        private readonly CgClass CgC = new CgClass();
        /// <summary>
        /// FileType and FileTypeWin are passed to UploadFile so that bid-notice attachments and
        /// award-notice attachments are stored apart.
        /// </summary>
        private readonly string FileType = "bid";
        private readonly string FileTypeWin = "winbid";

        /// <summary>
        /// All loading happens on the first request only; on postbacks the controls keep their
        /// values through view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 判断登陆
                // Response.Redirect with one argument ends the request, so the cast below is not
                // reached when nobody is logged in.
                if (this.Session["mg"] == null)
                {
                    this.Response.Redirect("/Default.aspx");
                }
                #endregion
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // A user outside the finance permission category gets an alert script and is sent
                // to the application list; the return skips all data loading.
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "财务"))
                {
                    this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                // The Iouid is kept in lbAppiouid so that later postbacks (save, uploads, adding
                // an agent) can read it from view state. ShowBidAgent must run before ShowBid,
                // because ShowBid selects the stored agent by its text in the list.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];
                    this.ShowBidAgent();
                    this.ShowBid();
                }
                else
                {
                    // Without an Iouid there is nothing to edit, so the user is alerted and sent
                    // back to Supplement.aspx.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
            }

        }

        #region 添加通知
        /// <summary>
        /// 添加通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // "请选择" is the placeholder item that ShowBidAgent puts at index 0, so saving with it
            // selected is refused; "无代理" passes and is saved as the agent text.
            if (ddlBidagent.Text == "请选择")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择代理机构。')</script>");
                return;
            }
            string Bidagent = ddlBidagent.Text;
            string contacts = tbContacts.Text.Trim();
            string bidagenttel = tbBidagenttel.Text.Trim();
            string bidagentemail = tbBidagentemail.Text.Trim();

            string bidnoticetitle = tbTitle.Text.Trim();
            string Bidnoticeid = tbBidnoticeid.Text.Trim();
            if (string.IsNullOrEmpty(bidnoticetitle))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
            string attachment = "";
            // If a file is chosen but nothing has been uploaded yet, it is uploaded here so that
            // it is not lost when the upload button was skipped; once the list has entries, a
            // newly chosen file is ignored by save.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            }
            // Only checked names go into the stored string. For example, with a.pdf and c.doc
            // checked and b.xls unchecked, the loop builds "a.pdf|c.doc|" and the trim leaves
            // "a.pdf|c.doc"; with nothing checked it stays empty.
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                for (int iList = 0; iList < cblFileList.Items.Count; iList++)
                {
                    if (cblFileList.Items[iList].Selected)
                    {
                        //拼接附件字符
                        attachment = attachment + cblFileList.Items[iList].Text + "|";
                    }
                }
                attachment = attachment.TrimEnd('|');
            }

            string Bidweb = tbBidweb.Text.Trim();
            // Both dates are optional and are parsed only to check them against the user's culture
            // from mg.Cu(); UpdateBidList receives the trimmed text, not the parsed value.
            if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    Convert.ToDateTime(tbBiddatestar.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发布日期格式不正确。')</script>");
                    return;
                }
            }
            if (!string.IsNullOrWhiteSpace(tbBidopendate.Text))
            {
                try
                {
                    Convert.ToDateTime(tbBidopendate.Text.Trim(), mg.Cu());
                }
                catch
                {

                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('评审日期格式不正确。')</script>");
                    return;
                }
            }

            // The awarded supplier name and the price are both required.
            string winbider = tbWinbider.Text.Trim();
            if (string.IsNullOrWhiteSpace(winbider))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入成交（中标）供应商名称。')</script>");
                return;
            }

            if(string.IsNullOrWhiteSpace(tbWinbidprice.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入成交（中标）金额。')</script>");
                return;
            }
            // Convert.ToDecimal throws FormatException on text that is not a number and
            // OverflowException beyond the decimal range; the catch turns either one into the same
            // alert.
            decimal winbidprice;
            try
            {
                winbidprice = Convert.ToDecimal(tbWinbidprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的金额不是数字')</script>");
                return;
            }
            string winattachment = "";
            // Same upload-if-empty rule as for the notice attachments, applied to the award-notice
            // files.
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName) && cblWinFilelist.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
            }
            if (cblWinFilelist.Items.Count > 0 && cblWinFilelist.Items.Count > 0)
            {
                for (int iList = 0; iList < cblWinFilelist.Items.Count; iList++)
                {
                    if (cblWinFilelist.Items[iList].Selected)
                    {
                        //拼接附件字符
                        winattachment = winattachment + cblWinFilelist.Items[iList].Text + "|";
                    }
                }
                winattachment = winattachment.TrimEnd('|');
            }
            // At least one award-notice file must be checked, while the bid-notice attachment
            // string may be empty.
            if(string.IsNullOrWhiteSpace(winattachment))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传成交（中标）通知书。')</script>");
                return;
            }
            if (string.IsNullOrEmpty(bidnoticetitle))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
            // Writes every field of the bid row at once, with the user's id and name and the
            // "补录编辑" action label.
            trinfo = CGBidlistBLL.UpdateBidList(lbAppiouid.Text, Bidagent, contacts, bidagenttel, bidagentemail, bidnoticetitle, Bidnoticeid, attachment, Bidweb, tbBiddatestar.Text.Trim(),
                tbBidopendate.Text.Trim(),winbider,winbidprice,winattachment,
                mg.MgId, mg.MgName, "补录编辑");
            // On failure it returns before any file is deleted, so storage is untouched when the
            // row was not written.
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Unchecked files are removed from storage only after a successful update; the saved
            // strings already leave them out.
            for (int iList = 0; iList < cblFileList.Items.Count; iList++)
            {
                if (!cblFileList.Items[iList].Selected)
                {
                    //删除附件
                    CgC.DelFile(lbAppiouid.Text, cblFileList.Items[iList].Text);
                }
            }
            for (int iList = 0; iList < cblWinFilelist.Items.Count; iList++)
            {
                if (!cblWinFilelist.Items[iList].Selected)
                {
                    //删除附件
                    CgC.DelFile(lbAppiouid.Text, cblWinFilelist.Items[iList].Text);
                }
            }
            // A successful save moves on to the contract page for the same Iouid.
            Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// Item text comes from the "company" column. DataValueField is not set, so each value
        /// equals its text, and GetBidAgentInfo passes that value to SelectAgentDep. "无代理" is added
        /// last and "请选择" first, so the list opens on the placeholder.
        /// </summary>
        private void ShowBidAgent()
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];
            ddlBidagent.DataSource = CGBidAgentBLL.SelectDep(mg.MgdDep);
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            ddlBidagent.Items.Add("无代理");
            ddlBidagent.Items.Insert(0, "请选择");
        }

        private void GetBidAgentInfo()
        {
            // Neither the placeholder nor "无代理" has an agent record, so the contact boxes are
            // cleared.
            if (ddlBidagent.Text == "无代理" || ddlBidagent.Text == "请选择")
            {
                tbContacts.Text = string.Empty;
                tbBidagenttel.Text = string.Empty;
                tbBidagentemail.Text = string.Empty;
                return;
            }
            // Looks the agent up by the selected value (the company text) and uses only the first
            // row; no match clears the boxes.
            DataTable dt = CGBidAgentBLL.SelectAgentDep(ddlBidagent.SelectedItem.Value);
            if (dt.Rows.Count > 0)
            {
                tbContacts.Text = dt.Rows[0]["contacts"].ToString();
                tbBidagenttel.Text = dt.Rows[0]["tel"].ToString();
                tbBidagentemail.Text = dt.Rows[0]["email"].ToString();
            }
            else
            {
                tbContacts.Text = string.Empty;
                tbBidagenttel.Text = string.Empty;
                tbBidagentemail.Text = string.Empty;
            }
        }

        private void ShowBid()
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads the bid row for this application; only row 0 of the first table is used below.
            dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // On a first visit there is no bid row. One is inserted from the application's title
            // and department, then read back, so the code below always finds a row on this path.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    string title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                    trinfo = CGBidlistBLL.InsBidList(lbAppiouid.Text, title, mg.MgId, mg.MgName, department, "补录编辑");
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    // Neither a bid row nor an application row exists for this Iouid.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }
            tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();

            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
            // The stored agent is matched by text. If that company is not in this department's
            // list, the selection stays on the placeholder and the contacts come only from the
            // stored values.
            ListItem ddlitem = ddlBidagent.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["bidagent"].ToString());
            if (ddlitem != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(ddlitem);
            }
            // Agent defaults are filled first, then replaced only where the bid holds a non-blank
            // value, so saved edits win but blank saved fields show the agent's details.
            GetBidAgentInfo();
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString()))
            {
                tbContacts.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidagenttel"].ToString()))
            {
                tbBidagenttel.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagenttel"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidagentemail"].ToString()))
            {
                tbBidagentemail.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagentemail"].ToString();
            }

            tbBidnoticeid.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticeid"].ToString();
            // The list is cleared before refilling. Split('|') gives one item per stored name, and
            // each item is checked so that saving again keeps it.
            cblFileList.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] attachment;
                attachment = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                for (int i = 0; i < attachment.Length; i++)
                {
                    cblFileList.Items.Add(attachment[i]);
                    cblFileList.Items.FindByValue(attachment[i]).Selected = true;
                }
            }
            tbBidweb.Text = dsinfo.Ds.Tables[0].Rows[0]["bidweb"].ToString();
            // Dates are shown as the stored text, which is the same text that save checks with
            // mg.Cu().
            tbBiddatestar.Text = dsinfo.Ds.Tables[0].Rows[0]["biddatestar"].ToString();
            tbBidopendate.Text = dsinfo.Ds.Tables[0].Rows[0]["bidopendate"].ToString();

            tbWinbider.Text= dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();

            tbWinbidprice.Text= dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
            // amountBig shows the stored price after it passes through lspublicBLL.NumtoChinese.
            amountBig.Text = lspublicBLL.NumtoChinese(tbWinbidprice.Text);
            cblWinFilelist.Items.Clear();
            // Same refill as the notice attachments, for the award-notice files and their label.
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString()))
            {
                lbFileNameList2.Visible = true;
                string[] winattachment;
                winattachment = dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split('|');
                for (int i = 0; i < winattachment.Length; i++)
                {
                    cblWinFilelist.Items.Add(winattachment[i]);
                    cblWinFilelist.Items.FindByValue(winattachment[i]).Selected = true;
                }
            }
        }

        #endregion

        #region 上传文件发起
        /// <summary>
        /// Each click uploads the chosen file into cblFileList; the label appears once the list has
        /// any entries.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Error(object sender, System.EventArgs e)
        {
            // Only request-validation errors are handled: the message and a back link are written
            // and the error is cleared. Any other error goes on to normal error handling.
            Exception ex = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        #endregion

        #region 上传中标通知书
        /// <summary>
        /// Same as BtUploadClick, but for the award-notice file list.
        /// </summary>
        protected void BtUpload2Click(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
            if (cblWinFilelist.Items.Count > 0)
            {
                lbFileNameList2.Visible = true;
            }
        }
        #endregion

        /// <summary>
        /// Changing the agent reloads the contact boxes and overwrites anything typed there.
        /// </summary>
        protected void DdlBidagentSelectedIndexChanged(object sender, EventArgs e)
        {
            GetBidAgentInfo();
        }

        protected void BtAddBidAgentClick(object sender, EventArgs e)
        {
            // Leaves for the agent-add page, passing a page-type value and the current Iouid in
            // the query string.
            Response.Redirect("/cg/show/bid/BidAgentAdd.aspx?type=supplementcw&iouid="+lbAppiouid.Text);
        }
    }
}
