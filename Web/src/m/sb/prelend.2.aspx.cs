/*
 * Lets the session user search borrowable storage ("借用" categories), reserve one device to borrow
 * ("预借"), and list or cancel those reservations. The overdue check through select_Lend_StateDay
 * runs on first load, where any rows send the browser to overview.aspx, and runs again inside
 * setprelend before any reservation. setprelend then checks inventory and, for devices with a
 * positive testing period, the time since their last testing record, before calling preLend_Admin.
 * gvshow, showprelend and DataList2_ItemCommand share the dsinfo, trinfo and mg fields, which each
 * handler refills because a new page object serves every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using LS.DBUtility;
using GARTATRO.BLL;
using SB.Model;
using SB.BLL;


namespace Web.m.sb
{
    public partial class prelend : System.Web.UI.Page
    {
        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET binds the categories and runs the overdue check; postbacks keep
            // the dropdown items from view state.
            if (!Page.IsPostBack)
            {
                viewLendOvertime();

                // This page lists the categories of type "借用", not the "领用" type used by the take
                // page.
                dsinfo = sb_systemBLL.selectCategories_type("借用");
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
            }
        }

        /// <summary>
        /// 查看是否有超期未还
        /// </summary>
        private void viewLendOvertime()
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the cast below runs only when the session holds a
                // value.
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = lendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            if (dsinfo.strException != null)
            {
                return;
            }
            // Any row means the user still holds an overdue borrow. The script alerts and then
            // moves the browser to overview.aspx.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您有超期未还的设备，无法借用。');window.location.href='overview.aspx'</script>");
                return;
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }


        /// <summary>
        /// 显示查询的信息
        /// </summary>
        private void gvshow()
        {
            // Shows the search panel and hides the reservation list before binding.
            divstorage.Visible = true;
            divshowprelend.Visible = false;
            // Filters by the selected category text and the trimmed device name.
            dsinfo = storageBLL.select_storage(ddlCategories.Text, tbDevicename.Text.Trim());
            if (dsinfo.strException != null)
            {
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }

        private SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();

        private SB.BLL.SB_Testing testingBLL = new SB.BLL.SB_Testing();

        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();

        /// <summary>
        /// 选择要预借的设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Label6 in the clicked row carries the device number.
            string strDevicenumber = ((Label)e.Item.FindControl("Label6")).Text;
            setprelend(strDevicenumber);
            // Re-queries the search list after the reservation attempt.
            gvshow();
        }

        protected void rblChaxun_SelectedIndexChanged(object sender, EventArgs e)
        {
            Response.Redirect("overview.aspx?type=" + rblChaxun.SelectedIndex.ToString());
        }

        protected void rblCaozuo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rblCaozuo.SelectedIndex == 0)
            {
                // Index 0 stays on this borrow page, and any other index goes to the take page.
                Response.Redirect("prelend.aspx");
            }
            else
            {
                Response.Redirect("preget.aspx");
            }
        }

        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// 预借
        /// </summary>
        /// <param name="strDevicenumber">设备编码</param>
        private void setprelend(string strDevicenumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The overdue check repeats at submit time, so a user who became overdue after the
            // page loaded is still stopped. A query that reports an exception does not block.
            dsinfo = lendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您有超期未还的设备，无法借用。')</script>");
                return;
            }
            dsinfo = storageBLL.select_storage_Devicenumber(strDevicenumber);
            if (dsinfo.strException != null)
            {
                return;
            }
            // No rows means the device number is unknown, and the else branch names it in an
            // alert.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                int sum = 0; //库存
                int days = 0; //检测周期
                try
                {
                    sum = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                    // Both values are parsed in one try, so a bad inventory value and a bad
                    // testing period give the same alert. A testingdays value of 0 skips the
                    // testing check below.
                    days = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.cu());

                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + strDevicenumber + "库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                // Stock must be positive before any testing check runs.
                if (sum > 0)
                {

                    if (days > 0)
                    {
                        // Only devices with a positive period are looked up. When no testing
                        // record exists, the reservation goes ahead without a date check.
                        dsinfo = testingBLL.SelectTestingDevicenumber(strDevicenumber);
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            // Measures the time since testingtime in the first returned row; only
                            // its whole days are compared with the period.
                            TimeSpan deviceday = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());

                            // Example with days 30: 30.4 elapsed days truncate to 30, which is not
                            // below 30, so borrowing is refused.
                            if (Math.Truncate(deviceday.TotalDays) >= days)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + strDevicenumber + "为强制检测设备，并且已经到达检测期，不可借出。')</script>");
                                return;
                            }
                            // Example with days 30: 28.7 elapsed days truncate to 28 and leave 2,
                            // so the user is warned but the reservation still goes ahead. At 27
                            // whole days, 3 remain and no warning is shown.
                            if ((days - Math.Truncate(deviceday.TotalDays)) < 3)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + strDevicenumber + "距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。')</script>");
                            }
                        }
                    }
                    // strManager is empty here. The "预借" argument is the state that showprelend
                    // lists, so a successful entry shows up there.
                    trinfo = lendandreturnBLL.preLend_Admin(strDevicenumber, 1, mg.mgid, mg.mgname, "", "预借", strManager, "");
                    if (trinfo.strException == null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('预借成功，请点击右上角“查看预借”浏览清单。')</script>");
                        return;
                    }
                }
                else
                {
                    // Zero or negative stock refuses the reservation.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('设备" + strDevicenumber + "没有库存，无法借用。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有设备" + strDevicenumber + "，请核查设备编号再进行操作。')</script>");
            }
        }

        /// <summary>
        /// 显示预借信息
        /// </summary>
        private void showprelend()
        {
            // The panels switch before the session check and the query.
            divstorage.Visible = false;
            divshowprelend.Visible = true;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Lists the entries for mg.mgid that carry the "预借" state.
            dsinfo = lendandreturnBLL.select_Lend(mg.mgid, "预借");
            if (dsinfo.strException != null)
            {
                return;
            }
            DataList2.DataSource = dsinfo.ds;
            DataList2.DataBind();
            // An empty result clears the heading and alerts that there are no reserved devices.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbShowprelend.Text = "预借设备列表";
            }
            else
            {
                lbShowprelend.Text = "";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您目前没有预借设备。')</script>");
                return;
            }
        }

        protected void lbtPrelend_Click(object sender, EventArgs e)
        {
            showprelend();
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Returns to the search panel without running a new query.
            divstorage.Visible = true;
            divshowprelend.Visible = false;
        }

        private SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        /// <summary>
        /// Shared by all handlers and overwritten by each query, so its content is only valid right
        /// after the call that filled it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// This field is not assigned anywhere else on this page, so preLend_Admin receives an
        /// empty string for it.
        /// </summary>
        private string strManager = "";

        /// <summary>
        /// 预借取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList2_ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Label13 must hold an integer; non-numeric text makes Convert.ToInt32 throw.
            int num = Convert.ToInt32(((Label)e.Item.FindControl("Label13")).Text);
            // Cancels using the device number from Label6, that count and mg.mgid; the result
            // lands in trinfo.
            trinfo = lendandreturnBLL.delLend(((Label)e.Item.FindControl("Label6")).Text, num, mg.mgid);
            if (trinfo.strException != null)
            {
                return;
            }
            // Success is reported only when trinfo.rowsnum is positive.
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('取消成功。')</script>");
            }
            // Re-queries the list after the cancel, whether or not a row was removed.
            showprelend();

        }

    }
}
