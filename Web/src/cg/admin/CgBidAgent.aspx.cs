/*
 * Lists bid agencies in a grid and adds, deletes and edits them through a CGBidAgent instance,
 * with editing done in a popup. The first cell of each grid row holds the record id: it is hidden
 * in RowCreated, while the delete and select handlers read its text to identify the record.
 * Selecting a row loads that record into the edit textboxes and writes a script into Literal1 that
 * calls doSubmit2; a successful edit writes one that calls btnclose. After every change,
 * ShowBidAgent rebinds the grid under the current radio filter.
 */
using System;
using System.Web;

using GARTATRO.Model;

using CG.BLL;

namespace Web.cg.admin
{
    public partial class CgBidAgent : System.Web.UI.Page
    {
        /// <summary>
        /// Provides the permission check used in Page_Load.
        /// </summary>
        readonly LsClass LsC = new LsClass();


        readonly CGBidAgent bidagentBLL = new CGBidAgent();

        /// <summary>
        /// Reused result holders; each BLL call overwrites them.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();

        Mg mg = new Mg();
        /// <summary>
        /// Checks run on every request, postbacks included; only the first request lists the
        /// agencies.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                ShowBidAgent();
            }
        }

        protected void BtAddBidagentClick(object sender, EventArgs e)
        {

            // Every agency added here is stored with the fixed state "审核通过" as the last argument.
            trinfo = bidagentBLL.Ins(tbCompany.Text.Trim(), tbCompanyid.Text.Trim(), tbContacts.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbLegalrepresentative.Text.Trim(), tbBank.Text.Trim(), tbBankid.Text.Trim(), "审核通过");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            // A positive ErrNum is treated as a duplicate and answered with a fixed alert. It is
            // checked after StrException and before SuccessRows, so a duplicate neither refreshes
            // the grid nor clears the form.
            if (trinfo.ErrNum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单位名称或信用代码有重复。')</script>"); return;
            }

            if (trinfo.SuccessRows > 0)
            {
                ShowBidAgent();
                ClearTb();
            }
        }

        /// <summary>
        /// Clears only the add-form textboxes; the edit-form fields keep their values.
        /// </summary>
        private void ClearTb()
        {
            tbCompany.Text = "";
            tbCompanyid.Text = "";
            tbContacts.Text = "";
            tbAddress.Text = "";
            tbTel.Text = "";
            tbEmail.Text = "";
            tbLegalrepresentative.Text = "";
            tbBank.Text = "";
            tbBankid.Text = "";
        }

        protected void GvBidagentRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {

            // The record id is the text of the hidden first cell in the clicked row.
            trinfo = bidagentBLL.Del(gvBidagent.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }
            ShowBidAgent();
        }

        /// <summary>
        /// Index 0 of the radio list lists everything; any other choice passes the item's display
        /// text, not its value, to SelectState.
        /// </summary>
        private void ShowBidAgent()
        {
            if (RadioButtonList1.SelectedIndex == 0)
            {
                dsinfo = bidagentBLL.Select();
            }
            else
            {
                dsinfo = bidagentBLL.SelectState(RadioButtonList1.SelectedItem.Text);
            }

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return;
            }
            gvBidagent.DataSource = dsinfo.Ds;
            gvBidagent.DataBind();
        }



        protected void GvRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The variable c is a page-global JavaScript variable set on mouseover, so
                // mouseout restores the colour the row had before the hover.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// RowCreated runs for header and data rows alike, so cell 0 is hidden in each to keep the
        /// columns aligned.
        /// </summary>
        protected void GvBidAgentRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;


            e.Row.Style.Add("word-break", "overflow-wrap");
            // The share is divided by all cells, the hidden one included, using integer division.
            // With 10 cells each gets 10%, leaving the visible columns at 90%; with 7 cells each
            // gets 14%.
            int Cw = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + Cw.ToString(mg.Cu()) + "%");
            }
        }

        protected void GvBidAgentSelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {

            // The record is fetched again by id, so the edit form shows stored values rather than
            // the grid's cell text.
            dsinfo = bidagentBLL.SelectId(gvBidagent.Rows[e.NewSelectedIndex].Cells[0].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                tbCompanyEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["company"].ToString();
                tbCompanyidEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["companyid"].ToString();
                tbLegalrepresentativeEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["legalrepresentative"].ToString();
                tbContactsEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                tbAddressEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["address"].ToString();
                tbTelEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString();
                tbEmailEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["email"].ToString();
                tbBankEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["bank"].ToString();
                tbBankidEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["bankid"].ToString();
                // The script runs when the page renders and calls the client function doSubmit2;
                // it is written only when a row was found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            }
        }

        protected void BtEditClick(object sender, System.EventArgs e)
        {

            // Arguments differ in order from Ins: the id from lbEditId, set when the row was
            // selected, is the seventh argument, so Up targets the record loaded into the form.
            trinfo = bidagentBLL.Up(tbCompanyEdit.Text.Trim(), tbCompanyidEdit.Text.Trim(), tbContactsEdit.Text.Trim(), tbAddressEdit.Text.Trim(), tbTelEdit.Text.Trim(), tbEmailEdit.Text.Trim(), lbEditId.Text, tbLegalrepresentativeEdit.Text.Trim(), tbBankEdit.Text.Trim(), tbBankidEdit.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            // A positive ErrNum means the name or code clashes with another agency; the popup
            // stays open and the grid is not refreshed.
            if (trinfo.ErrNum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('机构名称或信用代码与其它机构重复，请核实。')</script>"); return;
            }
            // Closing the popup and rebinding happen only when neither an exception nor a
            // duplicate was reported.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ShowBidAgent();

        }

        /// <summary>
        /// Rebinds with the new filter; ShowBidAgent reads the selection itself.
        /// </summary>
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowBidAgent();
        }
    }
}
