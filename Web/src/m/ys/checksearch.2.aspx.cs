/*
 * Mobile read-only page that lists the applications linked to this mg user's id with state "审核通过"
 * or "审核退回", and shows one in detail. The first load binds DataList1 through viewapp. Picking an
 * item fills the detail labels and file link, loads the history into DataList2, and swaps
 * Panelview for PanelEdit. btBack returns through backlist, which clears the details and
 * re-queries the list, and the file link passes its stored path to lspub.DownFile.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class checksearch : System.Web.UI.Page
    {
        mg mg = new mg();
        YS_Application ys_applicationBLL = new YS_Application();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack != true)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";

                viewapp();
            }
        }

        private void viewapp()
        {
            //查看已审批
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];

            // Both states are passed together, so the list holds records in either state. This
            // selectapplication overload takes the mg id and a state array, unlike the single-id
            // call used for the details.
            string[] straa = { "审核通过", "审核退回" };
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid, straa);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Value was built as "folder\filename" in DataList1_ItemCommand and is passed with the
            // "ys\\" prefix and this page.
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // A blank lbId, as left by backlist, skips the history query.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        /// <summary>
        /// Resets the detail labels and empties DataList2, then re-runs viewapp so the list is
        /// current when Panelview returns.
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
            DataList2.DataSource = null;
            DataList2.DataBind();

            viewapp();
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label txtidsl;
            // Labela1 in the clicked template item holds the application id that the detail and
            // history queries use.
            txtidsl = (Label)e.Item.FindControl("Labela1");
            lbId.Text = txtidsl.Text;

            dsinfo = ys_applicationBLL.selectapplication(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first returned row is shown; an empty result leaves the list panel in
            // place.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {

                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                BulletedList1.Items.Clear();
                ListItem item = new ListItem();
                item.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                item.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(item);
                
                viewdetails();

                // The panels swap even if viewdetails alerted, so the filled detail fields stay
                // visible.
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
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
    }
}
