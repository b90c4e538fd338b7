/*
 * Serves as a landing page of image buttons. The staff, notice and guestbook buttons are shown
 * only when Session["OA_projectA"] is set to something other than "数据管理系统". Generic buttons pass
 * their control ID to LsC.Tiaozhuan, and ImageBtnYWClick maps two specific IDs to the attendance
 * pages.
 */
using System;
using System.Web.UI.WebControls;  //button label image
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.kq.show
{
    public partial class Desk : System.Web.UI.Page            //kq graphic interface
    {
        private readonly LsClass LsC = new LsClass();      //defined LSClass
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["OA_projectA"] != null)//取得业务管理系统对应用的信息
            {
                if (Session["OA_projectA"].ToString() != "数据管理系统")
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }
            }
        }
        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            ImageButton image = (ImageButton)sender;
            LsC.Tiaozhuan(image.ID,this.Page);
        }
        protected void ImageBtnYWClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Only ImageAtt and ImageList are mapped. Any other sender ID falls through and the
            // click does nothing.
            string strID= ((ImageButton)sender).ID;
            switch (strID)
            {
                case "ImageAtt":
                    Response.Redirect("Attendance.aspx");
                    break;
                case "ImageList":
                    Response.Redirect("AttendanceList.aspx");
                    break;
            }
        }

    }
}
