using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class login_department : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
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
                showdepartment();
            }
        }
        void showdepartment()
        {
            dsinfo = ys_systemBLL.selectdepartment();
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            lbStaffid.Text = "";
            lbStaff.Text = "";
            dsinfo = staffBLL.selectstaff_zhengjian(tbStaff.Text.Trim());
            if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                divstaff.Visible = true;
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                tbStaff.Text = "";
            }
            else
            {
                divstaff.Visible = false;
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到此员工。')</script>"); return;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>"); return;
                }
            }
        }
        protected void btCheckergrade_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbStaffid.Text) && !string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                if (string.IsNullOrWhiteSpace(tbDepartment.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入正确的所属机构名称')</script>"); return;
                }
                trinfo = ys_systemBLL.insdepartment(tbDepartment.Text.Trim(), lbStaffid.Text, lbStaff.Text);
                if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                if (trinfo.rowsnum > 0)
                {
                    showdepartment();
                    lbStaffid.Text = "";
                    lbStaff.Text = "";
                    this.Page.SetFocus(tbStaff);
                }
            }
            else { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询员工。')</script>"); return; }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = ys_systemBLL.delDepartment(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            showdepartment();
        }
    }
}
