/*
 * Stock-taking page. A manager enters an item number and a counted quantity, and UpInventory
 * records the count under the manager's name. The category drop-down is filled on first load, and
 * a per-category listing is rebuilt when opened and after each count while it is visible.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.adminm.sb
{
    /// <summary>
    /// 盘点设备
    /// </summary>
    public partial class Inventory : Page
    {
        #region 变量
        /// <summary>
        /// 设备系统业务规则层
        /// </summary>
        private readonly SBSystem sb_systemBLL = new SBSystem();

        /// <summary>
        /// Result holders overwritten by each business-layer call, and the session manager reloaded
        /// per request.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();

        /// <summary>
        /// 盘点业务规则层
        /// </summary>
        private readonly SBInventory sb_inventoryBLL = new SBInventory();

        private readonly LsClass LsC = new LsClass();
        #endregion

        #region 加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    lbbiaoti.Text = Session["company"] + "设备管理";
                }

                // Categories are loaded only on the first GET and then kept by the drop-down
                // across postbacks. If this lookup fails, the drop-down stays empty.
                dsinfo = sb_systemBLL.SelectCategories();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Appended after binding, so "所有" is the last item, and its value equals its text.
                ddlCategories.Items.Add("所有");

                Page.SetFocus(tbDevice);
            }
        }
        #endregion


        #region 首页
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/Main.aspx");
        }
        #endregion

        #region IMG退出
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/Default.aspx");
        }
        #endregion

        #region 确认
        protected void TijiaoClick(object sender, EventArgs e)
        {
            Label1.Text = "";
            if (Session["mg"] == null)
            {
                // A missing session here redirects to /adminm/Main.aspx, not to the login page
                // used elsewhere.
                Response.Redirect("/adminm/Main.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbDevice.Text) || string.IsNullOrWhiteSpace(tbNumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备编号和数量均不能为空。')</script>");
                return;
            }
            int devicenumber;
            try
            {
                // Int16 parsing rejects anything outside -32768 to 32767 as well as non-integers.
                // Both cases show the same alert. Zero and negative counts pass through.
                devicenumber = Convert.ToInt16(tbNumber.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备数量请填写整数。')</script>");
                return;
            }
            trinfo = sb_inventoryBLL.UpInventory(tbDevice.Text.Trim(), devicenumber, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            Label1.Text = "编号为：" + tbDevice.Text + "的设备盘点完成。";
            tbDevice.Text = "";
            // The quantity resets to 1 after each count, ready for the next item.
            tbNumber.Text = "1";

            // The listing is rebuilt only when its panel is open, so the counted item shows up
            // right away.
            if (Panel2.Visible)
            {
                VviewInventory();
            }
        }
        #endregion


        #region 查看盘点表

        /// <summary>
        /// 查看盘点表
        /// </summary>
        private void VviewInventory()
        {
            // Empty only when the category load on first GET failed, since a successful load
            // always appends "所有".
            if (ddlCategories.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('不存在设备类别。')</script>");
                return;
            }
            // A DropDownList's Text returns the selected value, so this passes the category's
            // number field, or the literal "所有" for the appended item.
            dsinfo = sb_inventoryBLL.SelectInventory(ddlCategories.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
        }
        #endregion

        #region 返回
        protected void BtnBackClick(object sender, EventArgs e)
        {
            // Hiding the panel also stops TijiaoClick from rebuilding the listing.
            Panel2.Visible = false;
        }
        #endregion

        #region 查看
        protected void LbtListClick(object sender, EventArgs e)
        {
            Panel2.Visible = true;
            VviewInventory();
        }
        #endregion
    }
}
