/*
 * Lists the applications in state "印刷完成" or "退回" for mg.mgid from Session["mg"], and shows one
 * read-only with its attachment and operation history. DataList1_ItemCommand fills the labels and
 * swaps Panelview for PanelEdit; backlist swaps them back and rebinds the list. Every query goes
 * through the shared dsinfo field, which each call overwrites.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using YS.BLL;
using GARTATRO.Model;
using LS.Common;

namespace Web.m.ys
{
    public partial class handlesearch : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";
                viewapp();
            }
        }
        /// <summary>
        /// Checks the session itself because backlist calls it on postbacks, when Page_Load has not
        /// set mg.
        /// </summary>
        private void viewapp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Both states go with mg.mgid into one query.
            string[] state = new string[] { "印刷完成", "退回" };
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid, state);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Set before the query so that viewdetails can read it; on an empty result the id
            // stays set while the panels are left unchanged.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.selectapplication(lbId.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                //附件
                BulletedList1.Items.Clear();
                ListItem bulletlist = new ListItem();
                // Joins folder and file name with a backslash; only the file name is shown as
                // text.
                bulletlist.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString()+ "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                bulletlist.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(bulletlist);

                //操作历史
                viewdetails();

                // The panels switch only when the record exists.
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
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the stored folder and file name (the item's Value) under "ys\\".
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // Without an id nothing is loaded, and DataList2 keeps its previous binding.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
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
        private void backlist()
        {
            // Clears labels and history before rebinding the list, so the next record opened
            // starts empty.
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

            // Binding a null source empties the history list.
            DataList2.DataSource = null;
            DataList2.DataBind();

            viewapp();
        }
    }
}
