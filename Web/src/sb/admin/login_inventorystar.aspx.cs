/*
 * Starts an inventory run for one category or for all of them. The first load fills ddlCategories
 * from selectCategories and puts '所有' at index 0. The button passes the selected text to
 * SB_Inventory.Inventory. Rank checks run on the first load and again on each click.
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
    public partial class login_inventorystar : System.Web.UI.Page
    {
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
            // Postbacks skip the rank check and the rebind, so the dropdown's items and selection
            // come from view state.
            if(!Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                    return;
                }
                
                dsinfo = sb_systemBLL.selectCategories();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // The entry is inserted after DataBind so the bind does not remove it. When it is
                // selected, the literal itself reaches Inventory as the category text.
                ddlCategories.Items.Insert(0, "所有");
            }
        }

        protected void btShengcheng_Click(object sender, EventArgs e)
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank check repeats here because Page_Load checks rank only on first load.
            if (mg == null || (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                return;
            }
            // With only DataTextField set, each item's value equals its text, so Text returns the
            // selected category name.
            trinfo = sb_inventoryBLL.Inventory(ddlCategories.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生成成功。')</script>");
        }
    }
}
