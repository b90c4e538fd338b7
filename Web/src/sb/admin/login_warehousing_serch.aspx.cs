/*
 * Provides an admin search over equipment stock-in records. Only users whose rank contains "超级管理员"
 * or "设备管理员" get in. The user picks a search field in ddl, which toggles the category dropdown,
 * the free-text box and the date range. btCha binds GridView1 from selectDate. Selecting a row
 * loads the full record into Panel1's labels and a thumbnail. Excel export and print preview use
 * selectDateName instead. Both query methods return null on unparsable dates or a business-layer
 * exception, and callers treat null as no data.
 */
using System;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using SB.Model;
using SB.BLL;
//需添加声明才可使用StringBuilder以及上面的内容
using System.Drawing.Imaging;
namespace Web.sb.admin
{
    public partial class login_warehousing_serch : System.Web.UI.Page
    {
        private SB_System sb_systemBLL = new SB_System();
        private SB_warehousing warehousingBLL = new SB_warehousing();
        private LS_Allowpaging Allowpages = new LS_Allowpaging();
        private datasetinfo dsinfo = new datasetinfo();
        private mg mg = new mg();
        private lspublic lspub = new lspublic();
        private int nPage = 0;
        private string strPageName = "login_warehousing_serch.aspx";
        private string strCategories = "";
        private string strDevicenumber = "";
        private string strDevicename = "";
        private string strSn = "";
        private string strProducers;
        private string strSupplier = "";
        private string strInvoice;
        private string strTransactor = "";
        private string strManager = "";
        private string strAuditer = "";
        private string strIntostoragetime_Star = "";
        private string strIntostoragetime_End = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked on every request, postbacks included, so a lost session or insufficient rank
            // stops every handler.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }
            mg = (mg)Session["mg"];
            // Uses Contains, so any rank string that includes either role name passes.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Response.End stops the page after the alert script, which sends the parent frame
                // to the admin main page.
                Response.End();
                return;
            }
            if (!this.Page.IsPostBack)
            {

                // The categories list gets "所有" inserted at index 0 as its default choice. That
                // literal text is what selectDate passes when it stays selected.
                dsinfo = sb_systemBLL.selectCategories();
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                ddlCategories.Items.Insert(0, "所有");

                //日期
                tbGettime_Star.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                tbGettime_End.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

            }
        }


        //查询条件
        protected DataSet selectDate()
        {
            // A "设备" search uses only the text box and ignores the date range.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = warehousingBLL.SelectDevice(tb.Text.Trim());
            }
            else
            {
                DateTime startTime;
                DateTime endTime;
                try
                {
                    // Parses both dates with mg.cu(). Any parse failure makes the method return
                    // null, which the search button shows as no data.
                    startTime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                    endTime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
                }
                catch
                {
                    return null;
                }

                string str1 = tb.Text.Trim();
                // In category mode the dropdown value replaces the text box, so text typed there
                // is ignored.
                if (ddl.SelectedValue == "设备类别")
                {
                    str1 = ddlCategories.SelectedValue;
                }
                // ddl.SelectedValue tells the business layer which field str1 is matched against.
                dsinfo = warehousingBLL.SelectList(str1, startTime, endTime, ddl.SelectedValue);
            }
            if (dsinfo.strException != null)
            {
                return null;
            }
            return dsinfo.ds;
        }

        /// <summary>
        /// Follows the same branching as selectDate but calls the Name variants. Export and print
        /// preview use this result, while the grid uses selectDate.
        /// </summary>
        protected DataSet selectDateName()
        {
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = warehousingBLL.SelectDeviceName(tb.Text.Trim());
            }
            else
            {
                DateTime startTime;
                DateTime endTime;
                try
                {
                    startTime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                    endTime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
                }
                catch
                {
                    return null;
                }

                string str1 = tb.Text.Trim();
                if (ddl.SelectedValue == "设备类别")
                {
                    str1 = ddlCategories.SelectedValue;
                }
                dsinfo = warehousingBLL.SelectListName(str1, startTime, endTime, ddl.SelectedValue);
            }
            if (dsinfo.strException != null)
            {
                return null;
            }
            return dsinfo.ds;
        }

        protected void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the search field clears the current results and the detail panel, so old
            // rows are not shown under the new criteria.
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;

            // "设备" and "经手人" hide the date range, while the other text searches show it. A "经手人"
            // search still parses the hidden date boxes in selectDate, so their values must stay
            // valid.
            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                case "入库人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "经手人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                case "审核人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "供货商":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "生产商":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                default:
                    break;
            }
        }





        protected void btCha_Click(object sender, EventArgs e)
        {
            //查询数据
            GridView1.DataSource = selectDate();
            GridView1.DataBind();
            // A null data source binds zero rows. Unparsable dates and query errors therefore fall
            // into the "没有查到数据。" branch.
            if (GridView1.Rows.Count > 0)
            {
                Panel2.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                Panel2.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }

        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the record id. RowCreated hides it, but its text is still read on the
            // server here.
            string strid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = warehousingBLL.select_Id(strid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // When no row matches the id, Panel1 keeps its previous visibility and contents.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];

                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString(); //设备编号
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString(); //设备名称
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString(); //设备配置
                lbCategories.Text = dt.Rows[0]["categories"].ToString();  //设备类别
                lbSn.Text = dt.Rows[0]["sn"].ToString();  //sn
                lbType.Text = dt.Rows[0]["type"].ToString();  //设备型号             
                lbTestingdays.Text = dt.Rows[0]["testingdays"].ToString();  //检验天数
                lbTestingtime.Text = dt.Rows[0]["testingtime"].ToString();  //检验时间 
                lbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();  //单价
                lbUnit.Text = dt.Rows[0]["unit"].ToString();  //单位
                lbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();  //初始库存
                lbTransactor.Text = dt.Rows[0]["transactor"].ToString();  //经手人
                lbSupplier.Text = dt.Rows[0]["supplier"].ToString();  //供应商
                lbInvoice.Text = dt.Rows[0]["invoice"].ToString();  //发票
                lbAcountingdocumentsid.Text = dt.Rows[0]["accountingdocumentsid"].ToString();  //会计证明
                lbProducers.Text = dt.Rows[0]["producers"].ToString();  //生产商
                lbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();  //质保日期
                lbAuditernumber.Text = dt.Rows[0]["auditernumber"].ToString();  //审计证号
                lbAuditer.Text = dt.Rows[0]["auditer"].ToString();  //审计员
                lbAudited.Text = dt.Rows[0]["audited"].ToString();  //是否审核
                lbManager.Text = dt.Rows[0]["manager"].ToString();  //入库人
                lbIntostoragetime.Text = dt.Rows[0]["intostoragetime"].ToString();  //入库时间
                lbLocation.Text = dt.Rows[0]["location"].ToString();  //入库地点
                lbState.Text = dt.Rows[0]["state"].ToString();  //备注

                //附件处理办法
                string tempfj = dt.Rows[0]["picurl"].ToString().Trim();
                // The thumbnail comes from the "sb\s\" folder through img.aspx. The file name is
                // kept in AlternateText so that imgBt_Click can open the large "sb\l\" copy.
                if (!string.IsNullOrWhiteSpace(tempfj))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + tempfj);
                    imgBt.AlternateText = tempfj;
                }
                else
                {
                    // With no attachment the button is hidden and its URL cleared, so a thumbnail
                    // from an earlier selection does not remain.
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = tempfj;
                }
            }

        }


        protected void back_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = selectDateName();
            if (ds == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到数据。')</script>");
                return;
            }
            // Only the first table of the result is exported. DtToExcel receives the page so it
            // can write to the current response.
            lspub.DtToExcel(ds.Tables[0], this.Page);
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // A non-empty result is stored in Session "selectsbData". The browser is then sent to
            // login_sbprint.aspx with PageType=warehousing, and Response.Redirect ends this
            // response.
            if (selectDateName() != null && selectDateName().Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = selectDateName();
                Response.Redirect("login_sbprint.aspx?PageType=warehousing");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in header and data rows alike, so the visible columns stay
            // aligned.
            e.Row.Cells[0].Visible = false;
        }

        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // Uses the file name kept in AlternateText by the selection handler. For a.jpg the
            // encoded path is filemappath()+"sb\l\a.jpg", opened in a new window by script written
            // into the response.
            string url = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + url + "','_blank')</script>");
        }
    }
}
