/*
 * Runs an admin page that issues consumable items to one staff member in steps. The single text
 * box is first resolved to exactly one staff record, and that record's number and name are kept in
 * labels across postbacks. Later entries in the same box, or a device number from the query
 * string, are checked for stock and for a category whose type is '领用', then added as '预领' rows for
 * that person. GridView1 lists those rows for editing or deleting, and btLend_Click submits them.
 * The resulting voucher is shown in Panel2, from which it can be sent to the print page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


namespace Web.sb.admin
{
    public partial class login_get : System.Web.UI.Page
    {
        Web.sbClass sbClass = new Web.sbClass();
        private SB.BLL.SB_Get sb_GetBLL = new SB.BLL.SB_Get();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        private SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        private SB.BLL.SB_System systemBLL = new SB.BLL.SB_System();
        /// <summary>
        /// dsinfo and trinfo are shared scratch results: each lookup overwrites them, so a value
        /// read from them must be taken before the next call.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // On postback a failed rank check writes the alert directly and calls Response.End, so
            // no button or grid handler runs for that request.
            if (Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                    return;
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // mgrank is matched by substring, so any rank text that contains either admin
                // title passes.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                    Response.End();
                    return;
                }
            }
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                    return;
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    // On first load the alert is only registered and the method returns, so the
                    // page still renders and the script then sends the browser away.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                    return;
                }
                if(Request.QueryString["devicenumber"]!=null)
                {
                    // The query-string device number is stored HTML-encoded, and btSelect_Click
                    // decodes it before use.
                    lbDeviceNumber.Text = HttpUtility.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                Page.SetFocus(tbStaff);
            }

        }
        /// <summary>
        /// The one button moves the workflow forward according to what is already set. With no
        /// borrower yet, the box text is a staff lookup. With a borrower and a pending query-string
        /// device, that device is added first. Otherwise the box text is mapped to an item code
        /// through sbClass.GetDeviceNumber. Example: a first click with a staff number fills the
        /// borrower labels, and a second click with an item code adds one '预领' row.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                // 如果领用人为空，获取领用人
                this.getLender();
            }
            else if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
            {
                string strDeviceNumber = HttpUtility.HtmlDecode(lbDeviceNumber.Text);
                // The label is cleared before use so the query-string device is added only once
                // and later clicks fall through to the text-box branch.
                lbDeviceNumber.Text = "";
                this.preLend(strDeviceNumber);
            }
            else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                //显示确认领用设备信息
                this.preLend(sbClass.GetDeviceNumber( tbStaff.Text));
            }
            // The box is emptied after every step so the next scan or typed entry starts clean.
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }

        /// <summary>
        /// The grid is bound by hand, so each change of edit state needs a rebind to show it.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            this.gvbind();
        }


        /// <summary>
        /// The quantity and remarks are read from the second control of cells 6 and 7, and the
        /// voucher id from cell 1. Reordering the grid columns in the markup breaks these indexes.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            string strRemarks = ((TextBox)(GridView1.Rows[e.RowIndex].Cells[7].Controls[1])).Text.Trim();
            int intNumber;
            try
            {
                // The quantity is parsed with the culture from mg.cu(). Non-numeric input alerts
                // and returns, and the row stays in edit mode.
                intNumber = Convert.ToInt32(((TextBox)(GridView1.Rows[e.RowIndex].Cells[6].Controls[1])).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            string strIouid = GridView1.Rows[e.RowIndex].Cells[1].Text;
            trinfo = sb_GetBLL.preGet_Admin_Update(strIouid, intNumber, strRemarks, lbStaffnumber.Text, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A success alert appears only when rows were affected, but edit mode ends in either
            // case.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新成功。')</script>");
            }

            GridView1.EditIndex = -1;
            this.gvbind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            this.gvbind();
        }

        /// <summary>
        /// Submits the borrower's pending rows through SBGet.Get, with the result passed through
        /// OlderInfo.Old to get a transitinfo. A non-empty strTable is then used as the voucher id
        /// to display.
        /// </summary>
        protected void btLend_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().Get(lbStaffnumber.Text, mg.mgname));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.strTable))
            {
                this.viewIouid(trinfo.strTable);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到领用信息')</script>");
            }

        }
        #region 获取领用人
        /// <summary>
        /// Validates one item before adding it to the borrower's pending list. The storage row
        /// supplies actualinventory, and its categories value selects a category row whose type
        /// must be '领用'. Only with stock above zero is one unit recorded as '预领'. Each failure
        /// writes lbMessage and returns without rebinding. Example: actualinventory '0' parses and
        /// passes the category check, then stops at the no-stock message.
        /// </summary>
        void preLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = storageBLL.select_storage_Devicenumber(strDeviceNumber);

            if (dsinfo.strException != null)
            {
                lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                int number = 0;
                try
                {
                    // The stock must be read here, because the next lookup replaces dsinfo and the
                    // storage row is lost.
                    number = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                }
                catch
                {
                    lbMessage.Text = "库存量不是数字格式，请联系管理员处理。";
                    return;
                }
                dsinfo = systemBLL.selectCategories(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.strException != null)
                {
                    lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows[0]["type"].ToString() != "领用")
                {
                    lbMessage.Text = "此物品不可领用。";
                    return;
                }
                if (number > 0)
                {

                    // Each add records a quantity of 1 with empty remarks; the quantity can be
                    // changed afterwards in GridView1.
                    trinfo = sb_GetBLL.preGet_Admin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预领", mg.mgname);
                    if (trinfo.strException != null)
                    {
                        lbMessage.Text = "设备查询异常。异常提示：" + trinfo.strException;
                        return;
                    }
                    this.gvbind();
                }
                else
                {
                    lbMessage.Text = "此物品没有库存，无法领用。";
                }
            }
            else
            {
                lbMessage.Text = "没有此物品，请核查物品编号再进行操作。";
            }
        }

        /// <summary>
        /// Resolves the box text to a borrower. Zero or several staff matches only raise an alert.
        /// A single match is refused when SelectLendStateDayConn counts any '已借' records for that
        /// staff number, and in that case the borrower labels are cleared. On success the labels
        /// are filled and the existing '预领' rows are shown.
        /// </summary>
        void getLender()
        {
            // Hides the voucher panel left over from a previous submission.
            Panel2.Visible = false;
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员信息查询')</script>");
                    return;
                }
                dsinfo = staffBLL.selectstaff_notname(tbStaff.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    // The count is wrapped in a new transitinfo with only rowscount set.
                    trinfo = new GARTATRO.Model.transitinfo { rowscount = new SB.BLL.SBLendandreturn().SelectLendStateDayConn("已借", 0, dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString()) };
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    if (trinfo.rowscount > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    lbStaffnumber0.Text = "领用人：";
                    lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    //查询领用人的预领数据。
                    this.gvbind();
                    // After a borrower is chosen, the same box takes item codes, so the
                    // placeholder changes to match.
                    tbStaff.Attributes.Add("placeholder", "物品编号");
                }
                else if (dsinfo.ds.Tables[0].Rows.Count > 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    return;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行领用操作。')</script>");
                    return;
                }
                tbStaff.Text = "";

            }
        }
        /// <summary>
        /// 绑定预领数据
        /// </summary>
        void gvbind()
        {
            // Loads the '预领' rows for the borrower number currently held in lbStaffnumber.
            dsinfo = sb_GetBLL.select_Get(lbStaffnumber.Text.Trim(), "预领");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            // Panel1 is shown only when there are rows; otherwise the empty-state message replaces
            // lbMessage.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                Panel1.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预领设备。";
                Panel1.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }
      
        #endregion
        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Reloading without a query string drops all label state, so the next issue starts
            // from a staff lookup.
            Response.Redirect("login_get.aspx");
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deleting is refused while a row is being edited, because the rebind would discard
            // the edit.
            if(GridView1.EditIndex>-1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // Cell 10 holds the row key passed to DelGet. RowCreated hides it from output, but its
            // Text is still read here.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().DelGet(GridView1.Rows[e.RowIndex].Cells[10].Text));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            this.gvbind();

        }
        /// <summary>
        /// Shows a submitted voucher. Its rows go to GridView2 and the header labels come from the
        /// first row. The panels are then switched and the borrower labels cleared, so the next
        /// entry is treated as a new staff lookup.
        /// </summary>
        void viewIouid(string strIouid)
        {
            dsinfo = sb_GetBLL.select_Get(strIouid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            geterid.Text = dsinfo.ds.Tables[0].Rows[0]["geterid"].ToString();
            geter.Text = dsinfo.ds.Tables[0].Rows[0]["geter"].ToString();
            lbIouid.Text = dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
            lbManaer.Text = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();
            Panel1.Visible = false;
            Panel2.Visible = true;
            lbStaffnumber0.Text="";
            lbStaffnumber.Text="";
            lbStaffname.Text = "";

            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The cell is hidden on every row, header included, so the key column never shows but
            // stays readable in RowDeleting.
            e.Row.Cells[10].Visible = false;
        }

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // The voucher id travels in the query string as strIouid, which is the key
            // login_getprint reads.
            Response.Redirect("login_getprint.aspx?strIouid=" + lbIouid.Text);
        }
    }
}
