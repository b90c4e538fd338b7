/*
 * Records counted quantities for single devices and lists the count rows of a chosen category.
 * Page_Load checks the session manager and rights, fills the category dropdown and lists rows for
 * the default selection, and changing the category relists through ViewInventory. Saving a count
 * normalises the device number and stores the quantity under the manager's name. It then relists
 * the current category so the new figure shows. The manager from Session["mg"] also supplies the
 * culture used to parse quantities and format counts.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data.SqlClient;
using System.Data.Common;

namespace Web.sb.admin
{
    public partial class LInventory : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SbClass sbClass = new SbClass();
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by Page_Load and ViewInventory; each query overwrites it, and a non-null
        /// StrException marks a failed read.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SB.BLL.SBInventory sb_inventoryBLL = new SB.BLL.SBInventory();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                this.Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // Rights are checked on every request, postbacks included, so saves and category
            // changes are covered too.
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                // When categories can't be read, the error is alerted and the page is left with no
                // list and no count message.
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;

                }

                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // "所有" is appended last here, so the first real category stays selected by
                // default.
                ddlCategories.Items.Add("所有");
                // Rows are listed for the first real category, which is the one selected by
                // default.
                ViewInventory();
                if (GridView1.Rows.Count > 0)
                {
                    // For example, five bound rows give "共查到5条数据。".
                    Label1.Text = "共查到" + GridView1.Rows.Count.ToString(mg.Cu()) + "条数据。";
                }
                else
                {
                    Label1.Text = "没查到数据。";
                }

            }
        }

        /// <summary>
        /// Lists count rows for the selected category; an empty list is reported instead of reading
        /// a missing selection.
        /// </summary>
        private void ViewInventory()
        {
            

            if (ddlCategories.Items.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不存在设备类别。')</script>");
                return;
            }
            // When "所有" is selected, its text is passed as the value, since it was added without a
            // separate one.
            dsinfo = sb_inventoryBLL.SelectInventory(ddlCategories.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

        }




        /// <summary>
        /// Records a counted quantity for one device; both fields are required and the quantity
        /// must parse as a decimal in the manager's culture.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // Checked again before the manager's name is used.
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(tbDevicenumber.Text) || string.IsNullOrWhiteSpace(tbNumber.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备编号和数量均不能为空。')</script>");
                return;

            }
            decimal decNumber;
            try
            {
                // Parsing follows the manager's culture, so the decimal separator comes from it;
                // text such as "abc" throws and shows the alert.
                decNumber = Convert.ToDecimal(tbNumber.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备数量请填写整数。')</script>");
                return;

            }
            // The entered device number is normalised first and written back, so the stored, shown
            // and confirmed numbers match.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            trinfo = sb_inventoryBLL.UpInventory(tbDevicenumber.Text, decNumber,mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;

            }
            // The number is HTML-encoded because the label writes its text as markup.
            Label1.Text = "编号为：" + HttpUtility.HtmlEncode(tbDevicenumber.Text) + "的设备盘点完成。";
            tbDevicenumber.Text = "";
            // The quantity resets to 1 after each save, so single items can be counted by only
            // entering the next device number.
            tbNumber.Text = "1";
            // The relist runs after the message is set, and ViewInventory does not touch Label1,
            // so the confirmation stays in place of the row count.
            ViewInventory();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            // The first column is hidden in header and data rows alike. Widths use integer
            // division, so with 6 cells each gets 16%, 96% in all.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellb;
            cellb = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellb.ToString(mg.Cu()) + "%");
            }


        }


        /// <summary>
        /// Relists for the newly chosen category and sets the message to the new row count.
        /// </summary>
        protected void DdlCategoriesSelectedIndexChanged(object sender, EventArgs e)
        {

            ViewInventory();
            if (GridView1.Rows.Count > 0)
            {
                Label1.Text = "共查到" + GridView1.Rows.Count.ToString(mg.Cu()) + "条数据。";
            }
            else
            {
                Label1.Text = "没查到数据。";
            }



        }




    }
}
