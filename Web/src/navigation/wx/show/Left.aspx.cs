/*
 * Prepares the front-end left frame for repair requests on first load. It requires a logged-in
 * user and shows the technician or business menu from GetStaffCategory. It then applies the
 * OA_projectA and ExistStaff (key 维修) rules to the remaining groups. Quitting empties the session
 * and sends the parent frame to the root login.
 */
using System;

using GARTATRO.BLL;
using GARTATRO.Model;
using WX.BLL;

namespace Web.navigation.wx.show
{
    /// <summary>
    /// Left 的摘要说明。
    /// </summary>
    public partial class Left : System.Web.UI.Page
    {
        readonly WXSystem wx_systemBLL = new WXSystem();
        private readonly LSPermission lsPBLL = new LSPermission();
        Mg mg = new Mg();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 是否为未登录返回

                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                #endregion

                // The category decides which menu appears: 维修人员 reveals wx, 业务人员 reveals yw, and
                // any other value, null included, matches no case and changes neither.
                string code = wx_systemBLL.GetStaffCategory(mg.MgId);
                switch (code)
                {
                    case "维修人员":
                        wx.Visible = true;
                        break;
                    case "业务人员":
                        yw.Visible = true;
                        break;
                }

                // Set after the category switch and before the project check, so only the 数据管理系统
                // branch can make back visible.
                back.Visible = false;

                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;

                        // ul03 is only turned on here; without a 维修 staff entry it keeps its
                        // markup visibility.
                        if (lsPBLL.ExistStaff(mg.MgId, "维修"))
                        {
                            ul03.Visible = true;
                        }
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
