/*
 * Drives a device stocktaking page for super or device administrators. The first load checks the
 * session login and role, fills the category list from the system layer and appends an "all" (所有)
 * entry. Submitting a device code and count records the stocktake through the inventory layer
 * under the manager's name. The listing panel is opened by lbtList and hidden by btnBack, and
 * while it is open each successful submission reloads the list for the selected category.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB.BLL;
using SB.Model;
using GARTATRO.Model;


namespace Web.adminm.sb
{
    public class inventory : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbbiaoti;
        protected LinkButton lbtList;
        protected TextBox tbDevice;
        protected TextBox tbNumber;
        protected Button tijiao;
        protected RequiredFieldValidator RequiredFieldValidator9;
        protected Label Label1;
        protected Panel Panel2;
        protected DropDownList ddlCategories;
        protected DataList DataList1;
        protected Button btnBack;
        protected ImageButton imgBHome;
        protected ImageButton imgBExit;

        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// mg is reloaded from Session["mg"] in each handler, because page fields start fresh on
        /// every request.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SB.BLL.SB_Inventory sb_inventoryBLL = new SB.BLL.SB_Inventory();


        /// <summary>
        /// On first load the page requires a login in session and an mgrank containing the
        /// super-administrator or device-administrator text. Response.End stops the page once the
        /// denial script has been written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/adminm/default.aspx");
                }
                lbbiaoti.Text = Session["company"].ToString() + "设备管理";
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/adminm/main.aspx'</script>");
                    Response.End();
                    return;
                }
                dsinfo = sb_systemBLL.selectCategories();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Category names bind from the categories column. 所有 is appended after binding, so
                // it comes last and reaches SelectInventory as plain category text like the
                // others.
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                ddlCategories.Items.Add("所有");
                this.Page.SetFocus(tbDevice);
            }

        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/default.aspx");
        }

        /// <summary>
        /// Session and role are checked again on every submit, because a postback skips Page_Load's
        /// first-load checks.
        /// </summary>
        protected void tijiao_Click(object sender, EventArgs e)
        {
            Label1.Text = "";
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/main.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("设备管理员") == false)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }

            // A device code or count that is empty or only whitespace is rejected before any
            // conversion.
            if (string.IsNullOrWhiteSpace(tbDevice.Text)|| string.IsNullOrWhiteSpace(tbNumber.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备编号和数量均不能为空。')</script>");
                return;
            }
            int _Number;
            try
            {
                // Convert.ToInt16 limits the count to -32768..32767. "40000" or "2.5" throws and
                // lands in the catch with the whole-number alert, while "-3" is accepted.
                _Number = Convert.ToInt16(tbNumber.Text.Trim(),mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备数量请填写整数。')</script>"); return;
            }
            // upInventory receives the trimmed device code, the count and the manager's name. A
            // non-null strException reports failure.
            trinfo = sb_inventoryBLL.upInventory(tbDevice.Text.Trim(), _Number, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            Label1.Text = "编号为：" + tbDevice.Text + "的设备盘点完成。";
            tbDevice.Text = "";
            // The form resets to an empty code and a count of 1, ready for the next device.
            tbNumber.Text = "1";
            // The list is reloaded only while Panel2 is open.
            if (Panel2.Visible == true) viewInventory();
        }

        /// <summary>
        /// Lists inventory rows for the category text selected in ddlCategories. The drop-down is
        /// empty only when the first-load category query failed, because otherwise 所有 is added
        /// after binding.
        /// </summary>
        private void viewInventory()
        {
            if (ddlCategories.Items.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不存在设备类别。')</script>");
                return;
            }
            dsinfo = sb_inventoryBLL.SelectInventory(ddlCategories.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            Panel2.Visible = false;
        }

        /// <summary>
        /// Opens the panel and loads the list. btnBack only hides the panel, leaving DataList1's
        /// last binding in view state.
        /// </summary>
        protected void lbtList_Click(object sender, EventArgs e)
        {
            Panel2.Visible = true;
            viewInventory();
        }
    }
}
