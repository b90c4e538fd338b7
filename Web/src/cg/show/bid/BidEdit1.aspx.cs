/*
 * Edits the first stage of a bid record on a web form. On first load it fills the agent dropdown
 * for the session's department, then loads the record named by the `iouid` query value into the
 * fields and a checked file list. Saving does four things in order: it gathers the agent, contact
 * and title fields; it joins the checked file names with '|' into `bidplan`; it writes the record
 * and only then deletes the unchecked files; and it either runs the check step in `AppCheck` or
 * sends a pending-review message before redirecting to Bid.aspx. `Page_Load` and the save handler
 * each re-read `Session["mg"]` and the permission check, because every postback builds a fresh
 * page object.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using CG.BLL;

namespace Web.cg.show.bid
{
    public class BidEdit1 : System.Web.UI.Page
    {

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected System.Web.UI.WebControls.LinkButton linklist;
        protected System.Web.UI.WebControls.Label lbBidid;
        protected System.Web.UI.WebControls.Label lbDepartment;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected System.Web.UI.WebControls.DropDownList ddlBidagent;
        protected System.Web.UI.WebControls.Button btAddBidAgent;
        protected System.Web.UI.WebControls.TextBox tbContacts;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator28;
        protected System.Web.UI.WebControls.TextBox tbBidagenttel;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.TextBox tbBidagentemail;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator10;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.Button btUpload;
        protected System.Web.UI.WebControls.Label lbFileNameList;
        protected System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected System.Web.UI.WebControls.DropDownList ddlState;
        protected System.Web.UI.WebControls.Button btAddNotice;
        /// <summary>
        /// The business-layer helpers and result holders are created anew for each request, so
        /// nothing in these fields survives between postbacks except what the controls keep in view
        /// state.
        /// </summary>
        private readonly CGCheck CheckBLL = new CGCheck();
        private readonly CgClass CgC = new CgClass();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly CGBidlist BidListBLL = new CGBidlist();
        private readonly CGBidAgent BidAgentBLL = new CGBidAgent();
        /// <summary>
        /// `dsinfo` and `trinfo` hold the most recent read and write results; callers test their
        /// `StrException` for non-null to detect failure.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// `type` and `role` carry the same text but go to different calls: `role` to the check
        /// lookups and `CheckBLL.Up`, `type` to `CheckBLL.Up` and the pending-review messages.
        /// </summary>
        private readonly string type = "竞争性采购";
        private readonly string role = "竞争性采购";
        /// <summary>
        /// Category passed to every upload of plan files, so they are stored apart from files
        /// uploaded under other categories.
        /// </summary>
        private readonly string FileType = "bidplan";

        #region 页面事件

        protected void Page_Load(object sender, EventArgs e)
        {
            // `Response.Redirect(string)` ends the response, so a request without a session value
            // never reaches the cast below.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // On a permission failure the page writes a script that alerts and navigates away, and
            // `Response.End` stops processing so no postback handler runs afterwards.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // The loaders run only on the first GET, because on postback the controls restore the
            // user's edits from view state and reloading would overwrite them.
            if (!Page.IsPostBack)
            {
                // `ShowBidAgent` must run first because `ShowBid` looks up the saved agent among
                // the dropdown's items.
                ShowBidAgent();

                ShowBid();
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            string bidid = lbBidid.Text;
            // The placeholder is the item `ShowBidAgent` inserts at index 0. `Text` returns the
            // selected value, which equals the text for items added by string.
            if(string.Equals(ddlBidagent.Text, "请选择")){
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择代理机构。')</script>");
                return;
            }
            string bidagent = ddlBidagent.Text;
            string contacts = tbContacts.Text.Trim();
            string bidagenttel = tbBidagenttel.Text.Trim();
            string bidagentemail = tbBidagentemail.Text.Trim();
            string bidnoticetitle = tbTitle.Text.Trim();
            string bidplan = "";
            var toDelete = new System.Collections.Generic.List<string>();
            // A file that was chosen but not yet sent with the upload button is uploaded here, but
            // only while the list is empty. If the list already has items, the chosen file is
            // ignored on save.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                if (cblFileList.Items.Count == 0)
                {
                    CgC.UploadFile(FileUpload1, cblFileList, lbBidid.Text, FileType);
                }
            }
            if (cblFileList.Items.Count > 0)
            {
                if (cblFileList.Items.Count > 0)
                {
                    // Checked items build the stored list, and unchecked ones are queued for
                    // deletion. For example, with `a.doc` and `b.pdf` checked and `c.xls`
                    // unchecked, this gives `"a.doc|b.pdf|"` and `toDelete` = [`c.xls`].
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            bidplan = bidplan + cblFileList.Items[i].Text + "|";
                        }
                        else
                        {
                            toDelete.Add(cblFileList.Items[i].Text);
                        }
                    }

                    // Removes the trailing separator, so the example becomes `"a.doc|b.pdf"`. With
                    // nothing checked, `bidplan` stays empty.
                    bidplan = bidplan.TrimEnd('|');
                }
            }
            // A blank title saves nothing and deletes no files; only the alert in the else branch
            // is shown.
            if (!string.IsNullOrWhiteSpace(bidnoticetitle))
            {
                // `ddlState` always carries the value `ShowBid` forced on first load unless the
                // user changed it, and the department comes from the loaded record rather than
                // from the session.
                trinfo = BidListBLL.UpdateBidList(bidid, bidagent, contacts, bidagenttel, bidagentemail, bidnoticetitle, bidplan, mg.MgId, mg.MgName, ddlState.SelectedValue, lbDepartment.Text);
                // Returning here, before the deletions, keeps unchecked files on disk while the
                // stored record still lists them.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Unchecked files leave the disk only once the record no longer lists them.
                foreach (string file in toDelete)
                {
                    CgC.DelFile(lbBidid.Text, file);
                }

                // Any non-empty result from the check lookup for this bid, role and user sends the
                // edit straight into `AppCheck` with the approval value; an empty result only
                // sends the pending-review message.
                if (CheckBLL.GetCheckDcided(bidid, role, mg.MgId) != string.Empty)
                {
                    AppCheck(bidid, "审核通过", "", lbDepartment.Text);
                    // `AppCheck` reports each failure by registering a startup script under the
                    // empty key. Testing that key catches the failure and skips the redirect,
                    // which would otherwise discard the alert.
                    if (Page.ClientScript.IsStartupScriptRegistered(GetType(), ""))
                    {
                        return;
                    }
                }
                else
                {
                    CgC.SendMessageApp0(bidid, type, "待审核");
                }

                Response.Redirect("Bid.aspx");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
            }
        }

        /// <summary>
        /// Records the check through `CheckBLL.Up`. It then branches on whether the checker stored
        /// for this bid and role is the current user: if so, it marks the bid approved and runs
        /// `Zbgl`; if not, it marks the bid in review and sends the pending message. Every failure
        /// path registers an alert under the empty key and returns, which is how `BtAddNoticeClick`
        /// detects it.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            trinfo = CheckBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment,type);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
  
            // The ordinal comparison requires an exact, case-sensitive match of the stored checker
            // id with `MgId`.
            if (string.Equals(CheckBLL.GetChecker(strAppiouid, role), mg.MgId, StringComparison.Ordinal))
            {
                trinfo = BidListBLL.UpdateBidList(strAppiouid, "审核通过");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                // `Zbgl` returns text, and any non-blank result is shown as an alert and treated
                // as a failure by the caller.
                string strright = BidListBLL.Zbgl(strAppiouid);
                if (!string.IsNullOrWhiteSpace(strright))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strright + "')</script>");
                    return;
                }

            }
            else
            {
                trinfo = BidListBLL.UpdateBidList(strAppiouid, "审核中");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                CgC.SendMessageApp0(strAppiouid, type, "待审核");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// No `DataValueField` is set, so each item's value equals its company text;
        /// `GetBidAgentInfo` relies on this when it looks up by `SelectedItem.Value`. With agents A
        /// and B the list becomes [placeholder, A, B, no-agent].
        /// </summary>
        private void ShowBidAgent()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];

            ddlBidagent.DataSource = BidAgentBLL.SelectDep(mg.MgdDep);
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            ddlBidagent.Items.Add("无代理");
            ddlBidagent.Items.Insert(0,"请选择");
        }

        /// <summary>
        /// Clears the contact boxes for the placeholder and the no-agent item. For any other item
        /// it fills them from the first row returned for that company, or clears them when no row
        /// comes back.
        /// </summary>
        private void GetBidAgentInfo()
        {
            if (string.Equals(ddlBidagent.Text, "无代理", StringComparison.Ordinal) || string.Equals(ddlBidagent.Text, "请选择", StringComparison.Ordinal))
            {
                tbContacts.Text = string.Empty;
                tbBidagenttel.Text = string.Empty;
                tbBidagentemail.Text = string.Empty;
            }
            else
            {
                DataTable dt = BidAgentBLL.SelectAgentDep(ddlBidagent.SelectedItem.Value);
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
        }
        private void ShowBid()
        {
            // A missing `iouid` is passed to `SelectBidList` unchanged.
            string iouid = Request.QueryString["iouid"];
            dsinfo = BidListBLL.SelectBidList(iouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Only the first row is read. Contact, tel and email overwrite the boxes only when
            // non-blank.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbBidid.Text = dsinfo.Ds.Tables[0].Rows[0]["bidid"].ToString();
                tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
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

                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidplan"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // Each stored name becomes a checked item. For example, `"a.doc|b.pdf"` gives
                    // two checked items; `FindByValue` finds the item just added, or the first
                    // earlier one if the name repeats.
                    string[] file = dsinfo.Ds.Tables[0].Rows[0]["bidplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < file.Length; i++)
                    {
                        cblFileList.Items.Add(file[i]);
                        cblFileList.Items.FindByValue(file[i]).Selected = true;
                    }
                }
            }

            // The state is reset to this fixed value on every first load, whatever the record
            // held. The value must be one of `ddlState`'s items, or setting it throws.
            ddlState.SelectedValue = "编辑";
            // When the saved agent is not in the list, or no row was found, the dropdown keeps its
            // default first item, the placeholder. `GetBidAgentInfo` then clears the contact boxes
            // filled above.
            ListItem myitem = dsinfo.Ds.Tables[0].Rows.Count > 0 ? ddlBidagent.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["bidagent"].ToString()) : null;
            if (myitem != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(myitem);
            }
            else
            {
                GetBidAgentInfo();
            }
        }
        #endregion

        #region 控件事件

        /// <summary>
        /// Sends the chosen file through `CgC.UploadFile` together with the list, and reveals the
        /// file-list label once the list has any items.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbBidid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Handles only request-validation errors, raised when posted text looks like markup. It
        /// writes a message with a back link and clears the error, so the default error page is not
        /// shown; other errors pass on unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            var exception = HttpContext.Current.Server.GetLastError();
            if (exception is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void DdlBidagentSelectedIndexChanged(object sender, EventArgs e)
        {
            GetBidAgentInfo();
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("Bid.aspx");
        }

        /// <summary>
        /// Passes `type=bid` and the current bid id in the query string to the agent-adding page.
        /// </summary>
        protected void BtAddBidAgentClick(object sender, EventArgs e)
        {
            Response.Redirect("BidAgentAdd.aspx?type=bid&iouid=" + lbBidid.Text);
        }
        #endregion
    }
}
