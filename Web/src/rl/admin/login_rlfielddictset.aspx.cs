/*
 * Lets an administrator maintain the value lists of dictionary fields. Picking a field in lbList
 * fills lbField with its items through viewField, and the add, edit and delete handlers call
 * rl_listBLL and then reload that list. Page_Load stops any session whose mgrank has neither of
 * two role names. Items whose text is in arrA34 cannot be renamed or deleted. Any strException
 * from the backend is shown in an alert and ends the handler.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.rl.admin
{
    public partial class login_rlfielddictset : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Public ls_publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// btDel_Click and btEditSub_Click compare the selected item's text with this list and
        /// refuse to act on a match.
        /// </summary>
        string[] arrA34 = { "在职", "退休", "调出", "辞职", "辞退", "交流出", "其他" };

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                // On a postback, Response.End cuts the response off here, so no button handler
                // runs. On a first load, the alert runs as a startup script and sends the parent
                // frame away.
                if (this.Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
        }
        protected void lbList_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewField();
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(lbField.SelectedValue))
            {
                if (arrA34.Contains(lbField.SelectedItem.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + lbField.SelectedItem.Text + "为内置项目，不能删除。')</script>");
                    return;
                }
                int rowscount = -1;
                // The first character of the selected list value picks where usages are counted.
                // "A" counts in rl_archivaldata with the list value as the second argument, and
                // "a" counts in rl_assess with "assess". Any other prefix leaves rowscount at -1,
                // which leads to the "already used" alert, so deletion goes ahead only on a count
                // of exactly 0.
                switch (lbList.SelectedValue.Substring(0, 1))
                {
                    case "A":
                        rowscount = ls_publicBLL.rowscount("rl_archivaldata", lbList.SelectedValue, lbField.SelectedValue);
                        break;
                    case "a":
                        rowscount = ls_publicBLL.rowscount("rl_assess", "assess", lbField.SelectedValue);
                        break;
                }

                if (rowscount == 0)
                {

                    trinfo = rl_listBLL.delField_id(lbField.SelectedValue);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // A zero count means nothing was removed, so the list is not reloaded.
                    if (trinfo.rowscount > 0)
                    {
                        viewField();
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(lbList.SelectedItem.Text) + "的值“" + HttpUtility.JavaScriptStringEncode(lbField.SelectedItem.Text) + "”已经使用，不可删除。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择项目。')</script>");
                return;
            }
        }

        protected void btEdit_Click(object sender, EventArgs e)
        {
            // The two buttons only switch which panel is visible. Changes are made in
            // btEditSub_Click and btAddSub_Click.
            divAdd.Visible = false;
            divEdit.Visible = true;
        }

        protected void btAdd_Click(object sender, EventArgs e)
        {
            divAdd.Visible = true;
            divEdit.Visible = false;
        }

        /// <summary>
        /// Rebinds lbField for the field selected in lbList. The text comes from fielditems and the
        /// value from id, which is the value passed to updateField and delField_id.
        /// </summary>
        private void viewField()
        {
            String fieldname = lbList.SelectedValue;

            dsinfo = rl_listBLL.select_FieldName(fieldname, "0");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbField.DataSource = dsinfo.ds;
            lbField.DataTextField = "fielditems";
            lbField.DataValueField = "id";
            lbField.DataBind();
            // Selecting the first item keeps SelectedValue non-empty after each reload, so Edit or
            // Delete acts on that item unless the user picks another.
            if (lbField.Items.Count > 0) { lbField.Items[0].Selected = true; }
        }

        protected void btEditSub_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbField.SelectedValue))
            {
                if (arrA34.Contains(lbField.SelectedItem.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + lbField.SelectedItem.Text + "为内置项目，不能更改。')</script>");
                    return;
                }

                trinfo = rl_listBLL.updateField(lbField.SelectedValue.Trim(), tbEdit.Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (trinfo.rowscount > 0) { viewField(); }
                // The box is cleared even when no row changed, but not after a backend error.
                tbEdit.Text = "";
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择项目。')</script>");
                return;
            }
        }

        protected void btAddSub_Click(object sender, EventArgs e)
        {
            // The text is trimmed but is not checked against arrA34 or against existing items
            // before the insert.
            trinfo = rl_listBLL.ins_fielddict(lbList.SelectedValue, tbAdd.Text.Trim(), "0");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0) { viewField(); }
            tbAdd.Text = "";
        }
    }
}
