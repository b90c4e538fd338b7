using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

using GARTATRO.Model;
using KQ.BLL;
using GARTATRO.BLL;
using GZ.BLL;

namespace Web.gz.admin
{
    public partial class login_projectA : System.Web.UI.Page
    {
        GZ_Project projectBLL = new GZ_Project();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        LS_Manager managerBLL = new LS_Manager();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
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
                viewproject();
                dsinfo = managerBLL.selectrank("工资管理员");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                cblManagers.DataSource = dsinfo.ds.Tables[0];
                cblManagers.DataTextField = "managersloginname";
                cblManagers.DataBind();
                if (cblManagers.Items.Count > 0)
                {
                    lbWu.Text = "";
                }
                else
                {
                    lbWu.Text = "无";
                }

            }
        }
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            string project=tbProject.Text.Trim();
            string View0 = "否";
            if (cbView0.Checked) View0 = "是";
            StringBuilder managers = new StringBuilder();
            for (int i = 0; i < cblManagers.Items.Count; i++)
            {
                if (cblManagers.Items[i].Selected)
                {
                    managers.Append(cblManagers.Items[i].Text.Trim() + ",");
                }

            }
            trinfo = projectBLL.AddProject(project, View0, managers.ToString().TrimEnd(','));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {

                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('模块重复，请修改。')</script>");
                
            }

            if (trinfo.rowsnum == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('添加模块失败。')</script>");
            }

            viewproject();

        }
        protected void btDelProject_Click(object sender, EventArgs e)
        {
            string project = tbProject.Text.Trim();
            if (project != "")
            {
                trinfo = projectBLL.DelProject(project);
                if (trinfo.strException != null)
                {
                    lbProject.Text = "添加模块：";
                    btAddProject.Visible = true;
                    btEditProject.Visible = false;
                    btDelProject.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除失败，请联系管理员处理。')</script>");
                }

                tbProject.ReadOnly = false;
                tbProject.Style.Add("background-color", "#FFFFFF");
                lbProject.Text = "添加模块：";
                btAddProject.Visible = true;
                btEditProject.Visible = false;
                btDelProject.Visible = false;
                viewproject();
            }

        }
        protected void btEditProject_Click(object sender, EventArgs e)
        {
            string project = tbProject.Text.Trim();
            if (project != "")
            {
                string View0 = "否";
                if (cbView0.Checked) View0 = "是";
                StringBuilder managers = new StringBuilder();
                for (int i = 0; i < cblManagers.Items.Count; i++)
                {
                    if (cblManagers.Items[i].Selected)
                    {
                        managers.Append(cblManagers.Items[i].Text.Trim() + ",");
                    }

                }
                trinfo = projectBLL.EditProject(lbOldproject.Text, project, View0, managers.ToString().TrimEnd(','));
                if (trinfo.strException != null)
                {
                    lbProject.Text = "添加模块：";
                    btAddProject.Visible = true;
                    btEditProject.Visible = false;
                    btDelProject.Visible = false;
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (trinfo.rowscount > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
                }
                lbProject.Text = "添加模块：";
                btAddProject.Visible = true;
                btEditProject.Visible = false;
                btDelProject.Visible = false;
                viewproject();
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            lbProject.Text = "删除模块：";
            btAddProject.Visible = false;
            btEditProject.Visible = false;
            btDelProject.Visible = true;

            tbProject.Text = GridView1.Rows[e.RowIndex].Cells[0].Text.ToString();
            tbProject.ReadOnly = true;
            tbProject.Style.Add("background-color", "#C0C0C0");
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void viewproject()
        {
            dsinfo.ds = null;
            dsinfo = projectBLL.selecttree();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            for (int i = 0; i < cblManagers.Items.Count; i++)
            {
                cblManagers.Items[i].Selected = false;
            }
            lbOldproject.Text = "";
            tbProject.Text = "";
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {


            tbProject.ReadOnly = false;
            tbProject.Style.Add("background-color", "#ffffff"); 
            lbProject.Text = "修改模块名称";
            btAddProject.Visible = false;
            btDelProject.Visible = false;
            btEditProject.Visible = true;
             tbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString();
             lbOldproject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString();
             if (GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() == "是")
             {
                 cbView0.Checked = true;

             }
             else
             {
                 cbView0.Checked = false;
             }

             cblManagers.ClearSelection();
             string[] managers = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString().Split(',');
             if (managers.Count() > 0)
             {
                 for (int i = 0; i < managers.Count(); i++)
                 {
                     if (cblManagers.Items.FindByText(managers[i]) != null)
                     {
                         cblManagers.Items.FindByText(managers[i]).Selected = true;
                     }
                 }
             }

        }

    }
}
