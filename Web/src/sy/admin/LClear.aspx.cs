/*
 * Removes stored data, either a whole semester chosen by name or records falling between two
 * dates. The session and permission check matches the other admin pages. After a semester is
 * deleted, the list is refilled so the removed name disappears.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
namespace Web.sy.admin
{
    public partial class LClear : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SY.BLL.SYSemester sy_semesterBLL = new SY.BLL.SYSemester();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "教务", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                ShowSemester();
            }
        }


        /// <summary>
        /// Binds semester names as both text and value, so ddlSemester.Text is the name itself.
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return; }
            ddlSemester.DataSource = dsinfo.Ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
        }

        /// <summary>
        /// Deletes by the selected name. On success, only the rebound list shows the change,
        /// because no message is given.
        /// </summary>
        protected void BtDelSemesterClick(object sender, EventArgs e)
        {
            trinfo = sy_semesterBLL.DelSemesterName(ddlSemester.Text);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            ShowSemester();
        }

        protected void BtDel3Click(object sender, EventArgs e)
        {
            DateTime dtA;
            DateTime dtB;
            // Both dates are trimmed and parsed with mg.Cu(). Any parse failure, including an
            // empty box, shows one alert, and nothing is deleted.
            try
            {
                dtA = Convert.ToDateTime(Date3A.Text.Trim(), mg.Cu());
                dtB = Convert.ToDateTime(Date3B.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起止日期格式不正确。')</script>");
                return;
            }
            trinfo = sy_semesterBLL.DelDataDate(dtA, dtB);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return; }
            // The success alert appears only when the deletion returned no exception text.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('清理成功。')</script>");

        }
    }
}
