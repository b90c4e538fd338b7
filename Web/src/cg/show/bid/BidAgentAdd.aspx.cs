/*
 * Maintains the bid-agent organisations of the user's department. DataList1 shows the department's
 * agents, and ddlPub lists shared agents from Select(). Choosing a shared agent pre-fills the add
 * form and locks the share checkbox. Adding inserts with a Y/N share flag, and DataList commands
 * load a record into the edit form or delete it. BtEditClick saves the edit form using the id
 * stored in lbEditId. When the page is opened with both type and iouid query values, linklist
 * returns the user to the calling page.
 */
namespace Web.cg.show.bid
{
    using CG.BLL;
    using GARTATRO.Model;

    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public partial class BidAgentAdd : System.Web.UI.Page
    {
        readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        readonly CGBidAgent bidagentBLL = new CGBidAgent();
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Response.End ends the request, so unauthorised users never get the lists bound.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // The shared list is bound before the query-string check because that check may
                // return early.
                ViewPubAgent();
                ViewAgent();
                // Both query values must be present. With either one missing, the return link
                // stays hidden and LinkListAddClick has nothing to redirect to.
                if (string.IsNullOrWhiteSpace(Request.QueryString["type"]) || string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    linklist.Visible = false;
                    return;
                }
                linklist.Visible = true;
            }
        }

        private void ViewAgent()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only agents whose department matches mg.MgdDep are listed.
            DataList1.DataSource = bidagentBLL.SelectDep(mg.MgdDep);
            DataList1.DataBind();
        }

        private void ViewPubAgent()
        {
            // No DataValueField is set, so each item's value equals its company text.
            // DdlPubSelectedIndexChanged relies on this when it looks up ddlPub.Text.
            dsinfo = bidagentBLL.Select();
            if (dsinfo.StrException == null)
            {
                ddlPub.DataSource = dsinfo.Ds.Tables[0];
                ddlPub.DataTextField = "company";
                ddlPub.DataBind();
            }
            // The placeholder is inserted even when loading failed, so index 0 is always "请选择".
            // DdlPubSelectedIndexChanged compares against this text.
            ddlPub.Items.Insert(0, "请选择");
        }


        protected void BtAddBidagentClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string platshare = "N";
            // The checkbox maps to the flag "Y" when checked and "N" otherwise.
            // DdlPubSelectedIndexChanged unchecks and disables it after a shared agent has been
            // chosen.
            if (cbShare.Checked)
            {
                platshare = "Y";
            }
            // Arguments are positional and must follow InsDep's order: contacts and address come
            // before tel and email, and the legal representative comes after email. The department
            // comes from mg.MgdDep, not from the form.
            trinfo = bidagentBLL.InsDep(tbCompany.Text.Trim(), tbCompanyid.Text.Trim(), tbContacts.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbLegalrepresentative.Text.Trim(), tbBank.Text.Trim(), tbBankid.Text.Trim(), mg.MgdDep, platshare);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // ErrNum above zero means the name or credit code is already taken, as the alert says;
            // nothing is added.
            if (trinfo.ErrNum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('机构名称或信用代码已经存在，不可添加。')</script>");
                return;
            }
            // After a successful add, the share checkbox is unlocked again, and both lists are
            // rebound so the new agent appears.
            cbShare.Checked = true;
            cbShare.Enabled = true;
            ViewAgent();
            ViewPubAgent();
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["type"]) && !string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
            {
                // Each type value maps to one return page; an unrecognised type leaves the user on
                // this page. Supplement pages receive the id as "Iouid".
                switch (Request.QueryString["type"])
                {
                    case "bid":
                        Response.Redirect("BidEdit1.aspx?iouid=" + Request.QueryString["iouid"]);
                        break;
                    case "supplement":
                        Response.Redirect("/cg/show/supplement/cg/SupplementBid.aspx?Iouid=" + Request.QueryString["iouid"]);
                        break;
                    case "supplementcw":
                        Response.Redirect("/cg/show/supplement/cw/SupplementBid.aspx?Iouid=" + Request.QueryString["iouid"]);
                        break;
                    case "supplementcwgl":
                        Response.Redirect("/cg/show/supplement/cwgl/SupplementBid.aspx?Iouid=" + Request.QueryString["iouid"]);
                        break;
                }
            }
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The record id comes from the lbId label inside the clicked item's template.
            var lbDepId = (Label)e.Item.FindControl("lbId");
            var thisId = lbDepId.Text;
            switch (e.CommandName)
            {
                case "select":
                    dsinfo = bidagentBLL.SelectDepId(thisId);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // When a row is found, the edit fields are filled and Literal1 emits a call to
                    // doSubmit2 on the next render. With no rows, nothing changes.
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
                        Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    }
                    break;
                case "delete":
                    trinfo = bidagentBLL.DelDep(thisId);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // The list is rebound only after a successful delete.
                    ViewAgent();
                    break;
            }

        }

        protected void BtEditClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // lbEditId was set by the "select" command and identifies the row to update. The order
            // of arguments differs from InsDep: the id sits between email and the legal
            // representative.
            trinfo = bidagentBLL.UpdateDep(tbCompanyEdit.Text.Trim(), tbCompanyidEdit.Text.Trim(), tbContactsEdit.Text.Trim(), tbAddressEdit.Text.Trim(), tbTelEdit.Text.Trim(), tbEmailEdit.Text.Trim(), lbEditId.Text, tbLegalrepresentativeEdit.Text.Trim(), tbBankEdit.Text.Trim(), tbBankidEdit.Text.Trim(), mg.MgdDep);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // ErrNum above zero means the new name or credit code collides with another agent; the
            // edit form stays open.
            if (trinfo.ErrNum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('机构名称或信用代码与其它机构重复，请核实。')</script>");
                return;
            }
            // On success, Literal1 emits btnclose, and the department list is refreshed.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewAgent();
        }

        protected void DdlPubSelectedIndexChanged(object sender, EventArgs e)
        {
            // An ordinal comparison against the placeholder decides whether a real agent was
            // chosen.
            if (!string.Equals(ddlPub.Text, "请选择", StringComparison.Ordinal))
            {
                dsinfo = bidagentBLL.Select(ddlPub.Text);
                // When no matching row is found, the form and the checkbox are left as they were.
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    tbCompany.Text = dsinfo.Ds.Tables[0].Rows[0]["company"].ToString();
                    tbCompanyid.Text = dsinfo.Ds.Tables[0].Rows[0]["companyid"].ToString();
                    tbContacts.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                    tbAddress.Text = dsinfo.Ds.Tables[0].Rows[0]["address"].ToString();
                    tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString();
                    tbEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["email"].ToString();
                    tbLegalrepresentative.Text = dsinfo.Ds.Tables[0].Rows[0]["legalrepresentative"].ToString();
                    tbBank.Text = dsinfo.Ds.Tables[0].Rows[0]["bank"].ToString();
                    tbBankid.Text = dsinfo.Ds.Tables[0].Rows[0]["bankid"].ToString();
                    // Details copied from a shared agent are saved with share flag "N", because
                    // the box is unchecked and locked until the placeholder is chosen again or an
                    // add succeeds.
                    cbShare.Checked = false;
                    cbShare.Enabled = false;
                }
            }
            else
            {
                cbShare.Checked = true;
                cbShare.Enabled = true;
            }
        }

    }
}
