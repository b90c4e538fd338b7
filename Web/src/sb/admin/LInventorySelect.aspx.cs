/*
 * Lists inventory-count records filtered by category, count state, device number and a
 * generation-date range, and lets the state and remarks of each row be edited in GridView1.
 * ViewInventory is the only place that queries and rebinds the grid, so page load, the submit
 * button and every edit-mode change call it, after setting EditIndex where needed. A change to the
 * completed state is saved only when the live stock of the row's device equals the row's counted
 * quantity, and rows already in that state lose their edit button.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data.SqlClient;




namespace Web.sb.admin
{
    public partial class LInventorySelect : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SB.BLL.SBInventory sb_inventoryBLL = new SB.BLL.SBInventory();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so mg is read only when the session
            // holds a manager.
            if (Session["mg"] == null)
            {

                this.Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                // On a BLL error the page alerts and stops, which leaves the category list empty
                // and shows no initial listing.
                if (dsinfo.StrException != null)
                {
                    // JavaScriptStringEncode escapes the message so that it can sit inside the
                    // single-quoted alert literal.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // The catch-all entry is appended last, so on first load the first real category
                // is selected rather than the catch-all.
                ddlCategories.Items.Add("所有");
                tbEnd.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                // The default window covers the past 7 days up to today.
                tbStar.Text = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd", mg.Cu());
                ViewInventory();


            }
        }
        private void ViewInventory()
        {
            DateTime date1;
            DateTime date2;
            try
            {
                // Blank dates are reported separately from malformed ones, which the catch below
                // handles; both cases leave the grid as it was.
                if (string.IsNullOrWhiteSpace(tbStar.Text) || string.IsNullOrWhiteSpace(tbEnd.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写盘点生成日期。')</script>");
                    return;

                }
                date1 = Convert.ToDateTime(tbStar.Text.Trim(), mg.Cu());
                date2 = Convert.ToDateTime(tbEnd.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生成日期格式有误。')</script>");
                return;
            }
            SbClass sbClass = new SbClass();
            // The device-number box is passed through GetDeviceNumber and then overwritten, so the
            // box shows the value that is actually queried.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            dsinfo = sb_inventoryBLL.SelectInventory(ddlCategories.SelectedItem.Value, ddlInventorystate.Text, tbDevicenumber.Text, date1, date2);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                Label1.Text = "共查到" + GridView1.Rows.Count.ToString(mg.Cu()) + "条数据。";
            }
            else
            {
                Label1.Text = "没查到数据。";
            }
        }




        protected void BtTijiaoClick(object sender, EventArgs e)
        {

            ViewInventory();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            // The first column is hidden in every row type, and the width is split by integer
            // division; for example, 10 cells give 10% each.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellb;
            cellb = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellb.ToString(mg.Cu()) + "%");
            }


        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex must be set before the rebind so that the row renders with its edit
            // controls, which FindControl then looks up.
            GridView1.EditIndex = e.NewEditIndex;
            ViewInventory();
            DropDownList ddl = (DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("ddlEditstate");
            Label lbstate = (Label)GridView1.Rows[e.NewEditIndex].FindControl("lbEditstate");
            // The dropdown is preset to the row's current state only when that state is one of its
            // options; otherwise it keeps its default.
            if (ddl.Items.FindByText(lbstate.Text) != null)
            {
                ddl.Text = lbstate.Text;
            }


        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Setting the index to -1 leaves edit mode, and the rebind redraws every row
            // read-only.
            GridView1.EditIndex = -1;
            ViewInventory();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton linkButton = (LinkButton)e.Row.FindControl("LinkButton1");
                // Only rows whose button shows the edit text are changed; on those rows the
                // completed state hides the button, so finished counts cannot be reopened from the
                // grid.
                if (linkButton.Text == "编辑")
                {
                    Label lbstate = (Label)e.Row.FindControl("lbviewstate");
                    if (lbstate.Text == "完成")
                    {
                        linkButton.Visible = false;
                    }
                    else
                    {
                        linkButton.Visible = true;
                    }
                }
            }

        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {

                this.Response.Redirect("/admin/Default.aspx");
            }
            // mg supplies the name that UpInventory stores with the change.
            mg = (Mg)Session["mg"];
            DropDownList ddl = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("ddlEditstate");
            
            TextBox tb = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEditremarks");
            // Completion is gated by stock. The live stock for the device code in cell 2 must
            // equal the counted quantity in cell 9: live 12 with counted 12 saves, while live 12
            // with counted 10 alerts and returns with the row still in edit mode.
            if(ddl.Text=="完成")
            {
                decimal realinventory=storageBLL.GetActualinventory(GridView1.Rows[e.RowIndex].Cells[2].Text);
                // An empty grid cell renders as "&nbsp;", treated here as a count of 0; e.g. live
                // stock 0 with a blank count passes.
                string number = GridView1.Rows[e.RowIndex].Cells[9].Text.Replace("&nbsp;", "");
                if (string.IsNullOrWhiteSpace(number))
                {
                    number = "0";
                }
                decimal Mt = Convert.ToDecimal(number);
                if (realinventory != Mt)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('实时库存数量与盘点数量不符，请更新库存，使之与盘点结果相符再完成盘点。')</script>");
                    return;

                }
            }
            // Cell 0, hidden in RowCreated, supplies the record key; a BLL error alerts and keeps
            // the row in edit mode.
            trinfo = sb_inventoryBLL.UpInventory(GridView1.Rows[e.RowIndex].Cells[0].Text, ddl.Text, tb.Text.Trim(),mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;

            }
            // After a successful save, edit mode ends and the grid is queried again to show the
            // stored state.
            GridView1.EditIndex = -1;
            ViewInventory();
        }
    }
}
