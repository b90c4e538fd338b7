/*
 * Gives administrators two cleanup actions: delete a whole semester chosen from a list, or delete
 * records between two typed dates. Page_Load applies the same session and rank check as the
 * attendance page and fills the semester list only on the first load. Both button handlers return
 * at once unless that check set isAdmin, and each reports a failure through strException as an
 * alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;

namespace Web.sy.admin
{
    public partial class login_clear : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        /// <summary>
        /// Stays false when the rank check fails, which turns both delete handlers into no-ops.
        /// </summary>
        bool isAdmin = false;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //执行管理员验证			
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("教务管理员") == false)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            isAdmin = true;
            if (!Page.IsPostBack)
            {
                showsemester();
            }
        }
        void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
        }

        //删除选中学期
        protected void btDel_Semester_Click(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            // Deletes by the displayed semester name, since the list has no separate value field.
            trinfo = sy_semesterBLL.delSemestername(ddlSemester.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Rebinds the list so the deleted semester disappears from it.
            showsemester();
        }
        //清理指定日期范围的记录
        protected void btDel3_Click(object sender, EventArgs e)
        {
            if (!isAdmin) return;
            // These defaults never reach delDataDate, because a failed parse returns before the
            // delete.
            DateTime date1 = Convert.ToDateTime("1900-01-01", mg.cu());
            DateTime date2 = Convert.ToDateTime("1900-01-01", mg.cu());
            try
            {
                // Both dates are parsed with mg.cu(). If either parse fails, an alert is shown and
                // nothing is deleted.
                date1 = Convert.ToDateTime(Date3A.Text.Trim(), mg.cu());
                date2 = Convert.ToDateTime(Date3B.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起止日期格式不正确。')</script>");
                return;
            }

            // No check here that date1 is on or before date2. The order is passed to delDataDate
            // as typed.
            trinfo = sy_semesterBLL.delDataDate(date1, date2);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('"+trinfo.strException+"')</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('清理成功。')</script>");
        }

    }
}
