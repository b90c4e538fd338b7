using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class login_categories : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("文印管理员")))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                if (Page.IsPostBack) { Response.Write(script); Response.End(); }
                ClientScript.RegisterStartupScript(this.GetType(), "", script); return;
            }
            if (!Page.IsPostBack)
            {
                showcategories();
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = ys_systemBLL.delcategories(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showcategories();
        }
        void showcategories()
        {
            dsinfo = ys_systemBLL.selectcategories();
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void btPlace_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbPlace.Text))
            {
                trinfo = ys_systemBLL.inscategories(tbPlace.Text.Trim());
                if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                if (trinfo.rowsnum > 0)
                {
                    tbPlace.Text = "";
                    showcategories();
                    this.Page.SetFocus(tbPlace);
                }
            }
        }
    }
}
