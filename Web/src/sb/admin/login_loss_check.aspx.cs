/*
 * Lists loss reports that are waiting for review and lets an administrator decide on one at a
 * time. Page_Load checks the session user and role and calls gvshow, which loads the list and
 * builds the pager. Selecting a row fills the read-only labels of plLossCheck from the record.
 * btTijiao_Click reads those labels back, together with the decision controls, sends the decision
 * through update_Loss_Manager, and on success refreshes the list and clears the form.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_loss_check : Page
    {
        SB.BLL.SB_Loss lossBLL = new SB.BLL.SB_Loss();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Passed to select_Loss unchanged, so the list query always gets an empty string here.
        /// </summary>
        private string strFinalcheckdecided = "";
        /// <summary>
        /// Taken from the "page" query parameter on the first load and again when the decision is
        /// submitted.
        /// </summary>
        private int nPage;
        private string strPageName = "login_loss_check.aspx";
        private string strManagerdecided = "";
        private string strManagernote = "";
        /// <summary>
        /// These values are filled in btTijiao_Click from the labels set when a row is selected;
        /// each request starts with a new instance, so they begin at their defaults.
        /// </summary>
        private int nLossId;
        private bool blFinal;
        private int nLossnumber;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument Response.Redirect ends the response here.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                // Only a role containing "超级管理员" may mark a decision as final.
                if (!mg.mgrank.Contains("超级管理员"))
                {
                    chbfinal.Enabled = false;
                }
                // A missing "page" parameter converts to 0.
                nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
                gvshow();
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // Re-reads the page number so the list refresh below stays on the same page.
            nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
            // The labels are empty until a row has been selected, so the parse is skipped then.
            if (!string.IsNullOrWhiteSpace(lbLossnumber.Text))
            {
                nLossnumber = Convert.ToInt32(lbLossnumber.Text.Trim(), mg.cu());
            }
            strManagerdecided = ddlManagerdecided.Text;
            strManagernote = tbManagernote.Text;
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                nLossId = Convert.ToInt32(lbId.Text, mg.cu());
            }
            // blFinal starts false on each request and becomes true only when the box is checked.
            if (chbfinal.Checked)
            {
                blFinal = true;
            }
            string strLendid = "";
            // For staff applications the matching borrow record is looked up by staff number,
            // device number and the status "已借".
            if (string.Equals(lbApplicantkinds.Text, "员工申请", StringComparison.Ordinal))
            {
                dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text, lbDevicenumber.Text, "已借");
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // When several borrow records match, the first row's id is used.
                    strLendid = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                }
                else
                {
                    // With no matching borrow record, the decision is turned into a final
                    // rejection with a fixed note, whatever the administrator chose.
                    strManagerdecided = "不同意报损";
                    strManagernote = "没有报损的设备";
                    blFinal = true;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有报损的设备,作不同意报损处理。')</script>");
                }
            }
            // Sends the device, quantity, applicant kind, reviewer name, decision, note, borrow
            // id, report id and final flag in one call.
            trinfo = lossBLL.update_Loss_Manager(lbDevicenumber.Text,nLossnumber, lbApplicantkinds.Text,mg.mgname, strManagerdecided, strManagernote, Convert.ToInt32(strLendid, mg.cu()), nLossId, blFinal);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            // The form is reset and hidden only when at least one row was updated; otherwise it
            // stays as it was.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损操作成功。')</script>");
                gvshow();
                resetdevice();
                plLossCheck.Visible = false;
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            plLossCheck.Visible = true;
            // The report id comes from Cells[0], which GridView1_RowCreated hides.
            dsinfo = lossBLL.select_Loss_id(Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text, mg.cu()));
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbLossnumber.Text = dt.Rows[0]["lossnumber"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbLosscause.Text = dt.Rows[0]["losscause"].ToString();
                lbLossnote.Text = dt.Rows[0]["lossnote"].ToString();
                lbApplicantkinds.Text = dt.Rows[0]["applicantkinds"].ToString();
                lbStaffnumber.Text = dt.Rows[0]["lossapplicantid"].ToString();
                lbStaff.Text = dt.Rows[0]["lossapplicant"].ToString();
                lbApplicanttime.Text = dt.Rows[0]["applicanttime"].ToString();
            }
        }

        /// <summary>
        /// Clears every label filled by GridView1_SelectedIndexChanging, and sets the decision back
        /// to "同意报损" and final to unchecked.
        /// </summary>
        private void resetdevice()
        {
            lbId.Text = "";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbConfiguration.Text = "";
            lbLossnumber.Text = "";
            lbUnit.Text = "";
            lbLosscause.Text = "";
            lbLossnote.Text = "";
            lbApplicantkinds.Text = "";
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
            lbApplicanttime.Text = "";
            ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = "";
            chbfinal.Checked = false;
        }

        void gvshow()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            // The result replaces the freshly created instance on the line above.
            dsinfo = lossBLL.select_Loss(strFinalcheckdecided, nPage);
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "没有待审核的报损申请。"; 
            }
            allowpage.InnerHtml = "";
            // A pager is built only when strstaffnum has text; that text is passed as the query
            // string part of the pager links.
            if (!string.IsNullOrWhiteSpace(dsinfo.strstaffnum))
            {
                // The page size here is a fixed 20.
                GARTATRO.Model.allowpaging allowpagepar = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName, dsinfo.strstaffnum);
                allowpage.InnerHtml = allowpagepar.strHtml;
            }
            // The grid is bound even with no rows, so an earlier list is cleared.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for the header and every data row, so the id column is hidden across the whole
            // grid while it still holds the id.
            e.Row.Cells[0].Visible = false;
        }

    }
}
