/*
 * Shows the signed-in user's print requests in state 完成 and lets the user open one to see its
 * details, download its document and read its operation records. DataList1 inside Panelview holds
 * the list. Choosing an item fills the labels in PanelEdit, builds a one-item download list, binds
 * DataList2 and then swaps the panels. lbId keeps the chosen request id across postbacks, and
 * btBack clears it and the labels before rebinding the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.m.ys
{
    public partial class applicationfinished : System.Web.UI.Page
    {
        /// <summary>
        /// dsinfo holds the result of the latest query; every select call overwrites it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";
                viewapp();
            }
        }

        /// <summary>
        /// The two-argument selectapplication call filters by user id and state;
        /// DataList1_ItemCommand uses the one-argument form to fetch a single request by id.
        /// </summary>
        private void viewapp()
        {
            if (Session["mg"] == null) { Response.Redirect("/m/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid, "完成");
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        /// <summary>
        /// Resets the detail view before going back to the list, so the next opened item starts
        /// from empty labels. The list is unbound, then rebound from a fresh query.
        /// </summary>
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
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Each item's value is folder\filename, the same layout the application page's upload
            // writes under its ys folder; finding and sending the file is left to lspub.DownFile.
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // With no request selected the query is skipped and DataList2 keeps whatever it
            // showed.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The request id comes from the Labela1 control inside the clicked item. It is kept in
            // lbId for viewdetails and for later postbacks.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.selectapplication(lbId.Text);
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>"); return; };
            // With no matching row the labels are left unchanged and the list panel stays visible.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                // Clearing first means the download list holds only the current request's single
                // file.
                BulletedList1.Items.Clear();
                ListItem lt = new ListItem();
                lt.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                lt.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(lt);
                // viewdetails reads lbId, which is set above, so this call must come after it.
                viewdetails();
                Panelview.Visible = false; PanelEdit.Visible = true;
            }
        }

    }
}
