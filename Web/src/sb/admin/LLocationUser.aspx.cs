/*
 * Lists usage locations in a grid and lets an admin add, edit and delete them, after checking the
 * session login and the 设备 permission on every request. Each change goes through
 * SBLocationUsercsBLL and then ShowUserLocation rebinds the grid from a fresh query. Any
 * StrException from a call is shown as a JavaScript alert and stops the handler. Editing can
 * resolve a staff entry to exactly one staff record before saving. Deleting is refused while
 * lendBLL reports the location as still in use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class LLocationUser : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced in Page_Load by the session's Mg; GvUserlocationRowCreated formats with its
        /// Cu(), so it must be loaded before any grid binding.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();//得到cu
        private readonly SB.BLL.SBLocationUsercs SBLocationUsercsBLL = new SB.BLL.SBLocationUsercs();//使用地点
        private readonly SB.BLL.SBLendandreturn lendBLL = new SB.BLL.SBLendandreturn();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with no endResponse argument ends the request, so the cast below
            // never runs on a null session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Runs on postbacks too, before any event handler of the page.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);//权限
            // The grid is bound only on first load; on postbacks it comes back from view state,
            // and handlers rebind after each change.
            if (!Page.IsPostBack)
            {
                ShowUserLocation();
            }
        }

        protected void AdduserLocationClick(object sender, EventArgs e)//增加使用地点
        {
            // A whitespace-only entry passes this check and is sent after Trim as an empty string.
            if (!string.IsNullOrEmpty(tbAdduserlocation.Text))
            {
                trinfo = SBLocationUsercsBLL.InsLocation(tbAdduserlocation.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                // The grid is rebound first; the box is then cleared and refocused so the next
                // location can be typed straight away.
                ShowUserLocation();
                tbAdduserlocation.Text = "";
                Page.SetFocus(tbAdduserlocation);
            }
        }

        protected void BtEditUserLocationClick(object sender, EventArgs e)
        {

        }

        private void ShowUserLocation()
        {
            // On failure the grid keeps whatever data it had before.
            dsinfo = SBLocationUsercsBLL.SelectLocation();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            gvUserlocation.DataSource = dsinfo.Ds;
            gvUserlocation.DataBind();
        }

        protected void GvUserLocationRowEditing(object sender, GridViewEditEventArgs e)
        {
            // A new EditIndex only shows once the grid is rebound.
            gvUserlocation.EditIndex = e.NewEditIndex;
            ShowUserLocation();
        }

        protected void GvUserLocationRowUpdating(object sender, GridViewUpdateEventArgs e)//修改使用地点
        {
            // TbLocation and tbStaffnumber exist only in the row that is in edit mode.
            string location = ((TextBox)gvUserlocation.Rows[e.RowIndex].FindControl("TbLocation")).Text.Trim();
            string staffnumber = ((TextBox)gvUserlocation.Rows[e.RowIndex].FindControl("tbStaffnumber")).Text.Trim();
            string staffname = "";
            // Cells[0] carries the row id; GvUserlocationRowCreated hides that column from
            // display.
            string id = gvUserlocation.Rows[e.RowIndex].Cells[0].Text.Trim();
            // A blank staff entry skips the lookup and saves the location with empty staff number
            // and name.
            if (!string.IsNullOrWhiteSpace(staffnumber))
            {
                dsinfo = staffBLL.GetStaffA(staffnumber);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Exactly one matching row is required: none or several stop the update with an
                // alert, and one row replaces the typed text with its 人员编号 and supplies its 姓名.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        staffnumber = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        staffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }
            trinfo = SBLocationUsercsBLL.UpdateLocation(id, staffnumber, staffname, location);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Edit mode is left only after a successful update; on any failure above the row stays
            // editable.
            gvUserlocation.EditIndex = -1;
            ShowUserLocation();
        }

        protected void GvUserLocationRowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvUserlocation.EditIndex = -1;
            ShowUserLocation();
        }

        protected void GvUserlocationRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the id column is hidden throughout.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: with 4 cells each gets
            // 25%, and with 3 cells each gets 33%.
            int celwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Formats with the session user's culture.
                e.Row.Cells[i].Attributes.Add("style", "width:" + celwidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GvUserLocationRowDeleting(object sender, GridViewDeleteEventArgs e)//删除使用地点
        {
            // The text of the second cell is the key for both the in-use check and the deletion.
            string location = gvUserlocation.Rows[e.RowIndex].Cells[1].Text.Trim();
            if (lendBLL.LocalIdRows(location) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('此地点正在使用中，不能删除。')</script>");
                return;
            }
            trinfo = SBLocationUsercsBLL.DelLocation(location);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // With no affected rows the grid is not rebound and stays as it was.
            if (trinfo.SuccessRows > 0)
            {
                ShowUserLocation();
            }
        }

    }
}
