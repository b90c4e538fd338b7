/*
 * Shows the signed-in user's print requests in the "完成" state and lets the user open one for
 * detail. Page_Load binds the list on the first request. An item command loads the chosen request
 * by its id into labels, adds a download link, binds its operation history and swaps Panelview for
 * PanelEdit. The back button clears those labels, swaps the panels back and rebinds the list. lbId
 * carries the chosen id between postbacks for ViewDetails.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class ApplicationFinished : System.Web.UI.Page
    {
        /// <summary>
        /// Reused by every query on the page; each call replaces it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The redirect ends the request, so the code below runs only with both session
                // entries present.
                if (Session["mg"] == null || Session["company"] == null) Response.Redirect("/m/Default.aspx");
                mg = (Mg)Session["mg"];

                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";

                ViewApp();
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void ViewApp()
        {
            // ViewApp re-reads the session itself because BackLst calls it on postbacks, where
            // Page_Load has not set mg.
            if (Session["mg"] == null) Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];

            // The two-argument form returns this user's requests, filtered by the state text "完成".
            dsinfo = ys_applicationBLL.SelectApplication(mg.MgId, "完成");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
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

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtBackClick(object sender, EventArgs e)
        {
            BackLst();
        }

        /// <summary>
        /// 关闭编辑，重置值
        /// </summary>
        private void BackLst()
        {
            // Undoes what DataList1ItemCommand set, so a later item command starts from empty
            // labels.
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
            // The list is emptied first, so if ViewApp then meets an error, the list stays empty
            // rather than showing the old rows.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewApp();
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The item value is folder\filename as built in DataList1ItemCommand; LsC.DownFile
            // gets it together with the ys\ subfolder, which matches where Application saved the
            // file.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // Without a chosen id, DataList2 keeps whatever it was last bound to.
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

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Labela1 in the item template holds the request id; storing it in lbId lets
            // ViewDetails and later postbacks use it.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            // The one-argument form looks up a single request by its id.
            dsinfo = ys_applicationBLL.SelectApplication(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // When no row is found, the panels stay as they are, although lbId now holds the id.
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

                // The link value rebuilds the folder\file path that the upload used, and its text
                // shows the stored file name with its time prefix.
                ListItem myItem = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(myItem);

                // This call must follow the line that sets lbId, because ViewDetails reads that
                // label.
                ViewDetails();

                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
    }
}
