/*
 * A read-only page for searching contract checks: the query-string value t picks which contracts
 * are listed and where the back link points. Checker turns t into the argument for
 * contractBLL.SelectCheck, and GvShow binds the result into dlShow. DlShowItemCommand swaps the
 * list for the plList panel, which shows the full contract record, its attachments and its check
 * history; BtBackClick swaps back and blanks the panel. Nothing is written here; the only actions
 * are viewing and downloading attachment files.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.m.cg.contract {
    public partial class ContractCheckSearch : System.Web.UI.Page {
        DataSetInfo dsinfo = new DataSetInfo();
        readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Loaded from the session only inside Checker; on later postbacks it stays the initial
        /// instance, and DlCheckItemDataBound passes its Cu() result when parsing the record count.
        /// </summary>
        Mg mg = new Mg();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        protected void Page_Load(object sender, EventArgs e) {
            if (!Page.IsPostBack) {
                // Only t values 1 and 2 relabel HyperLink3; any other value keeps the markup's
                // text and link.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["t"])) {
                    switch (Request.QueryString["t"]) {
                        case "1":
                            HyperLink3.Text = "合同审核";
                            HyperLink3.NavigateUrl = "ContractCheck.aspx";
                            break;
                        case "2":
                            HyperLink3.Text = "合同审批";
                            HyperLink3.NavigateUrl = "ContractCheck2.aspx";
                            break;
                    }
                }
                GvShow();
            }
        }

        /// <summary>
        /// Maps t to the SelectCheck argument. A value of 1 gives the session user's id and 2 gives
        /// an empty string. Anything else, including a missing t, gives the sentinel "error", which
        /// GvShow treats as nothing to load.
        /// </summary>
        private string Checker() {
            if (Session["mg"] == null) {
                // Response.Redirect with only a URL ends the response, so the cast below runs only
                // when a session user exists.
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string checker = "error";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["t"])) {
                switch (Request.QueryString["t"]) {
                    case "1":
                        checker = mg.MgId;
                        break;
                    case "2":
                        checker = "";
                        break;
                }
            }

            return checker;
        }


        private void GvShow() {
            string checker = Checker();
            // With the sentinel, nothing is queried and dlShow and plList keep the visibility set
            // in the markup.
            if (!string.Equals(checker, "error", StringComparison.Ordinal)) {
                dsinfo = contractBLL.SelectCheck(checker);
                if (dsinfo.StrException != null) {
                    // The alert carries the business layer's message, and the list is neither
                    // bound nor shown.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                dlShow.DataSource = dsinfo.Ds;
                dlShow.DataBind();
                // The list is shown only after a successful bind, with the detail panel hidden.
                dlShow.Visible = true;
                plList.Visible = false;
            }
        }


        protected void DlShowItemCommand(object source, DataListCommandEventArgs e) {
            dlShow.Visible = false;
            plList.Visible = true;
            // The clicked item's id is used for the lookup, then overwritten by the row's conid
            // column, so lbid ends up holding the stored contract id.
            lbid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            System.Data.DataTable dt = contractBLL.Select(lbid.Text);
            if (dt.Rows.Count > 0) {
                lbid.Text = dt.Rows[0]["conid"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString())) {
                    // attachment holds file names joined by '|', so "x.pdf|y.jpg" becomes two
                    // items that BlFujianClick downloads from cg\ht\.
                    string[] str = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++) {
                        blFujian.Items.Add(str[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();
                // Bound twice: the first pass gives the item count for lbCheckerCount, and the
                // second lets DlCheckItemDataBound find the last record. For example, a count of 4
                // makes index 3 the last.
                dlCheck.DataSource = checkBLL.Select(lbid.Text, "合同");
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataBind();
            }
        }

        /// <summary>
        /// Shows the list again without a new query, then blanks every detail label, the attachment
        /// list and the history so the next contract starts empty.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e) {
            dlShow.Visible = true;
            plList.Visible = false;
            lbid.Text = "";
            lbTitle.Text = "";
            lbOtherid.Text = "";
            lbCompany.Text = "";
            lbConsigner.Text = "";
            lbAddress.Text = "";
            lbTel.Text = "";
            lbEmail.Text = "";
            lbDepositbank.Text = "";
            lbBankaccount.Text = "";
            lbBusinesslicense.Text = "";
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
        }

        /// <summary>
        /// Shared download handler that picks the folder from the sending list's ID: blPlan reads
        /// from cg\htplan\, blFujian reads from cg\ht\, and any other ID passes an empty path. The
        /// file name is the clicked item's text.
        /// </summary>
        protected void BlFujianClick(object sender, BulletedListEventArgs e) {
            string strPath = "";
            BulletedList lb = (BulletedList)sender;
            if (lb != null) {
                switch (lb.ID) {
                    case "blPlan":
                        strPath = @"cg\htplan\";
                        break;
                    case "blFujian":
                        strPath = @"cg\ht\";
                        break;
                }

                LsC.DownFile(strPath, lb.Items[e.Index].Text, Page);
            }
        }


        /// <summary>
        /// Uses the same rendering rules as the approval page: one status sentence per decided
        /// value, and Image1 linking to earlier records (solid when finished, dashed when waiting,
        /// none at index 0). Image2 and plCheckOver appear only on a finished last record. For
        /// example, a 转审 record with note x and time T reads "A：转审，说明：x 操作时间：T".
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e) {
            string strStatei = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbCheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbCheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbChecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbChecktime = (Label)e.Item.FindControl("lbchecktime");
            Image I1 = (Image)e.Item.FindControl("Image1");
            Image I2 = (Image)e.Item.FindControl("Image2");
            Panel planCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset before the switch so waiting records and unlisted states never show the
            // closing image or panel.
            I2.ImageUrl = "";
            planCheckOver.Visible = false;
            // A decided text not listed below leaves lbShow empty.
            switch (lbCheckdecided.Text) {
                case "审核通过":
                    strStatei = lbCheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text)) {
                        strStatei += "审核留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    // With a count of 1, the only record (index 0) is both first and last: it gets
                    // no Image1 but does get the closing parts when finished.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strStatei = lbCheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text)) {
                        strStatei += "审批留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    strStatei = @"等待" + lbCheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                // Waiting states only set the dashed link and never close the timeline, even as
                // the last record.
                case "待审批":
                    strStatei = @"等待" + lbCheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "审核未通过":
                    strStatei = lbCheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text)) {
                        strStatei += "审核留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strStatei = lbCheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text)) {
                        strStatei += "审批留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strStatei = lbCheckername.Text + @"：转审，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text)) {
                        strStatei += "说明：" + lbChecknote.Text + " ";
                    }
                    strStatei += "操作时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0) {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1) {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = strStatei;
        }
    }
}
