/*
 * Serves as the attendance admin landing page. Each load first requires a logged-in manager in
 * session and runs the permission check. On the first request it then shows or hides four extra
 * button panels, depending on the session's project name. Image button clicks are routed in one of
 * two ways: ImageBtnClick hands the button ID to the shared LsClass helper, while ImageBtnYWClick
 * maps known IDs to attendance pages or, for imgUpdate, runs a data refresh guarded by the network
 * attendance setting.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public class Desk : Page
    {
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly KQ.BLL.KQSystem kqsystemBLL = new KQ.BLL.KQSystem();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly KQ.BLL.KQAttendanceDetails attendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected System.Web.UI.WebControls.ImageButton imgAtt;
        protected System.Web.UI.WebControls.ImageButton imgList;
        protected System.Web.UI.WebControls.ImageButton imgUpdate;
        protected System.Web.UI.WebControls.ImageButton imgCheck;
        protected System.Web.UI.WebControls.ImageButton imgSys;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgStaff;
        protected System.Web.UI.WebControls.ImageButton ImageStaff;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgNotice;
        protected System.Web.UI.WebControls.ImageButton ImageNotice;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgGuestbook;
        protected System.Web.UI.WebControls.ImageButton ImageGuestbook;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divImgBackup;
        protected System.Web.UI.WebControls.ImageButton ImageBackup;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast and permission check below
            // only run when a manager object is in session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // When the project name is absent, the four panels keep whatever visibility the
                // markup gives them; this check runs only on the first request, not on postbacks.
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        divImgStaff.Visible = false;
                        divImgNotice.Visible = false;
                        divImgGuestbook.Visible = false;
                        divImgBackup.Visible = false;
                    }
                    else
                    {
                        divImgStaff.Visible = true;
                        divImgNotice.Visible = true;
                        divImgGuestbook.Visible = true;
                        divImgBackup.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shared click handler: navigation is left to LsClass.TiaozhuanLogin, keyed by the clicked
        /// button's ID.
        /// </summary>
        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            ImageButton imgCurrent = (ImageButton)sender;
            LsC.TiaozhuanLogin(imgCurrent.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            string strImgCurrentID = ((ImageButton)sender).ID;
            // Matching is on the exact control ID string; an ID not listed falls to default and
            // does nothing.
            switch (strImgCurrentID)
            {
                #region 业务
                case "imgAtt":
                    Response.Redirect("LoginAttendance.aspx");
                    break;
                case "imgCheck":
                    Response.Redirect("LAttListCheck.aspx");
                    break;
                case "imgSys":
                    Response.Redirect("LSystem.aspx");
                    break;
                case "imgList":
                    Response.Redirect("LoginAttendanceList.aspx");
                    break;
                case "imgUpdate":
                    dsinfo = kqsystemBLL.SelectKqInfo();
                    // A failure reading the system settings is shown as an alert and stops before
                    // any update is attempted.
                    if (dsinfo.StrException != null)
                    {
                        // The error text is JavaScript-string-encoded so quotes or line breaks in
                        // it cannot break the alert script.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                        return;
                    }
                    // The update runs only when the settings table has at least one row and its
                    // first row's netatt column is exactly "T". Any other value, including one
                    // padded with spaces, skips it with no message.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
                    {
                        trinfo = attendancedetailsBLL.UpData();
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                            return;
                        }
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据更新成功')</script>");
                    }
                    break;
                default:
                    break;
                    #endregion
            }
        }
    }
}
