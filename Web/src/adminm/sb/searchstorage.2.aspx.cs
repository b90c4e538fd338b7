/*
 * Searches stock by category and keyword. On first load the category list is filled once, with 所有
 * (all) inserted at the top. Each search passes the selected category text and the trimmed keyword
 * to select_storage_m and binds the result to DataList1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm.sb
{
    public partial class searchstorage : System.Web.UI.Page
    {
        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                lbbiaoti.Text = Session["company"].ToString() + "设备管理";
                // Dropdown items persist in view state across postbacks, so the categories are
                // loaded only on first load.
                dsinfo = sb_systemBLL.selectCategories();
                DropDownList1.DataSource = dsinfo.ds.Tables[0];
                DropDownList1.DataTextField = "categories";
                DropDownList1.DataBind();
                DropDownList1.Items.Insert(0, "所有");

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

        protected void tijiao_Click(object sender, EventArgs e)
        {
            // With no DataValueField set, DropDownList1.Text is the selected category name, or 所有
            // when the inserted first item is chosen.
            dsinfo = storageBLL.select_storage_m(DropDownList1.Text, tbStaff.Text.Trim());
            // On an error the previous results stay in place and no message is shown.
            if (dsinfo.strException == null)
            {
                DataList1.DataSource = dsinfo.ds.Tables[0];
                DataList1.DataBind();
            }
        }
    }
}
