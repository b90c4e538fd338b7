/*
 * Lists the applications tied to the signed-in user's mgid whose state is "审核通过" or "审核退回", and
 * opens any one of them read-only. It follows the same select, detail and back cycle as the
 * approval page, without a state change or any notification. Selecting a grid row fills the
 * labels, the file link and the operation history; backlist clears them and rebinds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.ys.show
{
    public class checksearch : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel Panelview;
        protected Panel Panel1;
        protected GridView GridView2;
        protected Panel PanelEdit;
        protected Label lbId;
        protected Label lbState;
        protected Label lbName;
        protected BulletedList BulletedList1;
        protected Label lbPagetype;
        protected Label lbPagedouble;
        protected Label lbEachnumber;
        protected Label lbCopyiesnumber;
        protected Label lbPagenumber;
        protected DataList DataList1;
        protected Button btBack;

        /// <summary>
        /// Shared result holder that every query overwrites.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //初始化
                viewapp();
            }
        }
        /// <summary>
        /// Runs on first load and after backlist. The grid is bound even when empty, and no alert
        /// is shown.
        /// </summary>
        private void viewapp()
        {
            // Without a user in session there is no mgid to filter on, so the browser goes back to
            // the start page.
            if (Session["mg"] == null)
            {
                Response.Redirect(@"/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string[] state = new string[] { "审核通过", "审核退回" };
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid, state);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }



        /// <summary>
        /// The selected row's first cell carries the application id used for the lookup; if nothing
        /// comes back, the list stays shown.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            dsinfo = ys_applicationBLL.selectapplication(this.GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbId.Text = this.GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
                this.lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                this.lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                this.lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                this.lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                this.lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                this.lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                this.lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();

                this.BulletedList1.Items.Clear();

                ListItem li = new ListItem();
                // Folder and file name joined by a backslash form the path that
                // BulletedList1_Click passes to DownFile.
                li.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                li.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                this.BulletedList1.Items.Add(li);


                // viewdetails depends on lbId, which is set just above.
                this.viewdetails();

                this.Panelview.Visible = false;
                this.PanelEdit.Visible = true;
            }
        }


        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile(@"ys\", this.BulletedList1.Items[e.Index].Value, this.Page);
        }

        /// <summary>
        /// 明细
        /// </summary>
        private void viewdetails()
        {
            // Nothing is bound when no application is open.
            if (this.lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(this.lbId.Text);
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
                // Hover colour swap; the previous background is kept in the script variable c and
                // restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            this.backlist();
        }
        /// <summary>
        /// 返回列表
        /// </summary>
        private void backlist()
        {
            // Resets to the list view and fetches the list again from the database instead of
            // reusing the old rows.
            this.Panelview.Visible = true;
            this.PanelEdit.Visible = false;

            this.lbId.Text = "";
            this.lbId.Text = "";
            this.lbName.Text = "";
            this.lbPagetype.Text = "";
            this.lbPagedouble.Text = "";
            this.lbEachnumber.Text = "";
            this.lbCopyiesnumber.Text = "";
            this.lbPagenumber.Text = "";
            this.lbState.Text = "";

            DataList1.DataSource = null;
            DataList1.DataBind();

            this.viewapp();
        }

    }
}
