/*
 * Backs an admin page for managing storage locations: adding, renaming and deleting them, and
 * assigning a staff member to each location through an editable grid. Page_Load checks every
 * request for a session admin object and its rank, and on first load fills two drop-downs and the
 * grid from the location query. Each handler calls one business-layer method and stops with a
 * browser alert when the result carries an exception string; otherwise it rebinds the lists so
 * they show the change. The fields trinfo and dsinfo hold results that each call overwrites.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.admin
{
    public class login_userLocation : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbAdduserlocation;
        protected Button Button1;
        protected Label lbuserLocation;
        protected Label lbMessageuserLocation;
        protected RequiredFieldValidator RequiredFieldValidator10;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected RequiredFieldValidator RequiredFieldValidator11;
        protected RegularExpressionValidator RegularExpressionValidator8;
        protected DropDownList ddlDeluserlocation;
        protected Button btDeluserlocation;
        protected DropDownList ddlEdituserlocation;
        protected TextBox tbEdituserlocation;
        protected Button btEdituserlocation;
        protected Label lbMessageManager;
        protected GridView gvUserlocation;



        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Replaced in Page_Load by the admin object stored in session.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SB.BLL.SB_Userlocation userlocationBLL = new SB.BLL.SB_Userlocation();
        SB.BLL.SB_Lendandreturn lendBLL = new SB.BLL.SB_Lendandreturn();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.Redirect with only a URL ends the response, so no code below runs for a
            // request without a session admin.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only ranks containing one of these two names may continue; any other rank gets a
            // script that alerts and sends the parent window back, and Response.End stops the
            // page.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            // Lists are bound only on first load; on post-backs they come back from view state,
            // since rebinding here would reset drop-down selections before the click handlers read
            // them.
            if (!Page.IsPostBack)
            {

                userLocationView();
                showuserlocation();



            }
        }

        protected void Adduserlocation_Click(object sender, EventArgs e)
        {
            string strUserlocation = tbAdduserlocation.Text.Trim();
            //存放地点
            trinfo = userlocationBLL.insLocation(strUserlocation);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Rebinds the drop-downs and the grid so the new location appears, then clears the box
            // and focuses it for the next entry.
            userLocationView();
            showuserlocation();
            lbMessageuserLocation.Text = "存放地点 " + strUserlocation + " 添加成功！";

            tbAdduserlocation.Text = "";
            Page.SetFocus(tbAdduserlocation);
        }
        protected void btDeluserlocation_Click(object sender, EventArgs e)
        {
            //判断存放地点是否正在使用当中
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendSLocal(ddlDeluserlocation.SelectedValue, ""));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此地点正在使用中，不能删除。')</script>");
                return;

            }
            else
            {
                //存放地点
                trinfo = userlocationBLL.delLocation(ddlDeluserlocation.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // The lists are refreshed and success is shown only when the delete affected at
                // least one row; with zero rows the page stays unchanged and shows no message.
                if (trinfo.rowsnum > 0)
                {
                    showuserlocation();
                    userLocationView();
                    lbMessageuserLocation.Text = "删除成功！";
                }
            }
        }
        protected void btEdituserlocation_Click(object sender, EventArgs e)
        {
            //存放地点
            trinfo = userlocationBLL.updateLocation(ddlEdituserlocation.Text, tbEdituserlocation.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showuserlocation(); userLocationView();
            lbMessageuserLocation.Text = "成功修改。";
            tbEdituserlocation.Text = "";

        }

        /// <summary>
        /// Binds the delete and edit drop-downs to the same location table, showing column A2 and
        /// posting A1 as each item's value.
        /// </summary>
        private void userLocationView()
        {
            dsinfo = userlocationBLL.selectLocation();
            ddlDeluserlocation.DataSource = dsinfo.ds.Tables[0];
            ddlDeluserlocation.DataTextField = "A2";
            ddlDeluserlocation.DataValueField = "A1";
            ddlDeluserlocation.DataBind();
            ddlEdituserlocation.DataSource = dsinfo.ds.Tables[0];
            ddlEdituserlocation.DataTextField = "A2";
            ddlEdituserlocation.DataValueField = "A1";
            ddlEdituserlocation.DataBind();

        }


        void showuserlocation()
        {
            dsinfo = userlocationBLL.selectLocation();

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            gvUserlocation.DataSource = dsinfo.ds;
            gvUserlocation.DataBind();

        }

        protected void gvUserlocation_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Puts the clicked row into edit mode; the rebind is needed so that row renders with
            // its edit controls.
            gvUserlocation.EditIndex = e.NewEditIndex;
            showuserlocation();
        }
        protected void gvUserlocation_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {

            // The staff number comes from the row's template textbox, and the location id from the
            // first cell, which RowCreated hides.
            TextBox t_Text = (TextBox)gvUserlocation.Rows[e.RowIndex].FindControl("tbStaffnumber");
            string strStaffnumber = t_Text.Text.Trim();
            string strStaffname = "";
            string strId = gvUserlocation.Rows[e.RowIndex].Cells[0].Text.Trim();

            // A blank entry skips the lookup, so the update runs with an empty number and name,
            // clearing the assignment. Otherwise the lookup must return exactly one staff row,
            // whose stored number and name replace the input; for example, two matching rows raise
            // an alert asking for the staff number, and nothing is updated.
            if (!string.IsNullOrWhiteSpace(strStaffnumber))
            {
                dsinfo = staffBLL.selectstaff(strStaffnumber);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {

                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        strStaffnumber = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                        strStaffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");
                    return;
                }
            }

            // Uses the three-argument update, which takes the location id, staff number and staff
            // name.
            trinfo = userlocationBLL.updateLocation(strId, strStaffnumber, strStaffname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // An EditIndex of -1 takes the grid out of edit mode before the rebind.
            gvUserlocation.EditIndex = -1;
            showuserlocation();
        }
        protected void gvUserlocation_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvUserlocation.EditIndex = -1;
            showuserlocation();
        }
        protected void gvUserlocation_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every created row, header included, so the id column is never displayed.
            e.Row.Cells[0].Visible = false;
        }
    }
}
