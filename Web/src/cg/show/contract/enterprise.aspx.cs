/*
 * Lists the companies stored for the current user's department and lets a user with the "采购"
 * permission add, edit or delete them. Page_Load checks login and permission on every request and
 * binds the DataList only on first load; each change handler writes through CgEnterprise and then
 * calls ViewList to rebind. Editing takes two steps: the "select" command loads a record into the
 * popup fields and lbEditId, and BtEditClick later sends those fields back with that id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.contract
{
    public partial class Enterprise : System.Web.UI.Page
    {

        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly CgEnterprise CgEnterpriseBLL = new CgEnterprise();

        private TransitInfo trinfo = new TransitInfo();//事务信息
        private DataSetInfo dsinfo = new DataSetInfo();//查询信息
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission is checked on postbacks too. On a postback the server redirects at
            // once; on first load an alert is shown, the browser navigates away, and return skips
            // the list binding.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                if (this.Page.IsPostBack)
                {
                    Response.Redirect("/cg/show/application/Application.aspx");
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            if (!this.Page.IsPostBack)
            {
                ViewList();
            }
        }

        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Only rows for the user's department (MgdDep) are read.
            dsinfo = CgEnterpriseBLL.Select(mg.MgdDep);//读取公司信息
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
         }

        protected void BtAddBidagentClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The argument order differs from Update's; in both calls the department comes last.
            trinfo = CgEnterpriseBLL.Ins(tbCompany.Text.Trim(), tbCompanyid.Text.Trim(), tbContacts.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), tbSignatory.Text.Trim(),tbBank.Text.Trim(), tbBankid.Text.Trim(), mg.MgdDep);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A positive ErrNum means a duplicate name or credit code, as the alert says, and the
            // list is not reloaded.
            if (trinfo.ErrNum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('供应商名称或信用代码已经存在，不可添加。')</script>");
                return;
            }
            ViewList();
        }


        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Every command reads the record id from the item's lbId label.
            string lbId = ((Label)e.Item.FindControl("lbId")).Text;//读取标签
            switch (e.CommandName)
            {
                case "select"://修改 
                    dsinfo = CgEnterpriseBLL.SelectId(lbId);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    // If the id no longer matches a row, the popup is not opened and the edit
                    // fields keep their old values.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                        tbCompanyEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["company"].ToString();
                        tbCompanyidEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["companyid"].ToString();
                        tbSignatoryEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["signatory"].ToString();
                        tbContactsEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                        tbAddressEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["address"].ToString();
                        tbTelEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString();
                        tbEmailEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["email"].ToString();
                        tbBankEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["bank"].ToString();
                        tbBankidEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["bankid"].ToString();
                        // Calls the client-side doSubmit2 function on render, after the fields are
                        // filled.
                        Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    }
                    break;

                case "delete"://删除
                    trinfo = CgEnterpriseBLL.Del(lbId);
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // Only an exception stops the rebind here; ErrNum is not checked for deletes.
                    ViewList();
                    break;
            }
        }

        protected void BtEditClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // lbEditId, filled by the "select" command, identifies the record; it keeps its text
            // across the postback through view state.
            trinfo = CgEnterpriseBLL.Update(tbCompanyEdit.Text.Trim(), tbCompanyidEdit.Text.Trim(), tbContactsEdit.Text.Trim(), tbAddressEdit.Text.Trim(), tbTelEdit.Text.Trim(), tbEmailEdit.Text.Trim(), lbEditId.Text,tbSignatoryEdit.Text.Trim(), tbBankEdit.Text.Trim(), tbBankidEdit.Text.Trim(),mg.MgdDep);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.ErrNum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('机构名称或信用代码与其它机构重复，请核实。')</script>");
                return;
            }
            // The popup is closed only after a successful update; on a duplicate it stays open
            // with the entered values.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewList();
        }



    }
}
