/*
 * Runs an ASP.NET page where a manager issues items to a staff member through one text box in two
 * stages. The first lookup picks the recipient, and each later entry adds one unit of an item to
 * that person's "预领" rows, which are shown in GridView1. The chosen recipient and any device
 * number waiting from the URL are kept in labels across postbacks. dsinfo and trinfo are
 * overwritten by every business-layer call. btGet_Click submits the pending rows whose category
 * appears in cblCategories, viewIouid shows the resulting record in GridView2, and the recipient
 * is cleared so the next entry starts a new staff lookup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


namespace Web.sb.show
{
    public partial class jh_get : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        SB.BLL.SB_Get sb_getBLL = new SB.BLL.SB_Get();
        /// <summary>
        /// dsinfo and trinfo hold the result of whichever business-layer call ran last; every
        /// method reassigns them, so a value must be read out before the next call replaces it.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();
        /// <summary>
        /// Reloaded from Session["mg"] at the start of each handler that needs mg.mgid or
        /// mg.mgname.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SB.BLL.SB_System systemBLL = new SB.BLL.SB_System();
        sbClass sbClass = new sbClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the response, so the cast below does not run without a
            // session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "领用");
            // Runs on every request, postbacks included: an error or an empty category list writes
            // an alert that sends the browser to desk.aspx, and Response.End stops the page.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {

                // On first load the same query fills cblCategories; btGet_Click later uses its
                // item texts to decide which pending rows may be issued.
                dsinfo = PermissionBLL.selectCategories(mg.mgid, "领用");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    this.cblCategories.DataSource = dsinfo.ds;
                    this.cblCategories.DataTextField = "categories";
                    this.cblCategories.DataBind();
                    // Every category starts checked.
                    for (int i = 0; i < cblCategories.Items.Count; i++)
                    {
                        cblCategories.Items[i].Selected = true;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='desk.aspx'</script>");
                    return;
                }

                // A device number passed in the URL waits in lbDeviceNumber until a recipient is
                // chosen; btSelect_Click then adds it once.
                if (Request.QueryString["devicenumber"] != null)
                {
                    lbDeviceNumber.Text = Request.QueryString["devicenumber"];
                }

                this.Page.SetFocus(tbStaff);
            }
        }
        /// <summary>
        /// With no recipient set, the typed text is treated as a staff lookup. Once a recipient is
        /// set, a device number waiting from the URL takes precedence over the typed text;
        /// otherwise the typed text is turned into a device number by sbClass.GetDeviceNumber. In
        /// every case the box is cleared and refocused for the next scan.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                getLender();
            }
            else if (!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
            {
                string text = lbDeviceNumber.Text;
                // Cleared before preLend so the URL value is added only on the first click after
                // the recipient is chosen; text typed on that click is dropped by the clear below.
                lbDeviceNumber.Text = "";
                preLend(text);
            }
            else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                preLend(sbClass.GetDeviceNumber(tbStaff.Text));
            }           
            tbStaff.Text = "";
            this.Page.SetFocus(tbStaff);
        }
        /// <summary>
        /// The new EditIndex only shows after rebinding, hence gvbind.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            gvbind();
        }
        /// <summary>
        /// Saves the edited quantity and remarks of a pending row for the current recipient. Cell
        /// positions follow the grid layout: cell 1 holds the device number as text, and cells 6
        /// and 7 hold TextBoxes at Controls[1].
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            int num = 0;
            // A non-numeric quantity such as "2a" shows an alert and returns with the row still in
            // edit mode.
            try
            {
                num = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[6].Controls[1]).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('领用数量不是数字。')</script>");
                return;
            }
            string devicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string remarks = ((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim();

            trinfo = sb_getBLL.preGet_Admin_Update(devicenumber, num, remarks, lbStaffnumber.Text, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A result with no exception but rowsnum 0 shows no alert, yet the grid still leaves
            // edit mode and reloads.
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新成功。')</script>");
            }

            GridView1.EditIndex = -1;
            gvbind();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvbind();
        }
        #region 方法区

        //添加预领设备
        private void preLend(string strDeviceNumber)
        {
            // Adds one unit only after three checks in order: the device number exists in storage,
            // its category's type is "领用", and actualinventory is above zero. Any failure puts a
            // message in lbMessage and adds nothing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = storageBLL.select_storage_Devicenumber(strDeviceNumber);
            if (dsinfo.strException != null)
            {
                this.lbMessage.Text = @"设备查询异常。异常提示：" + dsinfo.strException;
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Inventory is parsed before dsinfo is reassigned to the category lookup below,
                // because the storage row cannot be reached afterwards.
                int actualinventory = 0;
                try
                {
                    actualinventory = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                }
                catch
                {
                    this.lbMessage.Text = "库存量不是数字格式，请联系管理员处理。";
                    return;
                }
                // The argument is read from the storage row first; dsinfo is then replaced by the
                // category row whose "type" column decides whether the item may be issued.
                dsinfo = systemBLL.selectCategories(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.strException != null)
                {
                    this.lbMessage.Text = @"设备查询异常。异常提示：" + dsinfo.strException;
                    return;
                }

                // Ordinal comparison, so the type must match "领用" exactly.
                if (!string.Equals(dsinfo.ds.Tables[0].Rows[0]["type"].ToString(), "领用", StringComparison.Ordinal))
                {
                    this.lbMessage.Text = "此物品不可领用。";
                    return;
                }
                if (actualinventory > 0)
                {
                    // Each scan adds a quantity of 1; larger amounts are set through the grid's
                    // edit row. On success gvbind rewrites lbMessage, so no earlier message stays
                    // visible.
                    trinfo = sb_getBLL.preGet_Admin(strDeviceNumber, 1, lbStaffnumber.Text, lbStaffname.Text, "", "预领", mg.mgname);
                    if (trinfo.strException != null)
                    {
                        this.lbMessage.Text = @"设备查询异常。异常提示：" + trinfo.strException;
                        return;
                    }
                    gvbind();
                }
                else
                {
                    this.lbMessage.Text = "此物品没有库存，无法领用。";
                    return;
                }

            }
            else
            {
                this.lbMessage.Text = "没有此物品，请核查物品编号再进行操作。";
                return;
            }
        }
        //查询领用人
        private void getLender()
        {
            // Hides the panel left by a previous issue. The lookup below only runs while no
            // recipient is set.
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
                // Exactly one match is required. That row's staff number is used for the check
                // below and, if the check passes, becomes the recipient.
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    // A rowscount above zero blocks the person. On any failure the three staff
                    // labels are cleared, so btSelect_Click keeps treating the next entry as a
                    // staff lookup.
                    trinfo = sb_LendandreturnBLL.select_Lend_StateDay_conn("已借", 0, dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString());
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
                        // The name is passed through JavaScriptStringEncode before it is placed
                        // inside the alert's quoted string.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return;
                    }
                    else
                    {
                        lbStaffnumber0.Text = "领用人：";
                        lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                        lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                        gvbind();
                        // From here on tbStaff takes item numbers, so its placeholder changes;
                        // viewIouid switches it back.
                        tbStaff.Attributes.Add("placeholder", "物品编号");
                    }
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
                // Reached only after a successful match, because every other branch returns.
                tbStaff.Text = "";
            }
        }
        //加载预领gridview
        private void gvbind()
        {
            // Called after each change to the list, so the grid, lbMessage and Panel1 match what
            // is stored for the current recipient.
            dsinfo = sb_getBLL.select_Get(lbStaffnumber.Text.Trim(), "预领");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            // Panel1 is shown only while the recipient has pending rows.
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
            this.Page.SetFocus(tbStaff);
        }
        #endregion

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deleting is refused while a row is in edit mode; the user must cancel first.
            if (GridView1.EditIndex > -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // Cell 10 carries the row key passed to delGet; RowCreated hides it from view.
            trinfo = sb_getBLL.delGet(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvbind();
        }
        protected void btGet_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //领出设备
            dsinfo = sb_getBLL.select_Get_t(lbStaffnumber.Text, "预领");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // If the query returns no rows at all, no message is shown.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                DataTable dt_re = dt.Clone();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // FindByText matches any item in the list, checked or not, so rows are
                    // filtered by the categories loaded on first page load. Example: pending rows
                    // in categories A, B and C, with A and C in the list, copy two rows into
                    // dt_re.
                    if (cblCategories.Items.FindByText(dt.Rows[i]["categories"].ToString().Trim()) != null)
                    {
                        DataRow dr = dt_re.NewRow();
                        for (int j = 0; j < dt_re.Columns.Count; j++)
                        {
                            // Values are copied column by column through ToString into the clone,
                            // which has the same schema as dt.
                            dr[j] = dt.Rows[i][j].ToString();
                        }
                        dt_re.Rows.Add(dr);
                    }
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(dt_re);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // An exception from upGet is reported as a partial issue. trinfo.strTable is
                    // still checked afterwards, and when set it is passed to viewIouid as the
                    // record id.
                    trinfo = sb_getBLL.upGet(ds, mg.mgname);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部领出成功，请查询核对预领表及领出表。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('领出成功。')</script>");
                    }
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        viewIouid(trinfo.strTable);
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到领用信息')</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到预领记录，请先添加设备到预领。')</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Binds the issued record to GridView2 and reads the header labels from its first row. It
        /// then hides Panel1, shows Panel2 and clears the recipient, so the next btSelect_Click
        /// starts a new staff lookup.
        /// </summary>
        private void viewIouid(string strIouid)
        {
            dsinfo = sb_getBLL.select_Get(strIouid);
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

            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }
        /// <summary>
        /// Runs for every row, header included, so column 10 is hidden throughout the grid.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[10].Visible = false;
        }
        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // The print page receives the record id from lbIouid, which viewIouid sets.
            Response.Redirect("jh_getprint.aspx?strIouid=" + lbIouid.Text);
        }
        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Redirecting to the page itself starts a fresh non-postback request, which resets the
            // recipient, labels and grids.
            Response.Redirect("jh_get.aspx");
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The original background is stored in the page-global script variable c and
                // restored on mouseout; only data rows get the hover colour.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
