/*
 * Lists the yearly quota projects read-only for users who hold either the fund quota permission or
 * the agency query permission. The page shows a total footer and offers search, Excel export and a
 * link from each row to its details. GvShow loads the year's projects, caches them in
 * Session["dt1"] and binds the grid, and search filters that cached table while export writes it
 * out. Selecting a row redirects to SearchQuota.aspx with the id taken from the row's first cell.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.zb.show.search
{
    public partial class SearchQuotaProject : System.Web.UI.Page
    {
        private readonly ZbClass ZbC = new ZbClass();
        private readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Summed once per data row. Each request gets a new page instance that starts this at
        /// zero, and the handlers shown bind the grid at most once per request, so the footer shows
        /// the total of the rows bound.
        /// </summary>
        private decimal DSum = 0;
        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            // These checks run only on the first load. The first permission is tried, then the
            // agency query permission, and only when both fail is the user alerted and sent back
            // to the desk by script.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
                {
                    if (!ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                        // Returning here skips filling the years and the grid, so the page renders
                        // empty before the script redirects.
                        return;
                    }
                }
                // This is the same session key the project management page uses. It is cleared on
                // first load so that an earlier table is not searched or exported.
                Session.Remove("dt1");
                ZbC.ShowYears(ddlYears);
                GvShow();
            }
        }

        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = ZBQuotaBLL.SelectProjectYears(ddlYears.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // Excel export is offered only when there are rows, and the search box only when
                // there is more than one row to filter.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    BtExcel.Visible = true;
                    if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                    {
                        divSearch.Visible = true;
                    }
                    else
                    {
                        divSearch.Visible = false;
                    }
                }
                else
                {
                    BtExcel.Visible = false;
                    divSearch.Visible = false;
                }
            }

            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Column 2 is summed here, and its total goes into the footer's cell 2 beside the
                // label written to cell 1.
                DSum += System.Convert.ToDecimal(e.Row.Cells[2].Text);
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[1].Text = "小计";
                e.Row.Cells[2].Text = DSum.ToString();
            }
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The filtered result replaces the cached table, so a second search narrows the first
            // and Excel exports only what is shown.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }

            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }

        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // e.NewSelectedIndex is the clicked row's index, and the text of its first cell is
            // passed on as IouId, so the id column must stay first.
            Response.Redirect("SearchQuota.aspx?IouId=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }


    }
}
