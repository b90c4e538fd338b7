/*
 * Searches inventory records by category, state, device number and date range, and lets an
 * authorized administrator change a record's state and remarks in GridView1. viewInventory is the
 * only refresh path: it validates and parses the date boxes, normalizes the device number, and
 * rebinds the grid and the count label. Each grid event sets EditIndex first and then calls it. A
 * record can be set to the completion state only when the stored actual inventory for its device
 * matches the counted quantity shown in the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;
using GARTATRO.BLL;

namespace Web.sb.admin
{
    public partial class login_inventoryselect : System.Web.UI.Page
    {
        private SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private SB_Inventory sb_inventoryBLL = new SB_Inventory();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                // As on the recording page, Response.End halts the request when the rank matches
                // neither string.
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.selectCategories();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                ddlCategories.Items.Add("所有");
                // The default search window runs from seven days before today up to today. Both
                // dates are written as yyyy-MM-dd with the mg.cu() provider, and viewInventory
                // parses them back with that same provider.
                tbEnd.Text = System.DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
                tbStar.Text = System.DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd", mg.cu());
                this.viewInventory();
            }
        }

        void viewInventory()
        {
            DateTime star, end;
            try
            {
                // Blank dates stop the refresh before any query, and the return inside try leaves
                // GridView1 showing its previous data.
                if (string.IsNullOrWhiteSpace(tbStar.Text) || string.IsNullOrWhiteSpace(tbEnd.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写盘点生成日期。')</script>");
                    return;
                }
                // Both parses share one catch, so a bad value in either box gives the same
                // date-format alert and runs no query.
                star = Convert.ToDateTime(tbStar.Text.Trim(),mg.cu());
                end = Convert.ToDateTime(tbEnd.Text.Trim(),mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('生成日期格式有误。')</script>");
                return;
            }
            Web.sbClass sbClass = new Web.sbClass();
            // The device number box is normalized in place on every refresh, so the filter the
            // user sees is the value passed to SelectInventory.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            dsinfo = sb_inventoryBLL.SelectInventory(ddlCategories.Text, ddlInventorystate.Text,tbDevicenumber.Text,
                star,end);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            // The count label is updated here, so every handler that refreshes the grid also
            // refreshes the message.
            if (GridView1.Rows.Count > 0)
            {
                Label1.Text = "共查到" + GridView1.Rows.Count.ToString(mg.cu()) + "条数据。";
            }
            else
            {
                Label1.Text = "没查到数据。";
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            this.viewInventory();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex must be set before rebinding so the row renders its edit template.
            // ddlEditstate and lbEditstate exist in the row for FindControl only after that bind.
            GridView1.EditIndex = e.NewEditIndex;
            this.viewInventory();
            //找到状态下拉框，匹配盘点状态
            DropDownList ddl=(DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("ddlEditstate");
            Label lb = (Label)GridView1.Rows[e.NewEditIndex].FindControl("lbEditstate");
            // The state is preselected only when the label's text appears among the dropdown
            // items. Otherwise the default selection stays, rather than assigning a value the list
            // lacks.
            if (ddl.Items.FindByText(lb.Text)!=null)
            {
                ddl.Text =lb.Text;
            }
           
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // A value of -1 means no row is in edit mode, and rebinding then shows every row
            // read-only again.
            GridView1.EditIndex = -1;
            this.viewInventory();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if(e.Row.RowType==DataControlRowType.DataRow)
            {
                LinkButton lbt =(LinkButton)e.Row.FindControl("LinkButton1");
                // Only a button showing the edit caption is considered. It is hidden when the
                // row's lbviewstate shows the completion state, so finished records cannot be
                // opened for editing.
                if(lbt.Text=="编辑")
                {
                    if(((Label)e.Row.FindControl("lbviewstate")).Text=="完成")
                    {
                        lbt.Visible = false;
                    }
                    else
                    {
                        lbt.Visible = true;
                    }
                }
            }
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                return;
            }
            DropDownList ddl = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("ddlEditstate");
            TextBox tb = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEditremarks");
            // The stock check applies only when the chosen state is the completion value; any
            // other state goes straight to upInventory.
            if(ddl.Text=="完成")
            {
                SB_Storage storageB = new SB_Storage();
                // Cells[2] supplies the device number for the storage lookup, and the first
                // returned row supplies actualinventory.
                dsinfo =storageB.select_storage_Devicenumber(GridView1.Rows[e.RowIndex].Cells[2].Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // GridView renders an empty cell as &nbsp;, so that text becomes "0", and a blank
                // cell also becomes "0". For example, cell "&nbsp;" against a stored "0" passes,
                // while cell "3" against a stored "5" is rejected. The comparison is between
                // strings, so the two values must match textually.
                string number = GridView1.Rows[e.RowIndex].Cells[9].Text.Replace("&nbsp;","0");
                if(string.IsNullOrWhiteSpace(number))
                {
                    number = "0";
                }
                if (dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString() !=number )
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('实时库存数量与盘点数量不符，请更新库存，使之与盘点结果相符再完成盘点。')</script>");
                    return;
                }
            }
            // Cells[0], hidden by RowCreated, is still read here as the record key. It is passed
            // to upInventory with the chosen state, the trimmed remarks and the administrator
            // name.
            trinfo = sb_inventoryBLL.upInventory(GridView1.Rows[e.RowIndex].Cells[0].Text, ddl.Text,tb.Text.Trim(), mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The grid leaves edit mode and rebinds only after a successful update. On any earlier
            // return, EditIndex is unchanged, so the row stays in edit mode.
            GridView1.EditIndex = -1;
            this.viewInventory();
        }
    }
}
