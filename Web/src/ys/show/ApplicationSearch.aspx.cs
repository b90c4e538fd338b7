/*
 * Shows the signed-in manager's applications from SelectApplicationOut with state "完成", opens one
 * for viewing, and from there lets the user delete it or submit an evaluation, depending on its
 * state. Page_Load binds the list once; a grid selection fills the detail labels, the download
 * list and the history, and then switches to PanelEdit. Delete and evaluate each re-read the
 * session, act on the id held in lbId, and on success return to the list through BackList. On a
 * failed BLL call they alert and stay on the detail view.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.show
{
    public partial class ApplicationSearch : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the last query's DataSet and error text; each call overwrites it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the result of DelId or UpdateEvaluate; a non-null StrException signals failure.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Filled from Session["mg"] by ViewApp, BtDelClick and BtEvaluateClick;
        /// GridView2RowCreated reads whatever it holds at that moment.
        /// </summary>
        private Mg mg = new Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();


        protected void Page_Load(object sender, EventArgs e)
        {

            // Only the first request queries the list; postbacks keep the grid from view state.
            if (Page.IsPostBack) return;
            ViewApp();

        }


        /// <summary>
        /// 查看
        /// </summary>
        private void ViewApp()
        {
            // When the session has no "mg" object, the request is sent to the site start page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Queries through SelectApplicationOut with the manager id and the state string "完成".
            dsinfo = ys_applicationBLL.SelectApplicationOut(mg.MgId, "完成");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView2SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The id comes from the selected row's first cell, so the grid's first column must
            // hold it.
            dsinfo = ys_applicationBLL.SelectApplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // An empty result leaves the list panel visible and the labels unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
            lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
            lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
            lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
            lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
            lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();

            lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
            BulletedList1.Items.Clear();
            // One download entry: its value is folder + "\" + file name, which both the download
            // and the delete handler use as a path fragment.
            ListItem li = new ListItem
            {
                Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
            };
            BulletedList1.Items.Add(li);

            // Exact string match on the three states "已申请", "退回" and "审核退回" is the only case that
            // shows the delete button; any other state, including one with extra spaces, hides it.
            if (string.Equals(lbState.Text, "已申请") || string.Equals(lbState.Text, "退回") ||
                string.Equals(lbState.Text, "审核退回"))
            {
                btDel.Visible = true;
            }
            else
            {
                btDel.Visible = false;
            }

            // Evaluation controls appear only for the state "印刷完成", and are hidden again for every
            // other state.
            if (string.Equals(lbState.Text, "印刷完成"))
            {
                rblEvaluate.Visible = true;
                btEvaluate.Visible = true;
            }
            else
            {
                rblEvaluate.Visible = false;
                btEvaluate.Visible = false;
            }

            // Needs lbId already set above, or it returns without loading the history.
            ViewDetails();

            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }


        /// <summary>
        /// Sends the "ys\" prefix and the item's folder\file value to DownFile.
        /// </summary>
        protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            //下载
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        /// <summary>
        /// 查看操作
        /// </summary>
        private void ViewDetails()//刷新
        {
            // Without an open application id nothing is loaded.
            if (string.IsNullOrWhiteSpace(lbId.Text)) return;

            dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        protected void GridView2RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Only data rows get the hover highlight; the script variable c keeps the previous
            // colour for mouse-out.
            if (e.Row.RowType != System.Web.UI.WebControls.DataControlRowType.DataRow) return;
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }

        protected void BtBackClick(object sender, EventArgs e)
        {

            BackList();
        }

        //返回列表
        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;

            // Clearing lbId stops ViewDetails from loading history until another row is selected.
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";



            // The delete button is hidden until the next selection decides again from the state.
            btDel.Visible = false;

            DataList1.DataSource = null;
            DataList1.DataBind();

            // Reloads the list, which also rechecks the session.
            ViewApp();
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // Same session guard as ViewApp; mg is refreshed before the delete.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            //删除文件

            var path = LsC.FileMappath() + "ys";
            // Files are removed before the record. Each list value is appended to the mapped "ys"
            // folder with a backslash, so an item "a\b.doc" targets <root>ys\a\b.doc.
            if (BulletedList1.Items.Count > 0)
            {
                // If the folder does not exist, the file step is skipped and only the record is
                // deleted.
                if (System.IO.Directory.Exists(path))
                {
                    for (var i = 0; i < BulletedList1.Items.Count; i++)
                    {
                        File.Delete(path + "\\" + BulletedList1.Items[i].Value);
                    }

                }
            }

            // Deletes the application record by the id kept in lbId; on error the alert shows and
            // the detail view stays open.
            trinfo = ys_applicationBLL.DelId(lbId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            BackList();
        }
        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Stores the selected rblEvaluate value for the open application; an unselected list
            // passes an empty string.
            trinfo = ys_applicationBLL.UpdateEvaluate(lbId.Text, rblEvaluate.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // On success the view returns to the list and reloads it.
            BackList();
        }
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: four cells give 25% each and three give 33%, leaving 1%
            // unassigned; this runs for every created row, the header included.
            var intwidth = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                // mg holds the session object only if it was read earlier in this request;
                // otherwise it is the initial instance.
                e.Row.Cells[i].Attributes.Add("style", "width:" + intwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
