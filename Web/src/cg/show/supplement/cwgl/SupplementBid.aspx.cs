/*
 * Lets a user holding the '财务管理' permission back-fill the bid record of one application,
 * identified by the Iouid query string, and then moves on to the contract step. On first load it
 * fills the agent drop-down and then loads the bid row. If no bid row exists, it creates one from
 * the application's title and department and reads it back before copying its fields into the
 * form. Saving validates the inputs, uploads any pending files and joins the ticked file names
 * with '|'. It then writes everything through UpdateBidList and deletes the files whose boxes were
 * unticked. lbAppiouid carries the Iouid across postbacks for every handler.
 */
namespace Web.cg.show.supplement.cwgl
{
    using System;
    using System.Web;

    using CG.BLL;
    using GARTATRO.Model;
    using System.Data;
    using System.Web.UI.WebControls;

    public partial class SupplementBid : System.Web.UI.Page
    {
        private readonly CGApplication ApplicationBLL = new CGApplication();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly CGBidlist CGBidlistBLL = new CGBidlist();
        private readonly CGBidAgent CGBidAgentBLL = new CGBidAgent();

        /// <summary>
        /// dsinfo and trinfo hold the result of the latest query or write. Each carries
        /// StrException, which is non-null when the call failed and is checked after every call. mg
        /// is replaced from Session before it is used.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        private readonly GARTATRO.BLL.LSPublic lspublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly CgClass CgC = new CgClass();
        /// <summary>
        /// Passed to CgC.UploadFile so the notice attachments (FileType) and the award-notice
        /// attachments (FileTypeWin) are told apart, even though both are stored under the same
        /// Iouid.
        /// </summary>
        private readonly string FileType = "bid";
        private readonly string FileTypeWin = "winbid";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request: on postbacks ViewState restores the controls, and
            // reloading here would overwrite what the user typed.
            if (!Page.IsPostBack)
            {
                // With no user in the session the request is sent to the login page; Redirect ends
                // the request, so the cast below only runs when a user is present.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Without the permission, a startup script shows an alert and navigates back to
                // the application list; nothing is loaded.
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                // The Iouid is copied into lbAppiouid because postbacks skip this block and read
                // it from the label instead. ShowBidAgent must run before ShowBid, because ShowBid
                // selects the saved agent by its text among the drop-down items.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];

                    ShowBidAgent();

                    ShowBid();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// Save handler. The session and permission checks are repeated because postbacks skip the
        /// first-load branch. Each validation failure shows an alert and returns before anything is
        /// written.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }

            // Index 0 is the placeholder inserted by ShowBidAgent, so this means no agent was
            // chosen; the '无代理' item counts as a valid choice.
            if (string.Equals(ddlBidagent.Text, "请选择"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择代理机构。')</script>");
                return;
            }

            string Bidagent = ddlBidagent.Text;
            string Contacts = tbContacts.Text.Trim();
            string Bidagenttel = tbBidagenttel.Text.Trim();
            string Bidagentemail = tbBidagentemail.Text.Trim();
            string Bidnoticetitle = tbTitle.Text.Trim();
            string Bidnoticeid = tbBidnoticeid.Text.Trim();
            if (string.IsNullOrWhiteSpace(Bidnoticetitle))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }



            string attachment = "";
            // A file picked in FileUpload1 is uploaded here only while the list is still empty.
            // Once the list has entries, a newly picked file is saved only through btUpload.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName)&& cblFileList.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            }

            // Joins the ticked names: ticking "a.pdf" and "b.doc" builds "a.pdf|b.doc|", and
            // TrimEnd turns it into "a.pdf|b.doc". With nothing ticked the string stays "", which
            // is allowed for these attachments.
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        attachment = attachment + cblFileList.Items[i].Text + "|";
                    }
                }
                attachment = attachment.TrimEnd(new char[] { '|' });
            }


            string Bidweb = tbBidweb.Text.Trim();
            // The dates are only test-parsed with the user's culture from mg.Cu(); the parsed
            // value is discarded and the trimmed text is stored. Empty dates skip the check.
            if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    Convert.ToDateTime(tbBiddatestar.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('发布日期格式不正确。')</script>");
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
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('评审日期格式不正确。')</script>");
                    return;
                }
            }

            string Winbider = tbWinbider.Text.Trim();

            if (string.IsNullOrWhiteSpace(Winbider))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入成交（中标）供应商名称。')</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(tbWinbidprice.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入成交（中标）金额。')</script>");
                return;
            }


            // Parsed with the culture from mg.Cu(), so the decimal separator follows that culture.
            // Text that is not a number, or is too large for decimal, throws, and the catch turns
            // that into an alert.
            decimal Winbidprice;
            try
            {
                Winbidprice = Convert.ToDecimal(tbWinbidprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入的金额不是数字')</script>");
                return;
            }

            string winattachment = "";
            // Uses the same rule as the notice attachments: a picked file is uploaded here only
            // while the award list is empty.
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName)&& cblWinFilelist.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
            }

            if (cblWinFilelist.Items.Count > 0 && cblWinFilelist.Items.Count > 0)
            {
                for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                {
                    if (cblWinFilelist.Items[i].Selected)
                    {
                        winattachment = winattachment + cblWinFilelist.Items[i].Text + "|";
                    }
                }
                winattachment = winattachment.TrimEnd(new char[] { '|' });
            }

            // At least one award-notice file must be ticked, unlike the notice attachments, which
            // may be empty.
            if (string.IsNullOrWhiteSpace(winattachment))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传成交（中标）通知书。')</script>");
                return;
            }

            if (string.IsNullOrWhiteSpace(Bidnoticetitle))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }



            // Writes every field in one call, with the same action label that InsBidList receives
            // in ShowBid. The unticked files are deleted only after this succeeds, so a failed
            // update leaves every file in place.
            trinfo = CGBidlistBLL.UpdateBidList(lbAppiouid.Text, Bidagent, Contacts, Bidagenttel, Bidagentemail, Bidnoticetitle, Bidnoticeid, attachment, Bidweb, 
                tbBiddatestar.Text.Trim(), tbBidopendate.Text.Trim(), Winbider, Winbidprice, winattachment, mg.MgId, mg.MgName,"补录编辑");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Unticked entries are removed from storage by name under this Iouid. Ticked ones
            // remain and are the ones named in the saved strings.
            for (int i = 0; i < cblFileList.Items.Count; i++)
            {
                if (!cblFileList.Items[i].Selected)
                {
                    CgC.DelFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                }
            }
            for (int i = 0; i < cblWinFilelist.Items.Count; i++)
            {
                if (!cblWinFilelist.Items[i].Selected)
                {
                    CgC.DelFile(lbAppiouid.Text, cblWinFilelist.Items[i].Text);
                }
            }



            // Continues to the contract step for the same Iouid.
            Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
        }

        /// <summary>
        /// Binds the agent companies of the user's department (MgdDep), using the company column as
        /// the text. No DataValueField is set, so each item's value equals its text. Both extra
        /// items are added after DataBind, which replaces the item list: '无代理' goes at the end and
        /// the placeholder at index 0.
        /// </summary>
        private void ShowBidAgent()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            ddlBidagent.DataSource = CGBidAgentBLL.SelectDep(mg.MgdDep);
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();

            ddlBidagent.Items.Add("无代理");

            ddlBidagent.Items.Insert(0, "请选择");
        }

        /// <summary>
        /// Fills the contact fields from the selected agent's record, using only the first row if
        /// several match. The placeholder and '无代理' clear the fields, and so does an agent with no
        /// record.
        /// </summary>
        private void GetBidAgentInfo()
        {
            if (string.Equals(ddlBidagent.Text, "无代理") || string.Equals(ddlBidagent.Text, "请选择"))
            {
                tbContacts.Text = string.Empty;
                tbBidagenttel.Text = string.Empty;
                tbBidagentemail.Text = string.Empty;
            }
            else
            {
                DataTable dtagent = CGBidAgentBLL.SelectAgentDep(ddlBidagent.SelectedItem.Value);
                if (dtagent.Rows.Count > 0)
                {
                    tbContacts.Text = dtagent.Rows[0]["contacts"].ToString();
                    tbBidagenttel.Text = dtagent.Rows[0]["tel"].ToString();
                    tbBidagentemail.Text = dtagent.Rows[0]["email"].ToString();
                }
                else
                {
                    tbContacts.Text = string.Empty;
                    tbBidagenttel.Text = string.Empty;
                    tbBidagentemail.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Loads the bid row for lbAppiouid into the form. If the row is missing, it inserts one
        /// built from the application's department and title and queries again, so the code below
        /// can always read Rows[0]. If the application itself is missing, it shows an alert and
        /// stops.
        /// </summary>
        private void ShowBid()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string Department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    //部门赋值
                    string Title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                    //标题赋值
                    trinfo = CGBidlistBLL.InsBidList(lbAppiouid.Text, Title, mg.MgId, mg.MgName, Department, "补录编辑");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }


                    dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }

            tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();

            // The saved agent is matched by text. If it is not among the items, the selection
            // stays on the placeholder at index 0.
            ListItem item = ddlBidagent.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["bidagent"].ToString());

            if (item != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(item);
            }
            // Fills the contact fields from the agent table first. The saved values below replace
            // them only when they are non-blank, so a blank saved field shows the agent table's
            // value.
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


            // Cleared first so that repeated loads do not duplicate entries. A saved "a.pdf|b.doc"
            // becomes two items, both ticked; each item's value is its text, so FindByValue
            // locates the item just added.
            cblFileList.Items.Clear();

            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] strAttachment1 = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });


                for (int i = 0; i < strAttachment1.Length; i++)
                {
                    cblFileList.Items.Add(strAttachment1[i]);
                    cblFileList.Items.FindByValue(strAttachment1[i]).Selected = true;
                }
            }

            tbBidweb.Text = dsinfo.Ds.Tables[0].Rows[0]["bidweb"].ToString();
            tbBiddatestar.Text = dsinfo.Ds.Tables[0].Rows[0]["biddatestar"].ToString();
            tbBidopendate.Text = dsinfo.Ds.Tables[0].Rows[0]["bidopendate"].ToString();
            tbWinbider.Text = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
            tbWinbidprice.Text = dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();

            // amountBig shows the result of NumtoChinese applied to the price text just loaded.
            amountBig.Text = lspublicBLL.NumtoChinese(tbWinbidprice.Text);

            cblWinFilelist.Items.Clear();

            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] strAttachment1 = dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split(new char[] { '|' });

                for (int i = 0; i < strAttachment1.Length; i++)
                {
                    cblWinFilelist.Items.Add(strAttachment1[i]);
                    cblWinFilelist.Items.FindByValue(strAttachment1[i]).Selected = true;
                }
            }
        }


        /// <summary>
        /// Uploads into the notice list on demand; the label is shown once the list has at least
        /// one entry.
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
        /// Handles only request-validation exceptions, which ASP.NET raises for posted input that
        /// looks like markup. It writes a message with a back link and clears the error so the
        /// default error page is not shown. Any other exception is left to normal error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            _ = Server.GetLastError();
            if (Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtUpload2Click(object sender, EventArgs e)
        {

            CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);

            if (cblWinFilelist.Items.Count > 0)
            {
                lbFileNameList2.Visible = true;
            }
        }

        /// <summary>
        /// Refreshes the contact fields whenever a different agent is chosen.
        /// </summary>
        protected void DdlBidagentSelectedIndexChanged(object sender, EventArgs e)
        {
            GetBidAgentInfo();
        }

        /// <summary>
        /// Passes the current Iouid along in the query string when opening the agent-add page.
        /// </summary>
        protected void BtAddBidAgentClick(object sender, EventArgs e)
        {
            Response.Redirect("/cg/show/bid/BidAgentAdd.aspx?type=supplementcwgl&iouid=" + lbAppiouid.Text);
        }
    }
}
