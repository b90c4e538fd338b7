/*
 * Lists the signed-in manager's applications that reached state "印刷完成" or "退回", and shows one
 * read-only application on demand. A click in DataList1 stores the id in lbId, fills the labels,
 * file link and operation history, and swaps Panelview for PanelEdit; BtBackClick clears them and
 * swaps back. Nothing here changes application data.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class HandleSearch : Page
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly YSApplication ys_applicationBLL = new YSApplication();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                lbbiaoti.Text = Session["company"] + "文印管理系统";
                ViewApp();
            }
        }
        /// <summary>
        /// ViewApp is also called from BackList on postbacks, where the field mg is a fresh object
        /// again, so the session is read here each time.
        /// </summary>
        private void ViewApp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only these two final states are queried for the current MgId.
            string[] sta = { "印刷完成" ,"退回"};
            dsinfo = ys_applicationBLL.SelectApplication(mg.MgId,sta);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // lbId is set before the lookup because ViewDetails reads it; it stays set even when
            // no row is found.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.SelectApplication(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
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
                ListItem listItem = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"] + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(listItem);
                ViewDetails();
                // The panels switch only when the application row exists; otherwise the list stays
                // visible.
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
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The stored folder and file name are used, under the fixed "ys\\" folder.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }
        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }
        /// <summary>
        /// Undoes DataList1ItemCommand: the list panel comes back, the id, name, paper, count and
        /// state labels and the history are cleared, and the list is queried again.
        /// </summary>
        private void BackList()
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
            ViewApp();
        }
    }
}
