/*
 * Shows the signed-in user their applications that have reached "审核通过" or "审核退回", with a read-only
 * detail view. On the first request Page_Load checks the session and ViewApp binds DataList1.
 * Choosing a row fills the labels and the one-item file list, binds the operation history into
 * DataList2 through ViewDetails, and swaps Panelview for PanelEdit. Backlist reverses the swap,
 * clears the labels and history, and rebinds the list. The chosen id travels between postbacks in
 * lbId.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.Web.UI;
using YS.BLL;

namespace Web.m.ys
{
    //申请进度查询
    public partial class CheckSearch : System.Web.UI.Page
    {

        /// <summary>
        /// Reassigned by each query before it is read, so it carries nothing between requests.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so the cast below runs only when
                // both session values exist.
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                lbbiaoti.Text = Session["company"] + "文印管理系统";

                ViewApp();
            }
        }
        private void ViewApp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            // Only these two state texts are listed; applications in any other state never appear
            // on this page.
            string[] strc = { "审核通过", "审核退回" };
            // This overload takes the user's MgId and a set of states, unlike the single-id
            // overload used when a row is chosen.
            dsinfo = ys_applicationBLL.SelectApplication(mg.MgId, strc);
            if (dsinfo.StrException != null)
            {
                // Alerts share the same type and the empty key, so only the first one registered
                // in a request is emitted.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The Value passed here is the folder and file name joined with a backslash when the
            // row was opened.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // A blank id means no record is open, so the history query is skipped.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            Backlist();
        }

        private void Backlist()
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

            // Unbinding the history here keeps the previous record's steps from showing when
            // another record opens.
            DataList2.DataSource = null;
            DataList2.DataBind();

            ViewApp();

        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {

            // The item template's Labela1 carries the application id, which is kept in lbId for
            // ViewDetails.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.SelectApplication(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With zero rows, the detail panel is not shown and the list stays visible.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();



                BulletedList1.Items.Clear();
                // Value holds the folder-relative path for download; Text shows just the file
                // name.
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"] + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(li);

                // Runs after lbId is set, because ViewDetails reads the id from that label.
                ViewDetails();

                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            //注销session
            Session.RemoveAll();
            // The session is cleared first, so the session checks on these pages send the user
            // back to Default.aspx.
            Response.Redirect("/m/Default.aspx");
        }
    }
}
