using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class login_applicationsearch : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();

        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();

        lspublic lspub = new lspublic();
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
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                showCategories();
                showDepartment();
            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList();
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            string state = rbl1.SelectedValue;
            string cate = ddlCategories.SelectedValue;
            string pname = tbStaff.Text.Trim();
            string dep = ddlDepartment.Text;
            string k1 = date1.Text.Trim();
            string k2 = date2.Text.Trim();
            string url = "state=" + Server.UrlEncode(state) + "&cate=" + Server.UrlEncode(cate) + "&staff=" + Server.UrlEncode(pname) + "&dep=" + Server.UrlEncode(dep) + "&";
            Response.Redirect("login_applicationprint.aspx?" + url + "DateStar=" + k1 + "&DateEnd=" + k2 + "&PageType=applicationsearch");
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DateTime d1;
            DateTime d2;
            try
            {
                d1 = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                d2 = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>"); return;
            }

            dsinfo = ys_applicationBLL.selectapplication_out(tbStaff.Text.Trim(), ddlDepartment.Text, ddlCategories.Text, d1, d2, rbl1.SelectedValue);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        void showCategories()
        {
            dsinfo = ys_systemBLL.selectcategories();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataBind();
            ddlCategories.Items.Insert(0, "所有");
        }
        void showDepartment()
        {
            dsinfo = ys_systemBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            ddlDepartment.DataSource = dsinfo.ds;
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
            ddlDepartment.Items.Insert(0, "所有");
        }

        void viewList()
        {
            DateTime d1 = DateTime.Now;
            DateTime d2 = DateTime.Now;
            try
            {
                d1 = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                d2 = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>"); return;
            }

            dsinfo = ys_applicationBLL.selectapplication(tbStaff.Text.Trim(), ddlDepartment.Text, ddlCategories.Text, d1, d2, rbl1.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plOutput.Visible = true;
                Panel1.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                Panel1.Visible = false;
            }
        }
        #region gridView
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Cells[3].Attributes.Add("style", "text-align:left");
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {

            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {

                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员"))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有删除权限')</script>"); return;
            }
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    delData(GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }
            viewList();
        }
        void delData(string strId)
        {
            dsinfo = ys_applicationBLL.selectapplication(strId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            string ysfolder = lspub.filemappath() + "ys";
            if (System.IO.Directory.Exists(ysfolder) && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.IO.File.Delete(ysfolder + "\\" + dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString());
            }

            trinfo = ys_applicationBLL.delid(strId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            dsinfo = ys_applicationBLL.selectapplication(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim();
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();

                BulletedList1.Items.Clear();
                ListItem li = new ListItem();
                li.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                li.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(li);

                viewdetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
        void viewdetails()
        {
            if (lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }
        void backlist()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        #endregion
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }

    }
}
