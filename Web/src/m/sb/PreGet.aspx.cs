/*
 * Lets a user search stock by category and device name, reserve one unit of a device, and list or
 * cancel their existing reservations. Page_Load checks for overdue borrowed items and fills the
 * category list on the first request. The search button and the item command both query storage
 * through GvShow, and SetPreGet checks the chosen device before calling PreGetAdmin with quantity
 * 1. ShowPreGet and BtnBackClick switch between the stock panel and the reservation panel, and
 * several handlers send the browser to /m/Default.aspx when Session["mg"] is missing.
 */
using GARTATRO.Model;
using SB.BLL;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.sb
{
    public partial class PreGet : System.Web.UI.Page
    {
        private readonly SBSystem sb_systemBLL = new SBSystem();
        private readonly SBStorage storageBLL = new SBStorage();
        private readonly SBGet getBLL = new SBGet();
        private readonly SBLendandreturn lendandreturnBLL = new SBLendandreturn();
        /// <summary>
        /// Every query method reassigns this, so at any point it holds only the result of the last
        /// query.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Never assigned after construction, so every PreGetAdmin call gets an empty string as its
        /// last argument.
        /// </summary>
        private readonly string strManager = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, because rebinding the dropdown on a postback would
            // reset the category the user picked.
            if (!this.Page.IsPostBack)
            {
                ViewLendOvertime();
                // Only categories of type "领用" are listed; the number column becomes the item
                // value that GvShow passes to SelectStorage.
                dsinfo = sb_systemBLL.SelectCategoriesType("领用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
            }

        }


        /// <summary>
        /// Blocks users with overdue items: if SelectLendStateDayConn with "已借", 0 and the user's
        /// id returns more than zero, a script alerts and moves the browser to OverView.aspx.
        /// </summary>
        private void ViewLendOvertime()
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the cast below runs only when the session holds
                // an entry.
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (lendandreturnBLL.SelectLendStateDayConn("已借", 0, mg.MgId) > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您有超期未还的设备，无法借用。');window.location.href='OverView.aspx'</script>");
                // This return only leaves the method, so Page_Load still binds the categories and
                // the browser script performs the jump.
                return;
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Empties the session, so the Session["mg"] checks in other handlers send the user
            // back to /m/Default.aspx.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
        /// <summary>
        /// Shows the stock panel and binds DataList1 to rows matching the selected category value
        /// and the trimmed device name; on a query error DataList1 is not rebound.
        /// </summary>
        private void GvShow()
        {
            divstorage.Visible = true;
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim());
            if (dsinfo.StrException != null)
            {
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Label6 in the clicked item holds the device number, and the list is queried again
            // after the attempt.
            string strDevicenumber = ((Label)e.Item.FindControl("Label6")).Text;
            SetPreGet(strDevicenumber);
            GvShow();
        }

        protected void RblChaxunSelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the selected index as the type value, e.g. the second option opens
            // OverView.aspx?type=1.
            Response.Redirect("OverView.aspx?type=" + rblChaxun.SelectedIndex.ToString(mg.Cu()));
        }

        protected void RblCaozuoSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 opens PreLend.aspx, and any other index loads this page again as a fresh
            // non-postback request.
            if (rblCaozuo.SelectedIndex == 0)
            {
                Response.Redirect("PreLend.aspx");
            }
            else
            {
                Response.Redirect("PreGet.aspx");
            }
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
        /// Reserves one unit only after three checks on the storage row: the row must exist,
        /// testingdays must be "0", and actualinventory must parse to a number above zero. For
        /// example, testingdays "0" with actualinventory "3" leads to PreGetAdmin with quantity 1
        /// and state "预领".
        /// </summary>
        private void SetPreGet(string strDevicenumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = storageBLL.SelectStorageDevicenumber(strDevicenumber);
            if (dsinfo.StrException != null)
            {
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The comparison is on trimmed text, so " 0 " counts as zero, while "00" is
                // refused as a device that may only be borrowed.
                if (dsinfo.Ds.Tables[0].Rows[0]["testingdays"].ToString().Trim() != "0")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，只可借用，不可领用。')</script>");
                    return;
                }
                else
                {
                    int intActualinventory;
                    // An empty or non-numeric inventory value throws here and is reported to the
                    // user instead of reaching PreGetAdmin.
                    try
                    {
                        intActualinventory = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存数不为数字格式，请联系管理员处理。')</script>");
                        return;
                    }

                    if (intActualinventory > 0)
                    {
                        trinfo = getBLL.PreGetAdmin(strDevicenumber, 1, mg.MgId, mg.MgName, "", "预领", strManager);
                        // Only success gets a message; when StrException is set, the method
                        // returns without any alert.
                        if (trinfo.StrException == null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('预领成功，请点击右上角“查看预领”浏览清单。')</script>");
                            return;
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存不足，无法预领。')</script>");
                        return;//提示
                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有设备" + strDevicenumber + "，请核查设备编号再进行操作。')</script>");
            }
        }

        /// <summary>
        /// Hides the stock panel and binds DataList2 to the user's rows with state "预领"; an empty
        /// result clears the heading and shows an alert.
        /// </summary>
        private void ShowPreGet()
        {
            divstorage.Visible = false;
            divshowprelend.Visible = true;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = getBLL.SelectGet(mg.MgId, "预领");
            if (dsinfo.StrException != null)
            {
                return;
            }
            DataList2.DataSource = dsinfo.Ds;
            DataList2.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbShowprelend.Text = "预领材料列表";
            }
            else
            {
                lbShowprelend.Text = "";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您目前没有预领记录。')</script>");
            }
        }

        protected void LbtPregetClick(object sender, EventArgs e)
        {
            ShowPreGet();
        }

        protected void BtnBackClick(object sender, EventArgs e)
        {
            divstorage.Visible = true;
            divshowprelend.Visible = false;
        }

        /// <summary>
        /// Cancels one reservation: Label6 gives the device number and Label13 the record id, and
        /// both go to DelGet with the user's id. A non-numeric Label13 throws from Convert.ToInt32.
        /// </summary>
        protected void DataList2ItemCommand(object source, DataListCommandEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string str_devicenumber = ((Label)e.Item.FindControl("Label6")).Text;
            int int_id = Convert.ToInt32(((Label)e.Item.FindControl("Label13")).Text, mg.Cu());
            trinfo = getBLL.DelGet(str_devicenumber, int_id, mg.MgId);
            if (trinfo.StrException != null)
            {
                return;
            }
            // When SuccessRows is zero nothing was removed, and the list is reloaded without a
            // message.
            if (trinfo.SuccessRows > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('取消成功。')</script>");
            }
            ShowPreGet();
        }
    }
}
