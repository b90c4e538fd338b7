/*
 * Lists devices sent out for inspection and not yet returned, for a manager held in the session,
 * and lets them open the return page for one device or print or export the whole list. Page_Load
 * checks the session and permissions on every request but binds the grid only on the first load,
 * so on postbacks the rows come from view state. Selecting a row redirects to LTestingReturn with
 * values read from fixed cell positions. Printing and Excel export both go through
 * SelectDateTesting, which fetches the same unfiltered list again and renames its columns to
 * Chinese headers. Printing passes that set to LPrint.aspx under the "selectsbData" session key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class LTestingSearch2 : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by Tested and SelectDateTesting, and each call overwrites it with a fresh query
        /// result.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        SBLendandreturn lendBLL = new SBLendandreturn();

        /// <summary>
        /// Replaced with the session manager in Page_Load, and its Cu() culture is used to format
        /// the cell widths in GridView3_RowCreated.
        /// </summary>
        Mg mg = new Mg();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with only a URL ends the response, so the cast below is not
                // reached when there is no session manager.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // Postbacks from row selection or the print and export buttons do not rebind, so
                // the grid keeps the rows from the first load.
                Tested();
            }
        }

        protected void Tested()
        {
            // No filters are passed, so every outstanding inspection loan is listed.
            dsinfo = lendBLL.SelectLendTesting();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView3.DataSource = dsinfo.Ds;
            GridView3.DataBind();
            // An empty result still binds the grid, but the whole grid area is hidden and replaced
            // by a message.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "未查到已送检未归还设备。";
                DivOut.Visible = false;
            }
            else
            {
                lbMessage.Text = string.Empty;
                DivOut.Visible = true;
            }
        } 

        protected void GridView3_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 2 is the device number, cell 6 the lender id and cell 7 the lender name. These
            // cells become the query string that LTestingReturn uses to prefill and queue the
            // return. The values are appended without URL encoding.
            Response.Redirect("LTestingReturn.aspx?devicenumber=" + GridView3.Rows[e.NewSelectedIndex].Cells[2].Text + "&lendid=" + GridView3.Rows[e.NewSelectedIndex].Cells[6].Text + "&lender=" + GridView3.Rows[e.NewSelectedIndex].Cells[7].Text);
        }

        protected void BtPrintViewTestingClick(object sender, EventArgs e)
        {
            // The data is fetched twice, once to test for rows and once to store in the session
            // for LPrint.aspx.
            if (SelectDateTesting().Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = SelectDateTesting();
                Response.Redirect("LPrint.aspx?PageType=Testing");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        protected void BtExcelTestingClick(object sender, EventArgs e)
        {
            // On a query exception this exports the empty placeholder table, which has no columns
            // and no rows.
            LsC.DtToExcel(SelectDateTesting().Tables[0], this.Page);
        }

        protected DataSet SelectDateTesting()
        {
            dsinfo = lendBLL.SelectLendTesting();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // A table with no rows keeps callers' Tables[0].Rows.Count at 0 instead of
                // failing, so the print button falls through to its no-data branch.
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }
            // The renames depend on SelectLendTesting returning exactly these column names. If it
            // reports an exception, the alert is registered and an empty table is returned instead.
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "序号";
            dsinfo.Ds.Tables[0].Columns["iouid"].ColumnName = "借条编号";
            dsinfo.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
            dsinfo.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
            dsinfo.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
            dsinfo.Ds.Tables[0].Columns["type"].ColumnName = "型号";
            dsinfo.Ds.Tables[0].Columns["configuration"].ColumnName = "详细配置";
            dsinfo.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
            dsinfo.Ds.Tables[0].Columns["lendnumber"].ColumnName = "送检数量";
            dsinfo.Ds.Tables[0].Columns["lenderid"].ColumnName = "送检人编号";
            dsinfo.Ds.Tables[0].Columns["lender"].ColumnName = "送检人姓名";
            dsinfo.Ds.Tables[0].Columns["lendnote"].ColumnName = "送检借出说明";
            dsinfo.Ds.Tables[0].Columns["lenddate"].ColumnName = "送检时间";
            dsinfo.Ds.Tables[0].Columns["plansreturndate"].ColumnName = "计划取回时间";
            dsinfo.Ds.Tables[0].Columns["devicestate"].ColumnName = "设备状态";
            dsinfo.Ds.Tables[0].Columns["returnnumber"].ColumnName = "归还数量";
            dsinfo.Ds.Tables[0].Columns["manager"].ColumnName = "办理人";
            return dsinfo.Ds;
        }

        protected void GridView3_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The mouseover handler stores the row's colour in the script variable c, and mouseout
            // puts it back.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void LbClick(object sender, EventArgs e)
        {
            Response.Redirect("LTestingSearch1.aspx");
        }

        protected void GridView3_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer percentage per cell. For example, 9 cells give 11% each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Every cell gets the same width, so the widths total 100% only when the cell
                // count divides 100 evenly.
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
