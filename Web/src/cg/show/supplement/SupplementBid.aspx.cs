/*
 * Lets a user who holds the "财务" or "采购" permission fill in, after the fact, the bid notice and
 * winning-bid details of one application, chosen by the Iouid query value. On first load it binds
 * the bid agent list. It then loads the bid row for that Iouid, creating the row from the
 * application's title and department when none exists, and copies its fields into the form. Notice
 * attachments and winning-bid attachments are kept in two checkbox lists, and the checked entries
 * are joined with "|" on save. Unchecked files are deleted only after the update succeeds, and a
 * successful save moves on to SupplementContract.aspx with the same Iouid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement
{
    public partial class SupplementBid : System.Web.UI.Page
    {
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();      
      
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Bidagent bidagentBLL = new CG.BLL.CG_Bidagent();

        /// <summary>
        /// Shared result holders: each query or update call below overwrites dsinfo or trinfo, so a
        /// method only reads the value it has just assigned. The page instance is built per
        /// request, so nothing carries over between postbacks.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced from Session["mg"] at the start of Page_Load, btAddNotice_Click and showbid.
        /// Its mgid, mgname and cu() feed the permission queries, the user arguments of insert and
        /// update, and date parsing.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        Web.cg_class cg_class = new Web.cg_class();
        /// <summary>
        /// Passed as the last argument of cg_class.uploadfile for the notice attachment list;
        /// FileTypeWin fills the same role for the winning-bid list.
        /// </summary>
        private string FileType = "bid";
        private string FileTypeWin ="winbid";
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without the session object the request is sent to the site root before any
            // permission query runs.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // m records which permission passed: "cw" for 财务 and "cg" for 采购. Below it is only
            // tested for being non-empty, and 财务 is checked first, so a user holding both gets
            // "cw".
            string m = "";

            //修改权限判断
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            // A failed permission query is handled as no permission: the alert redirects to the
            // application list, and Response.End stops the page.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                m = "cw";
            }
            else
            {
                // Reached only when the 财务 query returned no rows. A user with neither category
                // gets the data error alert and is sent back to Supplement.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    m = "cg";
                }
                else
                {
                    Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    Response.End();
                }
            }

            if (!string.IsNullOrWhiteSpace(m))
            {
                // Form fields are filled only on the first request, so values the user typed
                // survive the postbacks from the upload and agent controls.
                if (!Page.IsPostBack)
                {
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                    {
                        // Every other method reads the Iouid from this label.
                        lbAppiouid.Text = Request.QueryString["Iouid"];
                        // The agent list must be bound before showbid runs, because showbid
                        // selects the stored agent in that list and may call getbidagentinfo on
                        // its current text.
                        showbidagent();
                        showbid();
                    }
                    else
                    {
                        // Without an Iouid there is nothing to edit, so the page alerts and
                        // returns to Supplement.aspx.
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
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
        /// Validates the form, gathers both attachment lists and saves everything through
        /// updateBidlist with the "补录编辑" tag. Each failed check shows an alert and returns before
        /// any database write.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string bidagent, contacts, bidagenttel, bidagentemail, title, bidnoticeid, attachment, bidweb;
            bidagent = ddlBidagent.Text;
            contacts = tbContacts.Text.Trim();
            bidagenttel = tbBidagenttel.Text.Trim();

            bidagentemail = tbBidagentemail.Text.Trim();
            title = tbTitle.Text.Trim();
            bidnoticeid = tbBidnoticeid.Text.Trim();
            attachment = "";
            // A file that was picked but not yet uploaded is uploaded here only while the notice
            // list is empty. Once the list has entries, btUpload is the way to add more.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                if (cblFileList.Items.Count == 0)
                {
                    cg_class.uploadfile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
                }
            }
            if (cblFileList.Items.Count > 0)
            {
                if (cblFileList.Items.Count > 0)
                {
                    // Checked entries are joined with "|". For checked a.pdf, unchecked b.doc and
                    // checked c.xls, the loop builds "a.pdf|c.xls|" and TrimEnd leaves
                    // "a.pdf|c.xls". With nothing checked the value stays empty.
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            attachment = attachment + cblFileList.Items[i].Text + "|";
                        }
                    }
                    attachment = attachment.TrimEnd(new char[1] { '|' });
                }
            }
            bidweb = tbBidweb.Text.Trim();
            DateTime dtbiddatestar, dtbidopendate;

            // Blank date boxes are saved as 1900-1-1. showbid turns any loaded date whose text
            // starts with 1900 back into an empty box.
            dtbiddatestar = Convert.ToDateTime("1900-1-1", mg.cu());
            dtbidopendate = Convert.ToDateTime("1900-1-1", mg.cu());
            if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    // The input is parsed with mg.cu(). Text that does not parse throws, and the
                    // catch reports a bad 挂网 date instead of saving.
                    dtbiddatestar = Convert.ToDateTime(tbBiddatestar.Text.Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('挂网日期格式不正确。')</script>");
                    return;
                }
            }
            if (!string.IsNullOrWhiteSpace(tbBidopendate.Text))
            {
                try
                {
                    dtbidopendate = Convert.ToDateTime(tbBidopendate.Text.Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('开标日期格式不正确。')</script>");
                    return;
                }
            }
            string winbider, winattachment;
            double winbidprice;
            winbider = tbWinbider.Text.Trim();
            winbidprice = 0;
            // The winning price is required and must convert to a double, for example "12500.5". A
            // blank or non-numeric value stops the save.
            if (string.IsNullOrWhiteSpace(tbWinbidprice.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入中标金额。')</script>");
                return;
            }
            try
            {
                winbidprice = Convert.ToDouble(tbWinbidprice.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }
            winattachment = "";
            // The same upload and join rules as for the notice attachments, applied to FileUpload2
            // and the winning-bid list.
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
            {
                if (cblWinFilelist.Items.Count == 0)
                {
                    cg_class.uploadfile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
                }
            }
            if (cblWinFilelist.Items.Count > 0)
            {
                if (cblWinFilelist.Items.Count > 0)
                {
                    for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                    {
                        if (cblWinFilelist.Items[i].Selected)
                        {
                            winattachment = winattachment + cblWinFilelist.Items[i].Text + "|";
                        }
                    }
                    winattachment = winattachment.TrimEnd(new char[1] { '|' });
                }
            }
            // The title is checked after the uploads above, so files uploaded during this click
            // stay listed even when the save is refused for a missing title.
            if (!string.IsNullOrWhiteSpace(title))
            {
                trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, bidagent, contacts, bidagenttel, bidagentemail,
                    title, bidnoticeid, attachment, bidweb, dtbiddatestar, dtbidopendate,
                    winbider, winbidprice, winattachment,
                    mg.mgid, mg.mgname, "补录编辑");


                // An update error is shown as returned, and the method stops before any file
                // deletion. If the save failed, the files the user unchecked still exist.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Unchecked entries were left out of the saved attachment strings, so their files
                // are removed only now that the update has succeeded.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (!cblFileList.Items[i].Selected)
                    {
                        cg_class.delFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                    }
                }
                for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                {
                    if (!cblWinFilelist.Items[i].Selected)
                    {
                        cg_class.delFile(lbAppiouid.Text, cblWinFilelist.Items[i].Text);
                    }
                }
                // On success the flow continues to the contract step for the same Iouid.
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }

        }

        /// <summary>
        /// Binds the rows returned by selectBidagent, using the company column as display text. No
        /// DataValueField is set, so each item's value equals its company name; ddlBidagent.Text
        /// returns that name, and it is what btAddNotice_Click saves as the agent.
        /// </summary>
        private void showbidagent()
        {


            dsinfo = bidagentBLL.selectBidagent("");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlBidagent.DataSource = dsinfo.ds;
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            // Appended after binding, so it is always the last choice. getbidagentinfo treats this
            // exact text as having no agent and clears the contact boxes.
            ddlBidagent.Items.Add("无代理");

        }
        /// <summary>
        /// Fills the contact, telephone and email boxes from the first row found for the selected
        /// company. When no row matches, the boxes keep their current text; a query error only
        /// shows an alert.
        /// </summary>
        private void getbidagentinfo()
        {
            if (ddlBidagent.Text == "无代理")
            {
                tbContacts.Text =
                    tbBidagenttel.Text = tbBidagentemail.Text = "";
            }
            else
            {
                dsinfo = bidagentBLL.selectBidagent(ddlBidagent.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
                    tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                    tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
                }
            }
        }
        /// <summary>
        /// Loads the bid row for the Iouid into the form. When no row exists yet, it inserts one
        /// seeded from the application's title and department and reads it back, so the form edits
        /// a stored row. A missing application row or any query error shows an alert and leaves the
        /// form unfilled.
        /// </summary>
        private void showbid()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                    string title = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                    trinfo = bidlistBLL.insBidlist(lbAppiouid.Text, title, mg.mgid, mg.mgname, department, "补录编辑");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // Read again so the code below works on the newly inserted row in the same
                    // shape as an existing one.
                    dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }

            tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
            lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
            // FindByText returns null when the stored agent is not in the list; the current
            // selection is then left as it is.
            ListItem li = ddlBidagent.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["bidagent"].ToString());
            if (li != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(li);
            }
            // Contact fields are overwritten only by non-blank stored values, so blank ones fall
            // through to the agent lookup at the end.
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString()))
            {
                tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString()))
            {
                tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString()))
            {
                tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString();
            }
            tbBidnoticeid.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticeid"].ToString();
            // Cleared first so that repeated loads don't duplicate entries. Each stored name
            // becomes a checked item; for example, "a.pdf|c.xls" gives two checked items.
            cblFileList.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] files = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[1] { '|' });
                for (int i = 0; i < files.Length; i++)
                {
                    cblFileList.Items.Add(files[i]);
                    cblFileList.Items.FindByValue(files[i]).Selected = true;
                }
            }
            tbBidweb.Text = dsinfo.ds.Tables[0].Rows[0]["bidweb"].ToString();
            tbBiddatestar.Text = dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString();
            // The length check guards Substring. A stored 1900 date, which is what a blank box is
            // saved as, is shown as empty.
            if (tbBiddatestar.Text.Length >= 4)
            {
                if (tbBiddatestar.Text.Substring(0, 4) == "1900")
                {
                    tbBiddatestar.Text = "";
                }
            }
            tbBidopendate.Text = dsinfo.ds.Tables[0].Rows[0]["bidopendate"].ToString();
            if (tbBidopendate.Text.Length >= 4)
            {
                if (tbBidopendate.Text.Substring(0, 4) == "1900")
                {
                    tbBidopendate.Text = "";
                }
            }
            tbWinbider.Text = dsinfo.ds.Tables[0].Rows[0]["winbider"].ToString();
            tbWinbidprice.Text = dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString();
            cblWinFilelist.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
            {
                lbFileNameList2.Visible = true;
                string[] files = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split(new char[1] { '|' });
                for (int i = 0; i < files.Length; i++)
                {
                    cblWinFilelist.Items.Add(files[i]);
                    cblWinFilelist.Items.FindByValue(files[i]).Selected = true;
                }
            }

            // Only when the row holds no contact, telephone or email at all are these taken from
            // the selected agent's record.
            if (string.IsNullOrWhiteSpace(tbContacts.Text) && string.IsNullOrWhiteSpace(tbBidagenttel.Text) && string.IsNullOrWhiteSpace(tbBidagentemail.Text))
            {
                getbidagentinfo();
            }
        }

        /// <summary>
        /// Uploads the chosen file into the notice list and makes the list's label visible once the
        /// list has entries.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            cg_class.uploadfile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Handles only request validation failures, such as a text box containing markup. It
        /// writes a plain message with a back link and clears the error so the request does not go
        /// on to the standard error page; other errors are left unhandled here.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {

            Exception objErr = Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {

                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");

                HttpContext.Current.Server.ClearError();

            }

        }

        protected void btUpload2_Click(object sender, EventArgs e)
        {
            cg_class.uploadfile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
            if (cblWinFilelist.Items.Count > 0)
            {
                lbFileNameList2.Visible = true;
            }
        }

        /// <summary>
        /// Runs on a postback from the agent list. It refills the contact boxes for the newly
        /// selected company, or clears them for 无代理.
        /// </summary>
        protected void ddlBidagent_SelectedIndexChanged(object sender, EventArgs e)
        {
            getbidagentinfo();
        }

        /// <summary>
        /// Sends the user to the agent entry page with type=supplement and the current Iouid in the
        /// query string.
        /// </summary>
        protected void btAddBidAgent_Click(object sender, EventArgs e)
        {
            Response.Redirect("/cg/show/bid/BidAgentAdd.aspx?type=supplement&iouid=" + lbAppiouid.Text);
        }
    }
}
