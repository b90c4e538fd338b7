/*
 * Lists the current user's projects in the "项目实施" state for staff holding the "采购" category, and
 * lets each one be closed. Closing sets the project to "完成", or to "维保中" with a new maintenance
 * record when the application is flagged for maintenance. A row's button is hidden once its
 * checkstate is "是".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.cg.show.pm
{
    public partial class PmList : Page
    {
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGPmlist pmlistBLL = new CG.BLL.CGPmlist();
        private readonly CG.BLL.CGApplication CGApplicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGMaintenance CGMaintenanceBLL = new CG.BLL.CGMaintenance();

        /// <summary>
        /// Redirects users without a session to the login page and ends the response for users
        /// without permission. The list is built only on the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                GvShowZong();
            }
        }
        /// <summary>
        /// Binds the projects and, when there are none, alerts and sends the browser to the desk
        /// page.
        /// </summary>
        private void GvShowZong()
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = pmlistBLL.SelectPmListState(mg.MgId, "项目实施");
            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            gvShow.DataSource = dsinfo.Ds;
            gvShow.DataBind();

            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有实施中的项目。');window.location.href='/cg/show/Desk.aspx'</script>");
            }
        }

        /// <summary>
        /// Each cell gets 100 / cell count percent of the width, rounded down by integer division.
        /// </summary>
        protected void GvShowRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int widenum = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widenum.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Adds a hover highlight that saves the row's colour in c and restores it on mouse-out,
        /// and hides the close button on rows whose checkstate is "是".
        /// </summary>
        protected void GvShowRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Button linkbutton = (Button)e.Row.FindControl("BtWancheng");

                var str = ((System.Data.DataRowView)e.Row.DataItem)["checkstate"].ToString();

                Button BtWancheng = (Button)e.Row.FindControl("BtWancheng");
                if (string.Equals(str, "是"))
                    BtWancheng.Visible = false;
                else
                    BtWancheng.Visible = true;
            }
        }

        /// <summary>
        /// Column 0 holds the project id. Columns 1, 4 and 5 are copied into the maintenance record
        /// when the application is flagged "是" for maintenance.
        /// </summary>
        protected void GvShowSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            var iouid = gvShow.Rows[e.NewSelectedIndex].Cells[0].Text;

            var state = "完成";
            if (string.Equals(CGApplicationBLL.GetMaintenance(iouid), "是"))
            {
                state = "维保中";

                //插入维保单
                var hetong = gvShow.Rows[e.NewSelectedIndex].Cells[1].Text;
                var buzhu = gvShow.Rows[e.NewSelectedIndex].Cells[4].Text;
                var beizhu = gvShow.Rows[e.NewSelectedIndex].Cells[5].Text;
                
                CGMaintenanceBLL.Ins(iouid, hetong, state, buzhu, beizhu);
            }

            // The state update runs in both cases, after any maintenance record has been inserted.
            pmlistBLL.Up(gvShow.Rows[e.NewSelectedIndex].Cells[0].Text, state);
        }


    }
}
