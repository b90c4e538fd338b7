/*
 * Looks up lend records from the typed text, with RadioButtonList1 choosing the query. Its first
 * item selects a device-number lookup and any other selection selects a lender lookup. Results
 * bind into DataList1, and changing the radio selection empties the list so that rows from the
 * other mode are not shown.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SB.BLL;

namespace Web.adminm.sb
{
    /// <summary>
    /// 借出/查询借出记录
    /// </summary>
    public partial class SearchLend : Page
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["company"] != null)
                {
                    lbbiaoti.Text = Session["company"] + "设备管理";
                }
            }
        }

        /// <summary>
        /// 回主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/Main.aspx");
        }

        /// <summary>
        /// 回登录界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/Default.aspx");
        }


        protected void TijiaoClick(object sender, EventArgs e)
        {
            // Blank input gives an alert and runs no query.
            if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                if (RadioButtonList1.Items[0].Selected)
                {
                    dsinfo = lendandreturnBLL.SelectLendDevicenumber(tbStaff.Text.Trim());
                }
                else
                {
                    dsinfo = lendandreturnBLL.SelectLendLender(tbStaff.Text.Trim());
                }
                // When the query reports an exception, nothing is rebound and no alert is shown,
                // so the previous results stay visible.
                if (dsinfo.StrException == null)
                {
                    DataList1.DataSource=dsinfo.Ds.Tables[0];
                    DataList1.DataBind();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入设备或人员信息，再查询')</script>");
            }
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Binding null clears results left over from the previously selected lookup mode.
            DataList1.DataSource=null;
            DataList1.DataBind();
        }
    }
}
