/*
 * Lists the current user's equipment records in four views, lend, return, take and extension
 * requests, each bound to its own DataList with only one visible at a time. The first load picks
 * the view from the type query value, 0 to 3, which is what PreLend sends; later the rblChaxun
 * radio list switches views by item text. From the lend list a user can request an extension, and
 * from the extension list delete a request still marked unreviewed; item-bound handlers show those
 * link buttons only for rows in the matching state. The rblCaozuo list leaves for the lending or
 * taking pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.sb
{
    ///// <summary>
    ///// 概览查询
    ///// </summary>
    public partial class OverView : Page
    {
        /// <summary>
        /// getBLL serves take records; lendandreturnBLL serves lend, return and extension records.
        /// </summary>
        readonly SB.BLL.SBGet getBLL = new SB.BLL.SBGet();                 
        readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        /// <summary>
        /// Hold the latest query and write results; each handler overwrites them.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        ///// <summary>
        ///// 页面加载
        ///// </summary>
        ///// <param name="sender"></param>
        ///// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Default selection so the radio list matches the lend view shown for a missing or
                // unknown type; rblCaozuo is cleared so no operation appears chosen.
                rblChaxun.Items[0].Selected = true;
                rblCaozuo.ClearSelection();
                string strType = Request.QueryString["type"];
                switch (strType)
                {
                    // Case values match rblChaxun's indexes, which PreLend sends as type: 0 lend,
                    // 1 return, 2 take, 3 extension.
                    case "0":
                        rblChaxun.Items[0].Selected = true;
                        GvShowLend();
                        break;
                    case "1":
                        rblChaxun.SelectedIndex = 1;
                        GvShowReturn();
                        break;
                    case "2":
                        rblChaxun.SelectedIndex = 2;
                        GvShowGet();
                        break;
                    case "3":
                        rblChaxun.SelectedIndex = 3;
                        GvShowYanqi();
                        break;
                    // A missing or unrecognised type shows the lend list.
                    default:
                        GvShowLend();
                        break;
                }
            }
        }
        /// <summary>
        /// 主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
        /// <summary>
        /// 显示借用已借记录
        /// </summary>
        private void GvShowLend()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbTitle.Text = "借用设备列表";
            // Lend records for this user with the filter value 所有; rows whose status is 已借 get an
            // extension link through DataList1ItemDataBound.
            dsinfo = lendandreturnBLL.SelectLendStaffId(mg.MgId, "所有");
            // DataList1 becomes the only visible list; each GvShow method binds its own list and
            // hides the other three the same way.
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            DataList1.Visible = true;
            DataList2.Visible = false;
            DataList3.Visible = false;
            DataList4.Visible = false;
        }
        /// <summary>
        /// 显示归还记录
        /// </summary>
        private void GvShowReturn()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbTitle.Text = "归还设备列表";
            dsinfo = lendandreturnBLL.SelectReturnStaffId(mg.MgId);
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            DataList1.Visible = false;
            DataList2.Visible = true;
            DataList3.Visible = false;
            DataList4.Visible = false;
        }
        /// <summary>
        /// 显示领用表
        /// </summary>
        private void GvShowGet()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbTitle.Text = "领用设备列表";
            dsinfo = getBLL.SelectGetStaffId(mg.MgId);
            DataList3.DataSource = dsinfo.Ds;
            DataList3.DataBind();
            DataList1.Visible = false;
            DataList2.Visible = false;
            DataList3.Visible = true;
            DataList4.Visible = false;
        }
        /// <summary>
        /// 显示延期申请记录
        /// </summary>
        private void GvShowYanqi()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbTitle.Text = "延期申请列表";
            dsinfo = lendandreturnBLL.SelectLendDateChangeLenderId(mg.MgId);
            DataList4.DataSource = dsinfo.Ds;
            DataList4.DataBind();
            DataList1.Visible = false;
            DataList2.Visible = false;
            DataList3.Visible = false;
            DataList4.Visible = true;
        }
        /// <summary>
        /// 延期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // PlansReturnDate supplies the requested new return date, parsed with the provider
            // from mg.Cu(); the request is sent only when that date lies in the future, otherwise
            // the click shows nothing.
            DateTime time = Convert.ToDateTime(lendandreturnBLL.PlansReturnDate(), mg.Cu());
            // Labela1 in the clicked item holds the lend record's number, parsed as an integer.
            int iLendNumber = Convert.ToInt32(((Label)e.Item.FindControl("Labela1")).Text, mg.Cu());
            if (time > DateTime.Now)
            {
                // Inserts an extension request for that lend record together with the user's id
                // and name.
                trinfo = lendandreturnBLL.InsLLendDateChange(iLendNumber, time, mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // A success alert appears only when at least one row was written; zero rows gives
                // no message.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交成功，可以点击右上角查询延期申请处理进度。')</script>");
                }
            }
        }
        /// <summary>
        /// 切换查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblChaxunSelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches on the visible item text, so an item renamed in the markup without changing
            // these cases leaves the view as it was.
            string str = rblChaxun.SelectedItem.Text;
            switch (str)
            {
                case "借用":
                    GvShowLend();
                    break;
                case "归还":
                    GvShowReturn();
                    break;
                case "领用":
                    GvShowGet();
                    break;
                case "延期":
                    GvShowYanqi();
                    break;
            }
        }
        /// <summary>
        /// 切换操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblCaozuoSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 goes to the lending page, any other index to the taking page.
            if (rblCaozuo.SelectedIndex == 0)
            {
                Response.Redirect("PreLend.aspx");
            }
            else
            {
                Response.Redirect("PreGet.aspx");
            }
        }
        /// <summary>
        /// 删除延期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList4ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Labela1 in an extension item holds the request number passed to DelLendDateChange;
            // its result is not checked and the list is reloaded either way.
            string strNumber = ((Label)e.Item.FindControl("Labela1")).Text;
            trinfo = lendandreturnBLL.DelLendDateChange(strNumber);
            GvShowYanqi();
        }
        /// <summary>
        /// 设置显示控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList4ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only item and alternating-item rows carry record data, so other item types are
            // skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbView = (Label)e.Item.FindControl("Label4");
                LinkButton linkB = (LinkButton)e.Item.FindControl("LinkButton1");
                // The delete link shows only for requests whose status label reads exactly 未审核.
                if (string.Equals(lbView.Text, "未审核", StringComparison.Ordinal))
                {
                    linkB.Visible = true;
                }
                else
                {
                    linkB.Visible = false;
                }
            }
        }

       

        /// <summary>
        /// Shows DataList1's extension link only for rows whose Label7 status is exactly 已借, so
        /// other lend states cannot request an extension.
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbView = (Label)e.Item.FindControl("Label7");
                LinkButton linkB = (LinkButton)e.Item.FindControl("LinkButton1");
                if (string.Equals(lbView.Text, "已借", StringComparison.Ordinal))
                {
                    linkB.Visible = true;
                }
                else
                {
                    linkB.Visible = false;
                }
            }
        }
    }
}
