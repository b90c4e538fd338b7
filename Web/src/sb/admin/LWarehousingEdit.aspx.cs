/*
 * Lets an administrator browse, search, edit and delete warehousing records. Page_Load checks the
 * session and permission, fills the location and unit drop-downs, then GvShow binds GridView1 by
 * the rbl filter and caches the table in Session["dt1"] for BtSearchClick to narrow. Clicking a
 * row posts back a Select command, which loads that record into editable controls and opens the
 * client dialog with doSubmit2. BtAddDeviceClick checks the inputs, uploads a new picture if one
 * is given, and saves through UpdateWarehousing. BtDelClick removes the picture files and then the
 * record. Both refuse a stored record whose manager differs from the session name unless the rank
 * is 超级管理员.
 */
using System;
using System.Data;
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI.WebControls;
using System.Web.UI;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class LWarehousingEdit : System.Web.UI.Page
    {
        /// <summary>
        /// ls_class and LsC are separate instances of the same class; ls_class is used only for
        /// UploadPic.
        /// </summary>
        readonly LsClass ls_class = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SBWarehousing warehousingBLL = new SBWarehousing();
        private TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        readonly LSPublic pubBLL = new LSPublic();
        private readonly SBLocation locationBLL = new SBLocation();
        private readonly SBSystem sb_systemBLL = new SBSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // A query id of "2" preselects the third rbl option before the first GvShow, so
                // the list opens already filtered that way.
                if (Request.QueryString["id"] == "2")
                {
                    rbl.SelectedIndex = 2;
                }
                // Location items show locationname and carry locationid; the id is what gets
                // saved, while the selection handler matches items by name.
                dsinfo = locationBLL.SelectLocation();
                ddlLocation.DataSource = dsinfo.Ds.Tables[0];
                ddlLocation.DataTextField = "locationname";
                ddlLocation.DataValueField = "locationid";
                ddlLocation.DataBind();
                // Only DataTextField is set, so each unit item's value equals its text.
                dsinfo = sb_systemBLL.SelectUnit();
                ddlUnit.DataSource = dsinfo.Ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();

                GvShow();
            }
        }

        private void GvShow()//数据列表
        {
            dsinfo = warehousingBLL.SelectWarehousing(rbl.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The full result is cached so that a search can filter it without a new query; every
            // GvShow resets the cache to the unfiltered list.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                divSearch.Visible = true;
            }
            else
            {
                divSearch.Visible = false;
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cells[0] is hidden in GridView1RowCreated and holds the record id.
            var newId = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = warehousingBLL.SelectId(newId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The dialog script is set only when the record is found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                var dt = dsinfo.Ds.Tables[0];
                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                tbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                tbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                tbType.Text = dt.Rows[0]["type"].ToString();
                tbTestingDays.Text = dt.Rows[0]["testingdays"].ToString();
                tbFistTestingTime.Text = dt.Rows[0]["testingtime"].ToString();
                tbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();
                // Setting Text on the drop-down selects the item whose value matches; because
                // values equal unit text, this picks the record's unit.
                ddlUnit.Text = dt.Rows[0]["unit"].ToString();
                tbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();
                tbTransactor.Text = dt.Rows[0]["transactor"].ToString();
                tbSupplier.Text = dt.Rows[0]["supplier"].ToString();
                tbInvoice.Text = dt.Rows[0]["invoice"].ToString();
                tbAcountingdocumentsid.Text = dt.Rows[0]["accountingdocumentsid"].ToString();
                tbProducers.Text = dt.Rows[0]["producers"].ToString();
                tbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
                lbAudited.Text = dt.Rows[0]["audited"].ToString();
                // If no location has this name, the drop-down keeps its previous selection.
                var li = ddlLocation.Items.FindByText(dt.Rows[0]["locationname"].ToString());
                if (li != null)
                {
                    ddlLocation.SelectedIndex = ddlLocation.Items.IndexOf(li);
                }
                // Selects the state option whose value equals the stored state.
                rdlState.Text = dt.Rows[0]["state"].ToString();
                var imgurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    // The bare file name kept here is reused by a save without a new upload and by
                    // delete to remove the files.
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
            }
        }

        protected void BtDelClick(object sender, EventArgs e)//删除按钮
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Reloads the record by id, so that the owner and audit checks use the stored data
            // rather than the form.
            dsinfo = warehousingBLL.SelectId(lbId.Text);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Allowed only for the record's manager, matched by name, or for the 超级管理员 rank.
                if (mg.MgName == dsinfo.Ds.Tables[0].Rows[0]["manager"].ToString() || mg.MgRank == "超级管理员")
                {
                    // A record whose audited value is 通过 is left in place and no message is shown;
                    // any other status can be deleted.
                    if (dsinfo.Ds.Tables[0].Rows[0]["audited"].ToString() != "通过")
                    {
                        // Picture files are removed from both sb\s and sb\l before the database
                        // row is deleted.
                        if (!string.IsNullOrWhiteSpace(imgBt.AlternateText))
                        {
                            LsC.DelFile("sb\\s", imgBt.AlternateText);
                            LsC.DelFile("sb\\l", imgBt.AlternateText);
                        }
                        trinfo = warehousingBLL.DelWarehousing(lbId.Text);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        // The success alert appears only when a row was affected, but the grid is
                        // rebound either way.
                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                        }
                        GvShow();
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为其它管理员添加，您没有操作权限。')</script>");
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // A cell hidden this way is not rendered, but its Text survives in view state, so the
            // handlers can still read the id from Cells[0].
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells: with 9 cells each gets 11%, and the widths sum to
            // 99%.
            var num = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            string myurl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + myurl + "','_blank')</script>");
        }

        protected void RblSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 leaves for LWarehousingSerch.aspx; indexes 1 and 2 rebind with the new
            // filter value.
            switch (rbl.SelectedIndex)
            {
                case 0:
                    Response.Redirect("LWarehousingSerch.aspx");
                    break;
                case 1:
                    GvShow();
                    break;

                case 2:
                    GvShow();
                    break;
            }
        }

        /// <summary>
        /// A new page object handles each request, so when the warranty box is blank this keeps the
        /// default DateTime value and that value is what gets saved.
        /// </summary>
        private DateTime dtWarrantydate;
        protected void BtAddDeviceClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = warehousingBLL.SelectId(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The owner check applies only when a record is found; an unknown or empty id goes on
            // to validation.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && mg.MgName != dsinfo.Ds.Tables[0].Rows[0]["manager"].ToString() && mg.MgRank != "超级管理员")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为其它管理员添加，您没有操作权限。')</script>");
                return;
            }

            int testingdays;
            try
            {
                // Convert.ToInt32 throws on blank or non-integer text, so an empty testing-days
                // box is rejected.
                testingdays = Convert.ToInt32(tbTestingDays.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('检测周期格式不正确。')</script>");
                return;
            }
            // Any non-zero testing period requires a parseable first testing date and an inventory
            // of exactly 1.
            if (testingdays != 0)
            {
                if (tbFistTestingTime.Text.Trim() == "")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，请设置设备首次检测时间。')</script>");
                    return;
                }
                try
                {
                    Convert.ToDateTime(tbFistTestingTime.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('首检日期格式不正确。')</script>");
                    return;
                }
                // The save still goes on after this alert: for example, with 30 days and an
                // inventory of "5", the box is set to "1", parsed below as 1, and saved as 1.
                if (tbInitialinventory.Text.Trim() != "1")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此设备为强制检测设备，入库数量必须为1。')</script>");
                    tbInitialinventory.Text = "1";
                }
            }
            var xh = lbDevicenumber.Text.Trim();
            var devicename = tbDevicename.Text.Trim();
            var type = tbType.Text.Trim();
            var configuration = tbConfiguration.Text.Trim();

            int initialinventory;
            try
            {
                initialinventory = Convert.ToInt32(tbInitialinventory.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在入库数量处输入整数。')</script>");
                return;
            }
            // A blank price is saved as 0.
            var unitprice = new decimal();
            try
            {
                if (!string.IsNullOrWhiteSpace(tbUnitprice.Text))
                {
                    unitprice = Convert.ToDecimal(tbUnitprice.Text.Trim());
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在购买单价输入数字。')</script>");
                return;
            }
            var supplier = tbSupplier.Text.Trim();
            var transactor = tbTransactor.Text.Trim();
            var producers = tbProducers.Text.Trim();
            var invoice = tbInvoice.Text.Trim();
            var accountingdocumentsid = tbAcountingdocumentsid.Text.Trim();
            if (!string.IsNullOrWhiteSpace(tbWarrantydate.Text))
            {
                try
                {
                    dtWarrantydate = Convert.ToDateTime(tbWarrantydate.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请在保修期处输入正确的时间格式。')</script>");
                    return;
                }
            }
            var locationid = ddlLocation.SelectedValue;
            // As used here, UploadPic returns "OK" in [0] on success, the stored file name in [1]
            // and an error message in [3]; the device number xh is passed to it.
            var strFile = new string[4] { "", "", "", "" };
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                strFile = ls_class.UploadPic("sb", FileUpload1, xh);
                if (strFile[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strFile[3] + "')</script>");
                    return;
                }
            }
            else
            {
                // Without a new upload the existing file name is kept, which is empty when the
                // record has no picture.
                strFile[1] = imgBt.AlternateText;
            }

            // Every save passes 未审核 as the audit status along with all edited fields.
            trinfo = warehousingBLL.UpdateWarehousing(lbId.Text, devicename, type, configuration, testingdays,
                tbFistTestingTime.Text.Trim(), initialinventory, unitprice, supplier, transactor, producers, invoice, accountingdocumentsid, dtWarrantydate,
                mg.MgName, locationid, "未审核", strFile[1], rdlState.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The inputs are cleared before the rebind, and btnclose closes the client dialog.
            TbClear();
            GvShow();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        /// Resets the editable inputs. Testing days goes to "0" and warranty to one year from today
        /// in yyyy-M-d; lbId, the drop-downs and the state are left as they are.
        /// </summary>
        private void TbClear()
        {
            imgBt.Visible = false;
            imgBt.ImageUrl = "";
            imgBt.AlternateText = "";
            tbFistTestingTime.Text = "";
            tbTestingDays.Text = "0";
            tbDevicename.Text = "";
            tbType.Text = "";
            tbConfiguration.Text = "";
            tbInitialinventory.Text = "";
            tbUnitprice.Text = "";
            tbSupplier.Text = "";
            tbTransactor.Text = "";
            tbProducers.Text = "";
            tbInvoice.Text = "";
            tbWarrantydate.Text = DateTime.Now.AddYears(1).ToString("yyyy-M-d");
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous background colour is kept in the script variable c and
                // restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // e.Row.Parent.Parent is the GridView, so a click posts back Select$ with the row
                // index, which raises GridView1SelectedIndexChanging for that row.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filtered table replaces the cache, so each further search narrows the previous
            // result until GvShow reloads the full list.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                divSearch.Visible = true;
            }
            else
            {
                divSearch.Visible = false;
            }
        }
    }
}
