using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GZ.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class login_viewcolumnnum : System.Web.UI.Page
    {
        GZ_System gzsystemBLL = new GZ_System();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            dsinfo = gzsystemBLL.selectgzinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员"))
            {
                if (this.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!this.IsPostBack)
            {


                tbDaterangestaff.Text = dsinfo.ds.Tables[0].Rows[0]["daterangestaff"].ToString();
                tbDaterangeadmin.Text = dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
            }
        }
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            int maxday = 10;
            int daterangestaff = 3;
            int daterangeadmin = 1;
            try
            {

                daterangestaff = Convert.ToInt32(tbDaterangestaff.Text.Trim(), mg.cu());
                daterangeadmin = Convert.ToInt32(tbDaterangeadmin.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据格式有误。')</script>");
                return;

            }
            trinfo = gzsystemBLL.updategzinfo(maxday, daterangestaff, daterangeadmin);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                dsinfo = gzsystemBLL.selectgzinfo();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                tbDaterangestaff.Text = dsinfo.ds.Tables[0].Rows[0]["daterangestaff"].ToString();
                tbDaterangeadmin.Text = dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
            }
        }
    }
}
