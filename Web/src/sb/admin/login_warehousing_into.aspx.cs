/*
 * Records equipment being put into storage, and only for sessions whose mg.mgrank contains one of
 * the two rank strings checked in Page_Load. The first load fills the category, location, unit and
 * code-type lists. Each button postback then works on the form fields: copying a record of the
 * same category, looking up a serial number, proposing the next device number, and finally
 * inserting through SBWarehousing.InsWarehousing. Database results go into the shared dsinfo and
 * trinfo fields, which each data call overwrites, so a method must finish reading one result
 * before calling a helper that fetches another. btAddnumber locks the identifying fields with
 * tbNotEnabled, and btAddDevice unlocks them with tbEnabled once the insert returns without an
 * exception.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Web.sb.admin
{
    public partial class login_warehousing_into : System.Web.UI.Page
    {
        GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();
        ls_class ls_class = new ls_class();
        SB.BLL.SB_Location locationBLL = new SB.BLL.SB_Location();
        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_warehousing warehousingBLL = new SB.BLL.SB_warehousing();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        /// <summary>
        /// trinfo and dsinfo are scratch holders reassigned on every data call; devicenumber
        /// overwrites dsinfo several times, which is why btCopyDevice copies its row into dt and
        /// calls devicenumber last.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");

            mg = (GARTATRO.Model.mg)Session["mg"];
            // On postbacks the rank is checked again here, so a session without either rank is
            // redirected before any button handler runs; first loads are checked in the branch
            // below instead.
            if (this.Page.IsPostBack && !(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
                Response.Redirect("/admin/default.aspx");

            if (!this.Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A session without either rank gets an alert script that sends the parent frame
                // to the main navigation page, and nothing is bound.
                if (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员"))
                {
                    //设备类别
                    dsinfo = sb_systemBLL.selectCategories();
                    ddlCategories.DataSource = dsinfo.ds.Tables[0];
                    ddlCategories.DataTextField = "categories";
                    // Only a text field is bound, so each item's value equals its text; tianchong
                    // relies on this when it matches categories by text and then assigns Text.
                    ddlCategories.DataBind();

                    //存放位置
                    dsinfo = locationBLL.selectLocation();
                    ddlLocation.DataSource = dsinfo.ds.Tables[0];
                    ddlLocation.DataTextField = "locationname";
                    ddlLocation.DataValueField = "locationid";
                    // The location list shows names but carries locationid as the value, so
                    // lookups elsewhere match by value and btAddDevice saves SelectedValue, the
                    // id.
                    ddlLocation.DataBind();

                    dsinfo = sb_systemBLL.selectUnit();
                    ddlUnit.DataSource = dsinfo.ds.Tables[0];
                    ddlUnit.DataTextField = "unit";
                    ddlUnit.DataBind();

                    // The default warranty is today plus one year in yyyy-MM-dd form; tbclear
                    // restores the same default after each reset.
                    tbWarrantydate.Text = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd",mg.cu());

                    gv1bind();

                    viewCode();
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
            }
        }

        #region view
        void viewCode()
        {
            // Only a binding without an exception fills the list, and with just DataValueField set
            // each item's text is also the codetype, which btCode switches on.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(lscodeBLL.SelectCode());
            if (dsinfo.strException == null)
            {
                ddlCodeMod.DataSource = dsinfo.ds.Tables[0];
                ddlCodeMod.DataValueField = "codetype";
                ddlCodeMod.DataBind();
            }
        }
        #endregion

        /// <summary>
        /// Pre-fills the form from an existing record of the chosen category so that a similar item
        /// can be entered quickly with a fresh device number.
        /// </summary>
        protected void btCopyDevice_Click(object sender, EventArgs e)
        {
            lbMessage.Text = "";

            string strCategories = ddlCategories.Text;
            if (!string.IsNullOrWhiteSpace(strCategories))
            {
                // Only the first row returned for the category is used as the template.
                dsinfo = warehousingBLL.select_Warehousing(strCategories);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataTable dt = dsinfo.ds.Tables[0];
                    // The serial number is cleared because the copy stands for a different
                    // physical item.
                    tbSn.Text = "";
                    tbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                    tbType.Text = dt.Rows[0]["type"].ToString();
                    tbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                    tbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();
                    tbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();
                    tbSupplier.Text = dt.Rows[0]["supplier"].ToString();
                    tbTransactor.Text = dt.Rows[0]["transactor"].ToString();
                    tbProducers.Text = dt.Rows[0]["producers"].ToString();
                    tbInvoice.Text = dt.Rows[0]["invoice"].ToString();
                    tbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
                    // The saved location id is assigned only if the list contains it, because
                    // assigning a value that is not among the items makes the list throw
                    // ArgumentOutOfRangeException.
                    if (ddlLocation.Items.FindByValue(dt.Rows[0]["location"].ToString()) != null)
                        ddlLocation.Text = dt.Rows[0]["location"].ToString();

                    // The picture file name is kept in AlternateText across postbacks; btAddDevice
                    // reuses it as the picture when no new file is uploaded, and the preview loads
                    // it from the sb\s\ folder.
                    string strPicurl = dt.Rows[0]["picurl"].ToString();
                    if (!string.IsNullOrWhiteSpace(strPicurl))
                    {
                        imgBt.Visible = true;
                        imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strPicurl);
                        imgBt.AlternateText = strPicurl;
                    }
                    else
                    {
                        imgBt.Visible = false;
                        imgBt.ImageUrl = "";
                        imgBt.AlternateText = strPicurl;
                    }

                    tbSupplier.Text = dt.Rows[0]["supplier"].ToString();
                    tbTransactor.Text = dt.Rows[0]["transactor"].ToString();
                    tbInvoice.Text = dt.Rows[0]["invoice"].ToString();
                    tbTestingDays.Text = dt.Rows[0]["testingdays"].ToString();
                    tbFistTestingTime.Text = dt.Rows[0]["testingtime"].ToString();
                    if (ddlUnit.Items.FindByText(dt.Rows[0]["unit"].ToString()) != null)
                        ddlUnit.Text = dt.Rows[0]["unit"].ToString();
                    // Only the state "仓库" changes the radio list, selecting its second item; any
                    // other state leaves the current selection as it is.
                    if (dt.Rows[0]["state"].ToString() == "仓库")
                        rdlState.Items[1].Selected = true;

                    if (string.IsNullOrWhiteSpace(tbSn.Text))
                    {
                        this.Page.SetFocus(tbSn);
                    }
                    else
                    {
                        this.Page.SetFocus(tbDevicenumber);
                    }
                    // btSelectStorage is disabled afterwards, so a serial lookup cannot replace
                    // the copied values until tbclear or tbEnabled turns it back on.
                    tbDevicenumber.Text = devicenumber(strCategories);
                    btSelectStorage.Enabled = false;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有有同类别设备。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先设置设备类别。')</script>");
                return;
            }
        }

        protected void btSelectStorage_Click(object sender, EventArgs e)
        {
            //判断是否可用
            if (!btSelectStorage.Enabled)
            {
                return;
            }

            // The form is reset before the lookup, so when the serial is not found only the
            // serial, the warranty default and the untouched dropdowns remain.
            tbclear();

            if (!string.IsNullOrWhiteSpace(tbSn.Text))
            {
                //入库表查综合设备号/序列号
                dsinfo = warehousingBLL.select_Sn(tbSn.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    tianchong(dsinfo.ds.Tables[0]);
                    // tianchong wrote the stored device number, and that number is replaced at
                    // once by a new one for the category now selected, which tianchong may have
                    // switched to the record's own category.
                    tbDevicenumber.Text = devicenumber(ddlCategories.Text);
                    lbMessage.Text = "入库记录中有此设备。";

                    // btAddnumber becomes visible only after a serial match, because it re-reads
                    // that same serial and then locks the identifying fields.
                    btAddnumber.Visible = true;
                }
                else
                {
                    lbMessage.Text = "库存中无此设备，请详细录入设备信息，“*”项必填。";
                    return;
                }
            }
            else
            {
                lbMessage.Text = "此设备没有序列号，请详细录入设备其它信息，“*”项必填。";
                return;
            }
        }

        /// <summary>
        /// Copies the identifying fields from the first row. Each dropdown is set only when the
        /// stored value exists in it; unit and category are matched by text, which works because
        /// those lists are bound with text only, so text and value are the same.
        /// </summary>
        private void tianchong(System.Data.DataTable dt)
        {
            //待入库中有此设备
            tbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
            tbDevicename.Text = dt.Rows[0]["devicename"].ToString();
            tbType.Text = dt.Rows[0]["type"].ToString();
            tbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
            tbProducers.Text = dt.Rows[0]["producers"].ToString();
            tbTestingDays.Text = dt.Rows[0]["testingdays"].ToString();
            if (ddlLocation.Items.FindByValue(dt.Rows[0]["location"].ToString()) != null)
                ddlLocation.Text = dt.Rows[0]["location"].ToString();
            if (ddlCategories.Items.FindByText(dt.Rows[0]["categories"].ToString()) != null)
                ddlCategories.Text = dt.Rows[0]["categories"].ToString();
            if (ddlUnit.Items.FindByText(dt.Rows[0]["unit"].ToString()) != null)
                ddlUnit.Text = dt.Rows[0]["unit"].ToString();
        }

        /// <summary>
        /// Validates the form in order and stops at the first bad field with an alert. It then
        /// uploads the picture if there is one, inserts the record, and resets the form for the
        /// next item.
        /// </summary>
        protected void btAddDevice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            //强检测日期、间隔天数 =     int 数值 ； 0不参加强检计划
            int testingdays = 0;
            try
            {
                // A non-integer here, including a blank box, aborts the add before any other field
                // is read.
                testingdays = Convert.ToInt32(tbTestingDays.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在强检间隔天数处输入整数。')</script>");
                return;
            }
            string testingtime = "";
            if (testingdays != 0)
            {
                if (string.IsNullOrWhiteSpace(tbFistTestingTime.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，请设置设备首次检测时间。')</script>");
                    return;
                }

                try
                {
                    // The date is parsed and written back as a string, so the stored form can
                    // differ from what was typed, for example a value without leading zeros comes
                    // back in the full date format.
                    testingtime = Convert.ToDateTime(tbFistTestingTime.Text.Trim(), mg.cu()).ToString(mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在首次检测时间处输入正确的时间格式。')</script>");
                    return;
                }

                // The alert is registered but there is no return: the quantity is forced to 1 and
                // the add goes on, so the parse below reads "1".
                if (tbInitialinventory.Text.Trim() != "1")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，入库数量必须为1。')</script>");
                    tbInitialinventory.Text = "1";
                }
            }


            lbMessage.Text = "";
            string devicenumber = tbDevicenumber.Text.Trim();
            string sn = tbSn.Text;
            // An item without a serial is stored with its device number as the serial.
            if (string.IsNullOrWhiteSpace(sn))
            {
                sn = devicenumber;
            }
            string categories = ddlCategories.Text;
            string devicename = tbDevicename.Text.Trim();
            string type = tbType.Text.Trim();
            string configuration = tbConfiguration.Text.Trim();

            string warrantydate = "";
            int initialinventory = 0;
            try
            {
                initialinventory = Convert.ToInt32(tbInitialinventory.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在入库数量处输入整数。')</script>");
                return;
            }

            string unit = ddlUnit.Text;
            double unitprice = 0;
            try
            {
                // A blank price stays 0 and is passed to the insert as decimal zero.
                if (!string.IsNullOrWhiteSpace(tbUnitprice.Text))
                {
                    unitprice = Convert.ToDouble(tbUnitprice.Text.Trim(), mg.cu());
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在购买单价或购买总价处处输入数字。')</script>");
                return;
            }
            string supplier = tbSupplier.Text.Trim();
            string transactor = tbTransactor.Text.Trim();
            string producers = tbProducers.Text.Trim();
            string invoice = tbInvoice.Text.Trim();
            string acountingdocumentsid = tbAcountingdocumentsid.Text.Trim();
            // A blank warranty is sent as an empty string rather than a date.
            if (!string.IsNullOrWhiteSpace(tbWarrantydate.Text))
            {
                try
                {
                    warrantydate = Convert.ToDateTime(tbWarrantydate.Text.Trim(), mg.cu()).ToString(mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在保修期处输入正确的时间格式。')</script>");
                    return;
                }
            }

            string location = ddlLocation.SelectedValue;

            //上传图片
            string[] suifang = new string[] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                suifang = ls_class.uploadpic("sb", FileUpload1, devicenumber);
                if (!string.Equals(suifang[0], "OK"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(suifang[3]) + "')</script>");
                    return;
                }
            }
            else
            {
                suifang[1] = imgBt.AlternateText;
            }

            // The arguments are positional, so their order must follow InsWarehousing's parameter
            // list; mg.mgname is recorded as the operator.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBWarehousing().InsWarehousing(devicenumber, categories, devicename, type
                , configuration, testingdays, testingtime, initialinventory, unit, sn, Convert.ToDecimal(unitprice), supplier, transactor
                , producers, invoice, acountingdocumentsid, warrantydate, mg.mgname, location, suifang[1], rdlState.SelectedValue));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // When no row is inserted and there is no exception, no message is shown, but the form
            // is still reset below.
            if (trinfo.rowsnum > 0)
            {
                lbMessage.Text = "编号为：" + devicenumber + " 的设备入库成功！";
                gv1bind();
            }
            // tbclear does not clear the serial, the testing fields or the image, and it does not
            // undo tbNotEnabled, so these follow-up lines restore those parts; a testing interval
            // of "0" puts the next item outside the testing plan by default.
            tbclear();
            tbSn.Text = "";
            tbEnabled();
            tbTestingDays.Text = "0";
            tbFistTestingTime.Text = "";
            btAddnumber.Visible = false;
            imgBt.Visible = false;
            imgBt.ImageUrl = "";
            imgBt.AlternateText = "";
        }

        /// <summary>
        /// Refreshes the list of stored devices. The panel is hidden when there are no rows, and on
        /// an exception the grid is left as it was.
        /// </summary>
        void gv1bind()
        {
            dsinfo = warehousingBLL.select_Device();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                GridView1.DataSource = dsinfo.ds.Tables[0];
                GridView1.DataBind();
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }

        protected void btGetDevicenumber_Click(object sender, EventArgs e)
        {
            tbDevicenumber.Text = devicenumber(ddlCategories.Text);
        }
        /// <summary>
        /// Proposes the next device number for a category, where devicecharnumber is the length of
        /// the numeric tail. With 4 digits and the first stored number "PC0012", the tail "0012"
        /// plus 1 gives "13", which is padded to "0013", so the result is "PC0013". A tail of
        /// "9999" becomes "10000" with no padding, so "PC9999" is followed by "PC10000". An empty
        /// category returns "".
        /// </summary>
        string devicenumber(string strCategories)
        {
            string vdevicenumber = "";
            if (!string.IsNullOrEmpty(strCategories))
            {
                System.Text.StringBuilder S = new System.Text.StringBuilder();
                dsinfo = sb_systemBLL.select_sb_System();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                }
                int devicecharnumber = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["devicecharnumber"].ToString(), mg.cu()); //自动生成编号位数

                dsinfo = warehousingBLL.select_Warehousing(strCategories);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string strNum = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                    if (strNum.Length > devicecharnumber)           //这里判断系统设置里的设备编号位数设置要小于本设备、编号的总位数
                    {
                        // The whole tail must be digits, because the regex is anchored at both
                        // ends.
                        if (System.Text.RegularExpressions.Regex.IsMatch(strNum.Substring(strNum.Length - devicecharnumber), "^\\d{1,}$"))
                        {
                            string intVdevice = Convert.ToString(Convert.ToInt32(strNum.Substring(strNum.Length - devicecharnumber), mg.cu()) + 1, mg.cu());
                            if (intVdevice.Length < devicecharnumber)
                            {
                                for (int j = 0; j < devicecharnumber - intVdevice.Length; j++)
                                {
                                    S.Append("0");
                                }
                            }
                            vdevicenumber = strNum.Substring(0, strNum.Length - devicecharnumber) + S.ToString() + intVdevice;
                        }
                        else
                        {
                            // A tail that is not numeric is kept, and a new tail of zeros ending
                            // in 1 is appended, so "ABCDEF" with 4 digits becomes "ABCDEF0001".
                            for (int j = 0; j < devicecharnumber - 1; j++)
                            {
                                S.Append("0");
                            }
                            vdevicenumber = strNum + S.ToString() + "1";
                        }

                    }
                    else
                    {
                        // A stored number no longer than the digit count is used as a prefix in
                        // the same way, so "AB" with 4 digits becomes "AB0001".
                        for (int j = 0; j < devicecharnumber - 1; j++)
                        {
                            S.Append("0");
                        }
                        vdevicenumber = strNum + S.ToString() + "1";
                    }
                }
                else      //库存中没有本类编号的设备。
                {
                    for (int j = 0; j < devicecharnumber - 1; j++)
                    {
                        S.Append("0");
                    }
                    // With no record in the category, the category's own "number" column is the
                    // prefix, so a prefix "PC" with 4 digits gives "PC0001".
                    dsinfo = sb_systemBLL.selectCategories(strCategories);
                    vdevicenumber = dsinfo.ds.Tables[0].Rows[0]["number"].ToString() + S.ToString() + "1";
                }

                // The candidate is then checked against storage up to rowscount times. Each taken
                // number raises the tail by one with the same padding, so if "PC0013" is taken the
                // next try is "PC0014". If every try is taken, the last candidate is returned
                // without another check.
                trinfo = storageBLL.select_devicenumber_rowsCount(strCategories);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                }
                for (int i = 0; i < trinfo.rowscount; i++)
                {
                    dsinfo = storageBLL.select_storage_Devicenumber(vdevicenumber);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                        // On a lookup error the current candidate is returned as it stands.
                        return vdevicenumber;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count == 0)           //库存没有此编号的设备。
                    {
                        return vdevicenumber;
                    }
                    else                                                             //库存有此编号的设备。
                    {
                        System.Text.StringBuilder strLetter = new System.Text.StringBuilder();
                        string j = Convert.ToString(Convert.ToInt32(vdevicenumber.Substring(vdevicenumber.Length - devicecharnumber), mg.cu()) + 1, mg.cu());
                        if (j.Length < devicecharnumber)
                        {
                            for (int k = 0; k < devicecharnumber - j.Length; k++)
                            {
                                strLetter.Append("0");
                            }
                        }
                        vdevicenumber = vdevicenumber.Substring(0, vdevicenumber.Length - devicecharnumber) + strLetter.ToString() + j;
                    }
                }
            }
            return vdevicenumber;
        }

        /// <summary>
        /// Clears the intake fields and turns the lookup buttons, the category list and the number
        /// box back on. It leaves the serial, location, unit, testing fields, accounting document
        /// and image untouched, and other fields disabled by tbNotEnabled stay disabled until
        /// tbEnabled runs.
        /// </summary>
        void tbclear()
        {
            tbDevicenumber.Text = "";
            tbDevicename.Text = "";
            tbType.Text = "";
            tbConfiguration.Text = "";
            tbInitialinventory.Text = "";
            tbUnitprice.Text = "";
            tbSupplier.Text = "";
            tbTransactor.Text = "";
            tbProducers.Text = "";
            tbInvoice.Text = "";
            tbWarrantydate.Text = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd",mg.cu());

            btSelectStorage.Enabled = true;
            btCopyDevice.Enabled = true;
            btGetDevicenumber.Enabled = true;
            ddlCategories.Enabled = true;
            tbDevicenumber.Enabled = true;
        }

        /// <summary>
        /// Locks the identity, category, testing, picture and state controls, and the lookup and
        /// copy buttons, after btAddnumber has loaded a known item. Quantity, price, supplier,
        /// transactor, invoice, warranty and accounting document stay editable for this intake.
        /// </summary>
        void tbNotEnabled()
        {
            tbSn.Enabled = false;
            tbDevicenumber.Enabled = false;
            tbDevicename.Enabled = false;
            tbType.Enabled = false;
            tbConfiguration.Enabled = false;
            ddlLocation.Enabled = false;
            tbProducers.Enabled = false;
            ddlCategories.Enabled = false;
            ddlUnit.Enabled = false;
            //按钮
            btCopyDevice.Enabled = false;
            btGetDevicenumber.Enabled = false;
            //强检
            tbTestingDays.Enabled = false;
            tbFistTestingTime.Enabled = false;
            //上传
            FileUpload1.Enabled = false;
            //在库
            rdlState.Enabled = false;
            //按钮
            btSelectStorage.Enabled = false;
        }

        /// <summary>
        /// Reverses tbNotEnabled control for control, including the serial box, which tbclear never
        /// re-enables.
        /// </summary>
        void tbEnabled()
        {
            tbSn.Enabled = true;
            tbDevicenumber.Enabled = true;
            tbDevicename.Enabled = true;
            tbType.Enabled = true;
            tbConfiguration.Enabled = true;
            ddlLocation.Enabled = true;
            tbProducers.Enabled = true;
            ddlCategories.Enabled = true;
            ddlUnit.Enabled = true;

            btCopyDevice.Enabled = true;
            btGetDevicenumber.Enabled = true;
            btSelectStorage.Enabled = true;

            tbTestingDays.Enabled = true;
            tbFistTestingTime.Enabled = true;

            FileUpload1.Enabled = true;

            rdlState.Enabled = true;

            btSelectStorage.Enabled = true;
        }

        protected void btMore_Click(object sender, EventArgs e)
        {
            // Server.Transfer runs the other page on the server within this request, so the
            // browser's address does not change.
            Server.Transfer("login_warehousing_edit.aspx");
        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_warehousing_upload.aspx");
        }

        //gridview 的属性
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, the header included, so the first column is hidden both as a
            // heading and as data.
            e.Row.Cells[0].Visible = false;//设置 Gridview 列 id 不可见
        }

        protected void tbDevicenumber_TextChanged(object sender, EventArgs e)
        {
            // Moves focus to the name box after the device number is edited; it has an effect only
            // when the control posts back on change.
            this.Page.SetFocus(tbDevicename);
        }

        #region 条码功能
        protected void btCode_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbDevicenumber.Text))
            {
                string Str = "";
                // The mode selects the suffix |1, |2 or |3 passed to the print page; a mode not
                // listed here, or a URL too short for the label case, leaves Str empty.
                switch (ddlCodeMod.Text)
                {
                    case "条形码":
                        Str = tbDevicenumber.Text.Trim() + "|1";
                        break;
                    case "二维码":
                        Str = tbDevicenumber.Text.Trim() + "|2";
                        break;
                    case "信息标签":
                        if (HttpContext.Current.Request.Url.AbsoluteUri.Length - 36 > 0)
                        {
                            // The last 36 characters of the current absolute URI are cut off and
                            // the mobile path with the device number is appended in their place.
                            Str = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.Length - 36) + "m/sb/2d/default.aspx?did=" + tbDevicenumber.Text.Trim() + "|3";
                        }
                        break;
                }
                // Response.Write puts the window.open script ahead of the page markup, so the
                // print page opens when the response loads.
                Response.Write("<script language='javascript'>window.open('/share/imgcode2d_print.aspx?code=" + HttpUtility.JavaScriptStringEncode(Server.HtmlEncode(Str)) + "');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先填入产品编号。')</script>");
                return;
            }
        }
        #endregion

        /// <summary>
        /// Reloads the identifying fields for the scanned serial and then locks them, so only the
        /// fields specific to this intake can change before btAddDevice. The fields are locked even
        /// when the serial is blank or not found.
        /// </summary>
        protected void btAddnumber_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbSn.Text))
            {
                //入库表查综合设备号/序列号
                dsinfo = warehousingBLL.select_Sn(tbSn.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    tianchong(dsinfo.ds.Tables[0]);
                }
            }
            tbNotEnabled();
        }

        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // Opens the picture from the sb\l\ folder under the same file name that the preview
            // took from the sb\s\ folder, in a new window.
            string imgurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(imgurl) + "','_blank')</script>");
        }
    }
}
