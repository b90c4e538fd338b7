/*
 * Shows the signed-in manager's applications in the approved or returned review states and lets
 * them open one read-only. Page_Load binds the list once. Selecting a row loads that application
 * by the id in its first cell, fills the labels and a one-item download list, then loads its
 * operation records and swaps Panelview for PanelEdit. Every query overwrites the shared dsinfo
 * field, and a non-null StrException raises a browser alert instead of binding. BackList reverses
 * the swap, clears the labels and rebinds the list.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.ys.show
{
    public partial class CheckSearch : System.Web.UI.Page
    {
        //自定义变量
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// ViewApp replaces this with the session Mg. Until then it is the freshly constructed
        /// instance, which GridView2RowCreated also formats with.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        //自定义对象
        readonly YS.BLL.YSApplication ys_applicationBLL = new YS.BLL.YSApplication();
        #region 页加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds. On postbacks the grid comes back from view state, so
            // selection events can still find their rows.
            if (!Page.IsPostBack)
            {
                ViewApp();
            }
        }
        #endregion

        #region 显示
        private void ViewApp()
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below is only reached
                // when the session holds an Mg.
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Only applications owned by this manager's MgId and in one of these two states are
            // listed.
            string[] state = { "审核通过", "审核退回" };
            dsinfo = ys_applicationBLL.SelectApplication(mg.MgId, state);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
        }

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 of the selected row holds the application id used for the lookup.
            dsinfo = ys_applicationBLL.SelectApplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // With no matching row the page stays on the list and nothing changes.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // lbId must be set before ViewDetails runs, because that method reads it to
                    // load the operation records.
                    lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
                    lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                    lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                    lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                    lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                    lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                    lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                    lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();

                    BulletedList1.Items.Clear();
                    ListItem lst = new ListItem();
                    // The item value joins folder and file name with a backslash, so folder a and
                    // file b.doc give a\b.doc. BulletedList1Click passes this value on; the item
                    // text shows only the file name.
                    lst.Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString();
                    lst.Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString();
                    BulletedList1.Items.Add(lst);

                    ViewDetails();
                    Panelview.Visible = false;
                    PanelEdit.Visible = true;
                }
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // When no application is selected, DataList1 keeps its current binding.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    DataList1.DataSource = dsinfo.Ds;
                    DataList1.DataBind();
                }
            }
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow) //如果是绑定数据行         
            {
                // The global c stores the current background so that onmouseout can restore it.
                // Header and footer rows get no hover script.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标停留时更改背景色         
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色         
            }
        }
        #endregion

        #region 返回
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
            // Binding a null source empties DataList1, so the next selection starts clean.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewApp();
        }
        #endregion

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal whole percentage: 3 cells get 33% each and
            // 1% goes unassigned.
            int width = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
