/*
 * Lets the current user search stocked equipment, place reservations kept as 预借 records, and
 * review or cancel them. On first load it warns and sends the user to OverView when
 * SelectLendStateDayConn reports overdue lends, then fills the category drop-down. Searches bind
 * DataList1; clicking an item runs SetPreLend, which re-checks overdue lends, stock and the
 * forced-testing period before calling PreLendAdmin, then repeats the search. Two panels,
 * divstorage for searching and divshowprelend for the reservation list, are toggled so one shows
 * at a time.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.sb
{
    public partial class PreLend : Page
    {
        /// <summary>
        /// sb_systemBLL supplies categories, storageBLL stock, testingBLL testing records and
        /// lendandreturnBLL lend records.
        /// </summary>
        readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        readonly SB.BLL.SBTesting testingBLL = new SB.BLL.SBTesting();
        readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Passed unchanged as the last argument of PreLendAdmin; nothing in this class assigns it.
        /// </summary>
        readonly string strManager = "";       
        ///// <summary>
        ///// 页面加载
        ///// </summary>
        ///// <param name="sender"></param>
        ///// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewLendOvertime();//显示是否可以继续借用，有逾期设备就不可以借用了
                // Only categories of type 借用 are offered; text comes from categories and value
                // from number, which GvShow passes to SelectStorage.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
            }
        }
        /// <summary>
        /// 超期未还
        /// </summary>
        private void ViewLendOvertime()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A count above zero of 已借 records for this user, with 0 as the day argument, marks an
            // overdue device; the alert script then moves the browser to OverView once it runs.
            if (lendandreturnBLL.SelectLendStateDayConn("已借", 0, mg.MgId) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('您有超期未还的设备，无法借用。');window.location.href='OverView.aspx'</script>");
                return;
            }
        }
        /// <summary>
        /// 主页按钮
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
        /// 查询显示设备
        /// </summary>
        private void GvShow()
        {
            divstorage.Visible = true;
            divshowprelend.Visible = false;            
            // Searches by the selected category number and the trimmed name text; showing the
            // search panel first means a search also closes the reservation list.
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim());
            if (dsinfo.StrException != null)
            {
                // On a query error the list keeps its previous binding and no message is shown.
                return;
            }           
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }
        /// <summary>
        /// 预借选中设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Label6 in the clicked item holds the device number; the search runs again afterwards
            // so the list reflects current stock.
            string strDevicenumber = ((Label)e.Item.FindControl("Label6")).Text;           
            SetPreLend(strDevicenumber);
            GvShow();
        }
        /// <summary>
        /// 切换查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblChaxunSelectedIndexChanged(object sender, EventArgs e)
        {            
            // Sends the index as type; OverView maps 0 to 3 to its four lists.
            Response.Redirect("OverView.aspx?type=" + rblChaxun.SelectedIndex.ToString());
        }
        /// <summary>
        /// 切换操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblCaozuoSelectedIndexChanged(object sender, EventArgs e)
        {
            if (rblCaozuo.SelectedIndex == 0)
            {                
                // Reloading this page as a fresh request resets the search and panels.
                Response.Redirect("PreLend.aspx");
            }
            else
            {                
                Response.Redirect("PreGet.aspx");
            }
        }
        /// <summary>
        /// 查询含有输入内容的设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }
        /// <summary>
        /// 预借指定设备
        /// </summary>
        /// <param name="strDevicenumber"></param>
        private void SetPreLend(string strDevicenumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Repeated here because item clicks are postbacks and the load-time check runs only on
            // the first request.
            if (lendandreturnBLL.SelectLendStateDayConn("已借", 0, mg.MgId) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('您有超期未还的设备，无法借用。')</script>");
                return;
            }
            dsinfo = storageBLL.SelectStorageDevicenumber(strDevicenumber);
            if (dsinfo.StrException != null)
            {
                return;
            }
            // No row means the number matches no stored device, handled by the final branch.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                int iActualinventory; //实际库存
                int iTestingDays; //检测天数
                // Stock and testing period must both parse as integers with the provider from
                // mg.Cu(); any failure stops with a message naming the device.
                try
                {
                    iActualinventory = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu());
                    iTestingDays = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('设备" + strDevicenumber + "库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                if (iActualinventory > 0)
                {
                    // A testing period of zero or less means the device skips the testing check.
                    if (iTestingDays > 0)
                    {
                        dsinfo = testingBLL.SelectTestingDevicenumber(strDevicenumber);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        // Without a testing record the check is skipped and the reservation goes
                        // ahead.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // Whole days since the testing time in the first row: tested 28.6 days
                            // ago gives 28, and with a 30-day period 30 - 28 = 2 is under 3, so a
                            // warning shows but the reservation proceeds; 30 or more days blocks
                            // it.
                            TimeSpan t = DateTime.Now - Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu());
                            if (Math.Truncate(t.TotalDays) >= iTestingDays)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "",
                                    "<script>alert('设备" + strDevicenumber + "为强制检测设备，并且已经到达检测期，不可借出。')</script>");
                                return;
                            }
                            else
                            {
                                if (iTestingDays - Math.Truncate(t.TotalDays) < 3)
                                {
                                    // Every alert here is registered with the same type and key,
                                    // and the script manager keeps only the first registration per
                                    // type and key, so after this warning the success alert below
                                    // is not emitted.
                                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                                        "<script>alert('设备" + strDevicenumber + "距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。')</script>");
                                }
                            }
                        }
                    }
                    //预借
                    trinfo = lendandreturnBLL.PreLendAdmin(strDevicenumber, 1, mg.MgId, mg.MgName, "", "预借", strManager);
                    // PreLendAdmin receives the device, 1, the user's id and name and state 预借;
                    // when it reports an exception no message is shown.
                    if (trinfo.StrException == null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('预借成功，请点击右上角“查看预借”浏览清单。')</script>");
                        return;
                    }
                }
                else
                {
                    // Stock of zero or less blocks the reservation.
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('设备" + strDevicenumber + "没有库存，无法借用。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('没有设备" + strDevicenumber + "，请核查设备编号再进行操作。')</script>");
            }
        }
        /// <summary>
        /// 显示预借设备
        /// </summary>
        private void ShowPpreLend()
        {
            // The reservation panel is shown before loading, so it appears even when the query
            // fails.
            divstorage.Visible = false;
            divshowprelend.Visible = true;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Loads this user's records in state 预借.
            dsinfo = lendandreturnBLL.SelectLend(mg.MgId, "预借");
            if (dsinfo.StrException != null)
            {
                return;
            }
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbShowprelend.Text = "预借设备列表";
            }
            else
            {
                // An empty list clears the heading and alerts instead.
                lbShowprelend.Text = "";
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('您目前没有预借设备。')</script>");
            }
        }
        /// <summary>
        /// 显示预借设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtPreLendClick(object sender, EventArgs e)
        {
            ShowPpreLend();
        }
        /// <summary>
        /// 继续借用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtnBackClick(object sender, EventArgs e)
        {
            // Only toggles the panels; the earlier search results show again without a new query.
            divstorage.Visible = true;
            divshowprelend.Visible = false; 
        }
        /// <summary>
        /// 取消预借
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList2ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Label6 and Label13 give the device number and record number that, with the user id,
            // identify the reservation to delete.
            string strDevicenumber = ((Label)e.Item.FindControl("Label6")).Text;
            int iNumber = Convert.ToInt32(((Label)e.Item.FindControl("Label13")).Text, mg.Cu());
            trinfo = lendandreturnBLL.DelLend(strDevicenumber, iNumber, mg.MgId);
            if (trinfo.StrException != null)
            {
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('取消成功。')</script>");
            }
            // The list is reloaded after any call without an exception, even when no row was
            // deleted.
            ShowPpreLend();
        }
    }
}
