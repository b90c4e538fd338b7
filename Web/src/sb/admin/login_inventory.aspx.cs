/*
 * Lets an administrator record counted quantities for devices and view the inventory list for a
 * chosen category. Every request first needs a session "mg" object whose mgrank contains one of
 * two rank strings. Page_Load then fills the category list once and calls viewInventory, which
 * queries SB_Inventory with the selected category and rebinds GridView1. The submit handler
 * normalizes the device number, records the count through upInventory, and then calls
 * viewInventory again so the grid shows the change.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class login_inventory : System.Web.UI.Page
    {
        /// <summary>
        /// These objects are created with each page instance. dsinfo and trinfo are overwritten by
        /// every query or update, and only their strException and ds members are read afterwards.
        /// </summary>
        private SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private SB_Inventory sb_inventoryBLL = new SB_Inventory();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            // mg is reassigned here on every request, so later handlers such as
            // ddlCategories_SelectedIndexChanged can use mg.cu() as a format provider.
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                // Response.End stops the request once the script is written, so neither the data
                // binding below nor any postback handler runs for a user whose rank matches
                // neither string.
                Response.End();
            }
            // The list is bound only on the first request, so a postback keeps the user's selected
            // category, which is restored from view state.
            if(!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.selectCategories();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // The extra item is appended after binding, so it is the last entry rather than
                // the default selection, and viewInventory first queries the first bound category.
                ddlCategories.Items.Add("所有");
                this.viewInventory();
                if (GridView1.Rows.Count > 0)
                {
                    Label1.Text = "共查到" + GridView1.Rows.Count.ToString() + "条数据。";
                }
                else
                {
                    Label1.Text = "没查到数据。";
                }
            }
          
        }
        void viewInventory()
        {
            // This guard covers an empty category list, where ddlCategories.Text would give no
            // category to query.
            if(ddlCategories.Items.Count==0)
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
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbDevicenumber.Text )||string.IsNullOrWhiteSpace(tbNumber.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备编号和数量均不能为空。')</script>");
                return;
            }
            int number;
            try
            {
               // Convert.ToInt16 with mg.cu() as the provider throws for non-integers such as
               // "1.5" and for values outside -32768..32767 such as "40000", and the catch handles
               // both. An input of "12" gives 12, which widens into the int variable.
               number= Convert.ToInt16(tbNumber.Text.Trim(),mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备数量请填写整数。')</script>");
                return;
            }
            Web.sbClass sbClass = new Web.sbClass();
            // The normalized device number is written back to the text box, so the confirmation
            // message below shows the same value that was sent to upInventory.
            tbDevicenumber.Text=sbClass.GetDeviceNumber(tbDevicenumber.Text);
            trinfo =sb_inventoryBLL.upInventory(tbDevicenumber.Text, number,mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            Label1.Text = "编号为：" + tbDevicenumber.Text + "的设备盘点完成。";
            tbDevicenumber.Text = "";
            // After a successful update the device field is cleared and the quantity reset to 1.
            // Label1 keeps the completion message instead of a row count, because viewInventory
            // does not touch the label.
            tbNumber.Text = "1";
            this.viewInventory();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // This runs for every row GridView1 creates, header included, so the first column is
            // hidden throughout but stays in each row's Cells collection.
            e.Row.Cells[0].Visible = false;
        }

        protected void ddlCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the submit path, a category change refreshes the count message as well as the
            // grid.
            this.viewInventory();
            if (GridView1.Rows.Count > 0)
            {
                Label1.Text = "共查到" + GridView1.Rows.Count.ToString(mg.cu()) + "条数据。";
            }
            else
            {
                Label1.Text = "没查到数据。";
            }
        }
    }
}
