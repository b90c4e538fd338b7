/*
 * Lets a signed-in user review their own print requests in two panels. The first load lists the
 * user's requests, filtered by two state names, into GridView2. Selecting a row fetches that
 * request by the id in its first cell, fills the detail labels and a one-item download list, loads
 * its operation history into DataList1, and swaps Panelview for PanelEdit. The back button clears
 * those fields and re-runs the list query. Clicking the file name hands its stored path to
 * LsC.DownFile.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using YS.BLL;
using GARTATRO.Model;

namespace Web.ys.show
{
    public partial class HandleSearch : System.Web.UI.Page
    {
        DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly YSApplication ys_applicationBLL = new YSApplication();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request builds the list; later postbacks leave the grid to the
            // selection and back handlers.
            if (this.Page.IsPostBack == false)
            {
                ViewApp();
            }
        }

        #region 查询审核
        /// <summary>
        /// 列出申请数据
        /// </summary>
        private void ViewApp()
        {
            // The session check lives here, not in Page_Load, so it runs on the first load and
            // again each time BackList reloads the list. It redirects to the site root default
            // page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            string[] pa = { "印刷完成", "退回" };
            dsinfo = ys_applicationBLL.SelectApplication(mg.MgId, pa);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Uses the single-id overload of SelectApplication with the trimmed text of the
            // selected row's first cell.
            dsinfo = ys_applicationBLL.SelectApplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // When the id matches no row, nothing changes and the list panel stays visible.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                // The list is cleared first, so it holds exactly the one item added below.
                BulletedList1.Items.Clear();
                // Value joins folder and file name with a backslash for the download handler; Text
                // shows only the file name.
                ListItem li1 = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(li1);
                // Must run after lbId is set above, because ViewDetails reads the id from
                // lbId.Text.
                ViewDetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's folder-and-file value is passed with the fixed "ys\" prefix and
            // the page.
            LsC.DownFile(@"ys\",BulletedList1.Items[e.Index].Value,this.Page);
        }
        private void ViewDetails()
        {
            // Skips the query when no request id is set.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in a page-level script variable c so
                // onmouseout can restore it; only data rows get this, not header or footer rows.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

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
            // Binding a null source empties the history list.
            DataList1.DataSource = null;
            DataList1.DataBind();
            // Re-queries the list so changes made since the first load show up.
            ViewApp();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer percentage split; for example, 6 cells get 16% each.
            int cellwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellwidth.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
