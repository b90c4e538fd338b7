/*
 * Lets the user held in the session browse their applications (matched on mg.mgid) that ended as
 * "印刷完成" or "退回". A row opens read-only with its attachment and operation history. Two panels swap
 * places: Panelview holds the list and PanelEdit the details. Selecting a row fills the labels
 * from one record, and backlist clears them and re-queries the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;
using GARTATRO.BLL;
using YS.BLL;
using System.Data;

using System.Security.Cryptography;

namespace Web.ys.show
{
    public partial class handlesearch : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                viewapp();
            }
        }
        /* 文件申请已审批 */
        private void viewapp()
        {

            // Response.Redirect ends the response here, so the query below runs only with a
            // session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Both final states are passed in one call, so the grid mixes finished and returned
            // applications.
            string[] state = { "印刷完成", "退回" };
            dsinfo = ys_applicationBLL.selectapplication(mg.mgid,state);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        #endregion
        #region 查看
        /* 查看办理文件印刷 */
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 of the selected row holds the application id, and the same text is stored in
            // lbId below.
            dsinfo = ys_applicationBLL.selectapplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no record matches, the list stays shown and no label changes.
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
                //绑定附件
                BulletedList1.Items.Clear();
                ListItem li = new ListItem();
                // Folder and file name are joined with a backslash, and BulletedList1_Click hands
                // the result to DownFile under the ys folder.
                li.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                li.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(li);

                // This must follow the assignment to lbId, because viewdetails fetches the history
                // by that id.
                viewdetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
        //附件下载
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        /* 查看办理过程 */
        private void viewdetails()
        {
            // An empty id means no application is open, so the history query is skipped.
            if (lbId.Text.Trim() != "")
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }
        #endregion
        #region 行背景色改变
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 返回
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        //返回列表
        private void backlist()
        {
            // Shows the list again, clears the detail labels and history, and re-queries so the
            // grid reflects the latest states.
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
        #endregion
    }
}
