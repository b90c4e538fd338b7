/*
 * Back-end for a page that books equipment into stock. It fills the category, location, unit and
 * code-type lists, and lets the operator prefill the form from a serial-number lookup or from a
 * record of the same category. It then validates the inputs and hands them, with an optional
 * picture, to SBWarehousing.InsWarehousing. Every handler works on the shared form controls and on
 * the dsinfo field, which each query overwrites. mg is reloaded from the session at the start of
 * each request, and its Cu() result is passed as the format provider wherever numbers and dates
 * are parsed or formatted.
 */
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;
using System;
using System.Data;
using System.Web;
using System.Web.UI;

namespace Web.sb.admin
{
    /// <summary>
    /// LWarehousingInto 的摘要说明
    /// </summary>
    public partial class LWarehousingInto : Page
    {
        /// <summary>
        /// Business objects live for one request, because a new page instance serves each request.
        /// </summary>
        private readonly LSCode lscodeBLL = new LSCode();
        /// <summary>
        /// This LsClass instance is used only for UploadPic; LsC below serves the permission check
        /// and file paths.
        /// </summary>
        private readonly LsClass ls_class = new LsClass();
        private readonly SBLocation locationBLL = new SBLocation();
        private readonly SBSystem sb_systemBLL = new SBSystem();
        private readonly SBWarehousing warehousingBLL = new SBWarehousing();
        /// <summary>
        /// Holds the result of the last insert; StrException and SuccessRows are read right after
        /// InsWarehousing.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared scratch result: every list, lookup and grid query overwrites it, so read it right
        /// after the call that filled it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session object in Page_Load before any handler formats or parses with
        /// it.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // With no session object the request is sent to the admin login page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // The session is read on every request, postbacks included.
            mg = (Mg)Session["mg"];
            // Runs before any data is bound, on postbacks as well as on the first load.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // The lists are bound only on the first load and keep their items across postbacks
            // through view state.
            if (!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // An empty category list stops the setup: the alert sends the browser to the
                // category page, and the later lists, the grid and the code types are not bound.
                // The location and unit checks below follow the same pattern.
                if (ddlCategories.Items.Count == 0)
                {
                    // Every alert here uses the page type and an empty key. ASP.NET keeps only the
                    // first startup script registered under a given type and key in a request, so
                    // any later alert in the same request is not emitted.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置设备类别');window.location.href='LCategories.aspx'</script>");
                    return;
                }

                dsinfo = locationBLL.SelectLocation();
                ddlLocation.DataSource = dsinfo.Ds.Tables[0];
                ddlLocation.DataTextField = "locationname";
                ddlLocation.DataValueField = "locationid";
                ddlLocation.DataBind();
                if (ddlLocation.Items.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置设备存放地点');window.location.href='Lsystem.aspx'</script>");
                    return;
                }

                dsinfo = sb_systemBLL.SelectUnit();
                ddlUnit.DataSource = dsinfo.Ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                // Only the text column is bound, so each unit item's value equals its text; this
                // is why unit lookups use FindByText and assign through Text.
                ddlUnit.DataBind();
                if (ddlUnit.Items.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置计量单位');window.location.href='Lsystem.aspx'</script>");
                    return;
                }
                // The warranty box defaults to one year from today, in yyyy-MM-dd form.
                tbWarrantydate.Text = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd", mg.Cu());
                Gv1Bind();
                ViewCode();
            }
        }

        /// <summary>
        /// Fills the code-type list used by BtCodeClick; on a query error the list stays empty and
        /// no alert is shown.
        /// </summary>
        private void ViewCode()
        {
            dsinfo = lscodeBLL.SelectCode();
            if (dsinfo.StrException == null)
            {
                ddlCodeMod.DataSource = dsinfo.Ds.Tables[0];
                // Only the value column is bound, so each item's text equals its codetype value,
                // which BtCodeClick switches on.
                ddlCodeMod.DataValueField = "codetype";
                ddlCodeMod.DataBind();
                if (ddlCodeMod.Items.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置条码类别');window.location.href='/admin/LCode.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// 复制同类
        /// </summary>
        protected void BtCopyDeviceClick(object sender, EventArgs e)
        {
            lbMessage.Text = "";
            // Prefills the form from the first row that SelectWarehousingA returns for the
            // selected category. The serial number is cleared and a fresh device number is
            // generated, so the copy becomes a new record.
            var categories = ddlCategories.SelectedItem.Value;
            if (string.IsNullOrWhiteSpace(categories))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置设备类别。')</script>");
                return;
            }
            dsinfo = warehousingBLL.SelectWarehousingA(categories);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂时没有有同类别设备。')</script>");
                return;
            }
            var dt = dsinfo.Ds.Tables[0];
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
            // Setting Text on a DropDownList selects by value and throws if no item has it, so the
            // stored location is applied only when the list holds it.
            if (ddlLocation.Items.FindByValue(dt.Rows[0]["location"].ToString()) != null)
            {
                ddlLocation.Text = dt.Rows[0]["location"].ToString();
            }

            // The picture file name is kept in AlternateText. BtAddDeviceClick reuses it when no
            // new file is uploaded, and ImgBtClick opens the large version under sb\l\, while this
            // thumbnail comes from sb\s\.
            var picurl = dt.Rows[0]["picurl"].ToString();
            if (!string.IsNullOrWhiteSpace(picurl))
            {
                imgBt.Visible = true;
                imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"sb\s\" + picurl);
                imgBt.AlternateText = picurl;
            }
            else
            {
                imgBt.Visible = false;
                imgBt.ImageUrl = "";
                imgBt.AlternateText = picurl;
            }
            tbSupplier.Text = dt.Rows[0]["supplier"].ToString();
            tbTransactor.Text = dt.Rows[0]["transactor"].ToString();
            tbInvoice.Text = dt.Rows[0]["invoice"].ToString();
            tbTestingDays.Text = dt.Rows[0]["testingdays"].ToString();
            tbFistTestingTime.Text = dt.Rows[0]["testingtime"].ToString();
            if (ddlUnit.Items.FindByText(dt.Rows[0]["unit"].ToString()) != null)
            {
                ddlUnit.Text = dt.Rows[0]["unit"].ToString();
            }
            // A stored state of "仓库" selects the second radio item; any other state leaves the
            // selection unchanged.
            if (dt.Rows[0]["state"].ToString() == "仓库")
            {
                rdlState.Items[1].Selected = true;
            }
            // tbSn was emptied above, so focus goes to the serial-number box.
            if (string.IsNullOrWhiteSpace(tbSn.Text))
            {
                Page.SetFocus(tbSn);
            }
            else
            {
                Page.SetFocus(tbDevicenumber);
            }
            tbDevicenumber.Text = warehousingBLL.GeDeviceNumber(categories);
            // The scan button is disabled so a serial lookup cannot overwrite the copied form;
            // TbClear enables it again.
            btSelectStorage.Enabled = false;
        }

        /// <summary>
        /// 扫描序列号
        /// </summary>
        protected void BtSelectStorageClick(object sender, EventArgs e)
        {
            // A disabled button cannot normally post, but the server repeats the check.
            if (!btSelectStorage.Enabled)
            {
                return;
            }
            // TbClear leaves tbSn alone, so the scanned serial survives while every other field is
            // reset.
            TbClear();
            if (string.IsNullOrWhiteSpace(tbSn.Text))
            {
                lbMessage.Text = "此设备没有序列号，请详细录入设备其它信息，“*”项必填。";
                return;
            }
            dsinfo = warehousingBLL.SelectSn(tbSn.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                lbMessage.Text = "库存中无此设备，请详细录入设备信息，“*”项必填。";
                return;
            }
            // Tianchong fills the fields, including the record's device number and category, and
            // the next line replaces that number with a fresh one for the category now selected.
            // For example, a match in another category first switches the category list, and the
            // new number is then generated for that category.
            Tianchong(dsinfo.Ds.Tables[0]);
            tbDevicenumber.Text = warehousingBLL.GeDeviceNumber(ddlCategories.SelectedItem.Value);
            lbMessage.Text = "入库记录中有此设备。";
            // The add-number button is shown only after a serial match.
            btAddnumber.Visible = true;
        }

        /// <summary>
        /// 填充
        /// </summary>
        /// <param name="dt"></param>
        private void Tianchong(DataTable dt)
        {
            // Copies only the identity fields of the first row; purchase fields such as price,
            // supplier, invoice and warranty are left as they were.
            tbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
            tbDevicename.Text = dt.Rows[0]["devicename"].ToString();
            tbType.Text = dt.Rows[0]["type"].ToString();
            tbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
            tbProducers.Text = dt.Rows[0]["producers"].ToString();
            tbTestingDays.Text = dt.Rows[0]["testingdays"].ToString();
            if (ddlLocation.Items.FindByValue(dt.Rows[0]["location"].ToString()) != null)
            {
                ddlLocation.Text = dt.Rows[0]["location"].ToString();
            }
            if (ddlCategories.Items.FindByValue(dt.Rows[0]["categories"].ToString()) != null)
            {
                ddlCategories.Text = dt.Rows[0]["categories"].ToString();
            }
            if (ddlUnit.Items.FindByText(dt.Rows[0]["unit"].ToString()) != null)
            {
                ddlUnit.Text = dt.Rows[0]["unit"].ToString();
            }
        }

        /// <summary>
        ///生成编号
        /// </summary>
        protected void BtAddDeviceClick(object sender, EventArgs e)
        {
            // This check runs on every postback, and mg is reloaded here before its culture is
            // used.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // A testing-days value other than 0 marks the device as one that must be tested. It
            // then requires a parseable first-test time, which is re-serialized with the same
            // format provider.
            var testingdays = Convert.ToInt32(tbTestingDays.Text.Trim(), mg.Cu());
            var dFistTESTINGTIME = "";
            if (testingdays != 0)
            {
                if (string.IsNullOrWhiteSpace(tbFistTestingTime.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，请设置设备首次检测时间。')</script>");
                    return;
                }
                try
                {
                    dFistTESTINGTIME = Convert.ToDateTime(tbFistTestingTime.Text.Trim(), mg.Cu()).ToString(mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在首次检测时间处输入正确的时间格式。')</script>");
                    return;
                }

                // For such devices the quantity is forced to 1 and processing continues. For
                // example, testing days 30 with quantity 5 resets the box to "1", and
                // initialinventory is parsed below as 1.
                if (tbInitialinventory.Text.Trim() != "1")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，入库数量必须为1。')</script>");
                    tbInitialinventory.Text = "1";
                }
            }
            lbMessage.Text = "";
            var strDeviceNumber = tbDevicenumber.Text.Trim();
            var devicesn = tbSn.Text;
            // Without a serial number, the device number is stored as the serial.
            if (string.IsNullOrWhiteSpace(devicesn))
            {
                devicesn = strDeviceNumber;
            }
            var strCategories = ddlCategories.SelectedItem.Value;
            var strDeviceName = tbDevicename.Text.Trim();
            var strType = tbType.Text.Trim();
            var strConfiguration = tbConfiguration.Text.Trim();
            var warrantydate = "";
            int initialinventory;
            try
            {
                initialinventory = Convert.ToInt32(tbInitialinventory.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在入库数量处输入整数。')</script>");
                return;
            }
            var strUnit = ddlUnit.Text;
            decimal unitprice;
            // A blank unit price is stored as 0; only a non-numeric entry is rejected.
            unitprice = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(tbUnitprice.Text))
                {
                    unitprice = Convert.ToDecimal(tbUnitprice.Text.Trim(), mg.Cu());
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在购买单价或购买总价处处输入数字。')</script>");
                return;
            }
            var supplier = tbSupplier.Text.Trim();
            var transactor = tbTransactor.Text.Trim();
            var producers = tbProducers.Text.Trim();
            var strInvoice = tbInvoice.Text.Trim();
            var acountingdocumentsid = tbAcountingdocumentsid.Text.Trim();
            if (!string.IsNullOrWhiteSpace(tbWarrantydate.Text))
            {
                try
                {
                    // The warranty is optional: left blank, an empty string is passed on.
                    warrantydate = Convert.ToDateTime(tbWarrantydate.Text.Trim(), mg.Cu()).ToString(mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在保修期处输入正确的时间格式。')</script>");
                    return;
                }
            }
            var strLocationid = ddlLocation.SelectedValue;
            // Result layout of UploadPic as read here: index 0 is "OK" on success, index 1 is the
            // stored file name passed to the insert, and index 3 is the message shown on failure.
            var arrPic = new[] { "", "", "", "" };
            // 文件检测和保存
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                arrPic = ls_class.UploadPic("sb", FileUpload1, strDeviceNumber);
                if (!string.Equals(arrPic[0], "OK", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(arrPic[3]) + "')</script>");
                    return;
                }
            }
            else
            {
                // With no new upload, the picture name left by BtCopyDeviceClick is reused; it is
                // empty when no copy set one.
                arrPic[1] = imgBt.AlternateText;
            }

            // mg.MgName is passed along with the form values, and the selected radio value
            // supplies the state.
            trinfo = warehousingBLL.InsWarehousing(strDeviceNumber, strCategories, strDeviceName, strType, strConfiguration, testingdays, dFistTESTINGTIME, initialinventory, strUnit, devicesn,
                                                    unitprice, supplier, transactor, producers, strInvoice, acountingdocumentsid, warrantydate, mg.MgName, strLocationid, arrPic[1], rdlState.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                // On an insert error, the form keeps its values so the operator can correct and
                // resubmit.
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "编号为：" + strDeviceNumber + " 的设备入库成功！";
                Gv1Bind();
            }
            // The form is reset after any insert that reported no exception, whether or not
            // SuccessRows is above zero.
            TbClear();
            tbSn.Text = "";
            // TbClear does not touch the serial, testing fields, picture or the controls locked by
            // TbNotEnabled, so the lines around it reset those too.
            TbEnabled();
            tbTestingDays.Text = "0";
            tbFistTestingTime.Text = "";
            btAddnumber.Visible = false;
            imgBt.Visible = false;
            imgBt.ImageUrl = "";
            imgBt.AlternateText = "";
        }

        private void Gv1Bind()
        {
            // Refreshes the stock grid; when there are no rows the panel holding it is hidden, and
            // on error the panel is left as it was.
            dsinfo = warehousingBLL.SelectDevice();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }

        protected void BtGetDeviceNumberClick(object sender, EventArgs e)
        {
            // Generates the next device number for the selected category without saving anything.
            tbDevicenumber.Text = warehousingBLL.GeDeviceNumber(ddlCategories.SelectedItem.Value);
        }

        private void TbClear()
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
            // Resets the warranty to the same one-year default as the first load.
            tbWarrantydate.Text = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd", mg.Cu());

            // Only the lookup buttons, category list and device-number box are re-enabled here;
            // the other fields locked by TbNotEnabled need TbEnabled.
            btSelectStorage.Enabled = true;
            btCopyDevice.Enabled = true;
            btGetDevicenumber.Enabled = true;
            ddlCategories.Enabled = true;
            tbDevicenumber.Enabled = true;
        }

        private void TbNotEnabled()
        {
            // Locks the identity fields once an existing device is matched for adding quantity.
            // The quantity, price, supplier, transactor, invoice, warranty and accounting-document
            // boxes stay editable.
            tbSn.Enabled = false;
            tbDevicenumber.Enabled = false;
            tbDevicename.Enabled = false;
            tbType.Enabled = false;
            tbConfiguration.Enabled = false;
            ddlLocation.Enabled = false;
            tbProducers.Enabled = false;
            ddlCategories.Enabled = false;
            ddlUnit.Enabled = false;
            btCopyDevice.Enabled = false;
            btGetDevicenumber.Enabled = false;
            tbTestingDays.Enabled = false;
            tbFistTestingTime.Enabled = false;
            FileUpload1.Enabled = false;
            rdlState.Enabled = false;
            btSelectStorage.Enabled = false;
        }

        private void TbEnabled()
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

        protected void BtMoreClick(object sender, EventArgs e)
        {
            // Server.Transfer runs the edit page in the same request, so the browser's address
            // still shows this page.
            Server.Transfer("LWarehousingEdit.aspx");
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // The first column is hidden in every row, the header included.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The hidden cell is counted in the division, which is integer division: with 7 cells,
            // each gets width:14%, giving 98% in all.
            var w = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", @"width:" + w.ToString(mg.Cu()) + "%");
            }
        }

        protected void TbDevicenumberTextChanged(object sender, EventArgs e)
        {
            // After a postback from the device-number box, focus moves on to the device name.
            Page.SetFocus(tbDevicename);
        }

        protected void BtCodeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbDevicenumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先填入产品编号。')</script>");
                return;
            }
            var url = "";
            // The payload is the device number plus a type suffix. For example, device A001 with
            // the QR type gives "A001|2", and the label type prefixes the scheme and host of the
            // current request plus the mobile page path. Any other code type leaves the payload
            // empty.
            switch (ddlCodeMod.Text)
            {
                case "条形码":
                    url = tbDevicenumber.Text.Trim() + "|1";
                    break;

                case "二维码":
                    url = tbDevicenumber.Text.Trim() + "|2";
                    break;

                case "信息标签":
                    // The "信息标签" label encodes the site root + the mobile device page.
                    url = Context.Request.Url.GetLeftPart(UriPartial.Authority) + "/m/sb/2d/Default.aspx?did=" + tbDevicenumber.Text.Trim() + "|3";
                    break;
            }

            // The payload is URL-encoded and then escaped for a JavaScript string. Response.Write
            // places this script ahead of the page markup, and it opens the print page in a new
            // window.
            Response.Write("<script language='javascript'>window.open('/share/ImgCode2DPrint.aspx?code=" + HttpUtility.JavaScriptStringEncode(Server.UrlEncode(url)) + "');</script>");
        }

        protected void BtAddnumberClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbSn.Text))
            {
                // Refills the identity fields from the stored record before locking them. Nothing
                // replaces the device number afterwards, so the record's existing number is the
                // one submitted with the extra quantity.
                dsinfo = warehousingBLL.SelectSn(tbSn.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    Tianchong(dsinfo.Ds.Tables[0]);
                }
            }
            // Locks the form even when the serial is empty or no record matches.
            TbNotEnabled();
        }

        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // Opens the large version of the picture named in AlternateText, in a new window.
            var url = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + @"sb\l\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(url) + @"','_blank')</script>");
        }
    }
}
