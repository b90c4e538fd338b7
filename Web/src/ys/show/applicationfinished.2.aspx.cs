using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using YS.BLL;

namespace Web.ys.show
{
    public partial class applicationfinished : Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                viewapp();
            }
        }
        private void viewapp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid, "完成");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            dsinfo = ys_applicationBLL.selectapplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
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
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }
        private void viewdetails()
        {
            if (lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        private void backlist()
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
            viewapp();
        }
    }
}
