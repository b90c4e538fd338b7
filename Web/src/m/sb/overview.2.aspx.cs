/*
 * Shows the signed-in user's device records as one of four lists (borrowed, returned, received and
 * extension requests) and lets the user request or cancel extensions. Each gvshow_ method reads
 * the user from Session["mg"], binds its own DataList with rows for that user's mgid, and hides
 * the other three, so only one list is visible at a time. On the first request the list is chosen
 * by the "type" query value, and on later postbacks by rblChaxun. Row commands write through
 * SB_Lendandreturn, and rblCaozuo leaves for the borrow or receive pages.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using LS.DBUtility;

namespace Web.m.sb
{
    public partial class overview : System.Web.UI.Page
    {
        SB.BLL.SB_Get getBLL = new SB.BLL.SB_Get();
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Leaves no operation preselected, so any later pick counts as a change and raises
                // rblCaozuo_SelectedIndexChanged.
                rblChaxun.Items[0].Selected = true;//设置默认选项
                rblCaozuo.ClearSelection();//设置操作选项没选中
                //获取标志
                string jibie = Request.QueryString["type"];
                // Setting SelectedIndex clears the earlier selection of item 0, so one query
                // option stays checked. A missing or unknown type shows the borrowed list with
                // item 0 selected.
                switch (jibie)
                {
                    case "0":
                        rblChaxun.Items[0].Selected = true;
                        gvshow_lend();
                        break;
                    case "1":
                        rblChaxun.SelectedIndex = 1;
                        gvshow_return();
                        break;
                    case "2":
                        rblChaxun.SelectedIndex = 2;
                        gvshow_get();
                        break;
                    case "3":
                        rblChaxun.SelectedIndex = 3;
                        gvshow_yanqi();
                        break;
                    default:
                        gvshow_lend();
                        break;
                }
            }
        }

        #region ---------回到主页和退出重新登录-----------
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Drops every session value, mg included, before going back to the login page.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
        #endregion

        #region 借用设备列表
        private void gvshow_lend()
        {
            //取得操作人
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the request here, so the cast below runs only when a user
                // is in session.
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //显示
            lbTitle.Text = "借用设备列表";
            dsinfo = lendandreturnBLL.select_Lend_Staffid(mg.mgid, "所有");
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            //显示借用可见，归还、领取、延期隐藏
            DataList1.Visible = true;
            DataList2.Visible = false;
            DataList3.Visible = false;
            DataList4.Visible = false;
        }
        #endregion

        #region 归还设备列表
        /// <summary>
        /// 显示归还设备列表
        /// </summary>
        private void gvshow_return()
        {
            //取得操作人
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //显示
            lbTitle.Text = "归还设备列表";
            dsinfo = lendandreturnBLL.select_Return_Staffid(mg.mgid);
            DataList2.DataSource = dsinfo.ds;
            DataList2.DataBind();
            //把归还视图打开，其他视图关闭
            DataList1.Visible = false;
            DataList2.Visible = true;
            DataList3.Visible = false;
            DataList4.Visible = false;
        }
        #endregion

        #region 领用设备列表
        /// <summary>
        /// 显示领用设备列表
        /// </summary>
        private void gvshow_get()
        {
            //取得操作人
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //显示
            lbTitle.Text = "领用设备列表";
            dsinfo = getBLL.select_get_Staffid(mg.mgid);
            DataList3.DataSource = dsinfo.ds;
            DataList3.DataBind();
            //显示领取可见，归还、借用、延期隐藏
            DataList1.Visible = false;
            DataList2.Visible = false;
            DataList3.Visible = true;
            DataList4.Visible = false;
        }
        #endregion

        #region 延期申请列表
        private void gvshow_yanqi()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            lbTitle.Text = "延期申请列表";
            dsinfo = lendandreturnBLL.selectlenddatechange_lenderid(mg.mgid);
            DataList4.DataSource = dsinfo.ds;
            DataList4.DataBind();
            //显示延期可见，借用、归还、领取隐藏
            DataList1.Visible = false;
            DataList2.Visible = false;
            DataList3.Visible = false;
            DataList4.Visible = true;
        }
        #endregion

        #region 借用操作
        /// <summary>
        /// 申请延期
        /// </summary>
        protected void DataList1_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // CommandName is not inspected, so any command raised by a DataList1 row files an
            // extension request.
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //新预计归还时间
            DateTime begindate = Convert.ToDateTime(lendandreturnBLL.plansreturndate());

            System.Web.UI.WebControls.Label lbLenddetailid = (System.Web.UI.WebControls.Label)e.Item.FindControl("Labela1");
            // The hidden Labela1 in each row carries the lend detail id as text, and it must parse
            // as an int.
            int lenddetailid = Convert.ToInt32(lbLenddetailid.Text, mg.cu());

            // The new planned return date comes from plansreturndate as a string. A request is
            // filed only when that date lies after now; otherwise the command shows nothing.
            if (begindate > DateTime.Now)
            {
                // The request records the row id, the new date, and the user's id and name.
                trinfo = lendandreturnBLL.inslenddatechange(lenddetailid, begindate, mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                else if (trinfo.rowsnum > 0)
                {
                     // When there is no exception but zero rows were affected, no message is
                     // shown.
                     Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交成功，可以点击右上角查询延期申请处理进度。')</script>");
                }
            }
        }
        #endregion

        #region 延期操作
        /// <summary>
        /// 取消延期
        /// </summary>
        protected void DataList4_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            System.Web.UI.WebControls.Label lbId = (System.Web.UI.WebControls.Label)e.Item.FindControl("Labela1");
            // In this list, Labela1 holds the id of the extension request on the clicked row.
            int lenddatechangedetailid = Convert.ToInt32(lbId.Text, mg.cu());

            trinfo = lendandreturnBLL.dellenddatechange(lenddatechangedetailid);

            // The extension list is reread and rebound after the delete, so the removed request
            // drops out of the view.
            gvshow_yanqi();
        }

        /// <summary>
        /// 状态为已审核行不显示操作按钮
        /// </summary>
        protected void DataList4_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are examined; all other item types are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbjiance = (System.Web.UI.WebControls.Label)e.Item.FindControl("Label4");
                System.Web.UI.WebControls.LinkButton lkbu = (System.Web.UI.WebControls.LinkButton)e.Item.FindControl("LinkButton1");
                // Only the exact status text "未审核" keeps LinkButton1, the button that leads to
                // DataList4_ItemCommand; any other status hides it.
                if (string.Equals(lbjiance.Text, "未审核", StringComparison.Ordinal))
                {
                    lkbu.Visible = true;
                }
                else
                {
                    lkbu.Visible = false;
                }
            }
        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            //状态不为已借行不显示操作按钮
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label lbjiance = (System.Web.UI.WebControls.Label)e.Item.FindControl("Label7");
                System.Web.UI.WebControls.LinkButton lkbu = (System.Web.UI.WebControls.LinkButton)e.Item.FindControl("LinkButton1");
                // Only rows whose Label7 reads exactly "已借" keep LinkButton1, so extension
                // requests can be raised only from those rows.
                if (string.Equals(lbjiance.Text, "已借", StringComparison.Ordinal))
                {
                    lkbu.Visible = true;
                }
                else
                {
                    lkbu.Visible = false;
                }
            }
        }
        #endregion

        #region 选择查询类型
        protected void rblChaxun_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Dispatches on the item text rather than the index that Page_Load uses, so the list
            // items must carry exactly these four texts; any other text leaves the current list
            // unchanged.
            string qingchaxun = this.rblChaxun.SelectedItem.Text;
            switch (qingchaxun)
            {
                case "借用":
                    gvshow_lend();
                    break;
                case "归还":
                    gvshow_return();
                    break;
                case "领用":
                    gvshow_get();
                    break;
                case "延期":
                    gvshow_yanqi();
                    break;
            }
        }
        #endregion 

        #region 选择操作类型
        protected void rblCaozuo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 goes to prelend.aspx; any other index, including -1 when nothing is
            // selected, goes to preget.aspx.
            if (rblCaozuo.SelectedIndex == 0)
            {
                //选中按钮1，打开借用页面
                Response.Redirect("prelend.aspx");
            }
            else
            {
                //选中按钮2，打开领用页面
                Response.Redirect("preget.aspx");
            }
        }
        #endregion
    }
}
