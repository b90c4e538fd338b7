/*
 * Shows summed quota figures for a selected year and date range, narrowed by disbursement type and
 * economic, functional and fund category, with an Excel export of the same data. Page_Load checks
 * the session and permission and fills the filter lists but binds no grid. ShowA runs the
 * SelectAllSum query and binds GridView1 when the year or agency handler fires. BtExcelClick
 * repeats the checks before exporting the same query, and GridView1RowCreated spreads column
 * widths evenly.
 */
using System;
using System.Data;
using GARTATRO.Model;
using ZB.BLL;

namespace Web.zb.show.search
{
    public partial class SearchASum : System.Web.UI.Page
    {
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        private readonly ZbClass ZbC=new ZbClass();
        /// <summary>
        /// Set from Session["mg"] by Page_Load, ShowA and BtExcelClick; its Cu() is the culture
        /// used to parse the dates and format the widths.
        /// </summary>
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Refused only when both permission checks fail.
            if ((!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标")) && (!ZBAgencyBLL.ExistStaff(mg.MgId, "查询")))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
                
            }
            // Years are filled before ShowDate, which reads the selected year.
            ZbC.ShowYears(DdlYears);
            ShowDate();
            ZbC.ShowDisbursetype(DdlDisburseType);
            ZbC.ShowEconomicCategory(DdlEconomicCategory);
            ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
            ZbC.ShowFundCategory(DdlFundCategory);
        }
        /// <summary>
        /// Sets the range from the first day of the selected year to its last day, or to today when
        /// that year is the current one.
        /// </summary>
        private void ShowDate()
        {
            date1.Text = DdlYears.SelectedItem.Value + "-01-01";
            if (DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString())
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
            {
                date2.Text = DdlYears.SelectedItem.Value + "-12-31";
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal whole-number share: 7 columns get 100/7 =
            // 14%, leaving the remainder unassigned. This also runs for header and footer rows.
            var wide = 100/e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + wide.ToString(mg.Cu())+"%");
            }
        }

        /// <summary>
        /// A postback skips Page_Load's checks, so the session and permission checks are repeated
        /// here before exporting.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            if ((!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标")) && (!ZBAgencyBLL.ExistStaff(mg.MgId, "查询")))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }
            // Exports the same query that ShowA binds to the grid.
            var dt = ZBQuotaBLL.SelectAllSum(DdlYears.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(),mg.Cu()), Convert.ToDateTime(date2.Text.Trim(),mg.Cu()), DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value);
               LsC.DtToExcel(dt, Page); 
        }

        private void ShowA()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // mg is loaded before binding, so GridView1RowCreated formats widths with the
            // session's culture during this DataBind.
            mg = (Mg)Session["mg"];
            var dt = ZBQuotaBLL.SelectAllSum(DdlYears.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value);
               GridView1.DataSource = dt;
               GridView1.DataBind();
               if (GridView1.Rows.Count > 0)
               {
                   BtExcel.Visible = true;
               }
               else
               {
                   BtExcel.Visible = false;
               }
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowDate runs first so that the reloaded summary uses the new year's date range.
            ShowDate();
            ShowA();
        }

        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectAllSum takes no agency value, so this reruns the summary with the current
            // filters.
            ShowA();
        }
    }
}
