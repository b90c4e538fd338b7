/*
 * Code-behind for an attendance admin desktop page whose image buttons lead to other admin pages.
 * Page_Load sends visitors with no "mg" session object to /admin/default.aspx. On first load it
 * then checks the rank text and shows or hides four extra button panels based on the "OA_projectA"
 * session value. Both click handlers recheck the rank from session before acting. One routes by
 * button ID to attendance pages or runs a data update, and the other passes the button ID to
 * lbpub.tiaozhuanLogin.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using KQ.BLL;
using GARTATRO.Model;

namespace Web.kq.admin
{
    public partial class login_desk : System.Web.UI.Page
    {
        lspublic lbpub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        /// <summary>
        /// These result holders are filled only in the imgUpdate branch, and each is checked for a
        /// non-null strException before its data is used.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        KQ.BLL.KQ_Attendancedetails attendancedetailsBLL = new KQ.BLL.KQ_Attendancedetails();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so the cast below never runs when the
            // session object is missing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            if (!Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The rank is checked only on first load. A user with neither rank still gets the
                // page, plus a script that alerts and moves the parent frame to the main
                // navigation page.
                if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("考勤管理员")))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                }
                else
                {
                    // With no OA_projectA value the four panels keep their markup visibility. The
                    // one product name tested here hides them, and any other value shows them.
                    if (Session["OA_projectA"] != null)
                    {
                        if (Session["OA_projectA"].ToString() == "网络办公系统")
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
        }
        /// <summary>
        /// Reads the session on every call because on a postback the mg field is a fresh instance
        /// that Page_Load did not fill. Returns false when the session object or its rank text is
        /// missing.
        /// </summary>
        private bool HasAdminRank()
        {
            GARTATRO.Model.mg current = Session["mg"] as GARTATRO.Model.mg;
            return current != null && current.mgrank != null
                && (current.mgrank.Contains("超级管理员") || current.mgrank.Contains("考勤管理员"));
        }
        protected void ImageBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // A click without either rank returns silently, with no message.
            if (!HasAdminRank())
            {
                return;
            }

            ImageButton ImageButton = (ImageButton)sender;  //类型
            // The destination is chosen by lbpub from the clicked button's ID and this page.
            lbpub.tiaozhuanLogin(ImageButton.ID, Page);
        }
        protected void ImageBtnYW_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!HasAdminRank())
            {
                return;
            }

            ImageButton ImageButton = (ImageButton)sender;  //类型


            // The cases match the ImageButton IDs from the designer file, and any other ID does
            // nothing.
            switch (ImageButton.ID)
            {
                case "imgAtt":
                    Response.Redirect("login_attendance.aspx");
                    break;
                case "imgCheck":
                    Response.Redirect("login_attlistcheck.aspx");
                    break;
                case "imgSys":
                    Response.Redirect("login_system.aspx");
                    break;
                case "imgList":
                    Response.Redirect("login_attendancelist.aspx");
                    break;
                case "imgUpdate":
                    dsinfo = kqsystemBLL.selectkqinfo();
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    else if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
                    {
                        trinfo = attendancedetailsBLL.upData();
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        // Reached only when upData returned no exception text.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据更新成功')</script>");
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
