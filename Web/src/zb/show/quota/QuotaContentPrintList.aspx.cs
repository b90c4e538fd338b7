/*
 * Prints quota records for the ids in IdList grouped by agency, two records per printed page.
 * ShowA builds a table with one row per page of each agency and binds it to DataList1. While that
 * binds, DataList1_ItemDataBound picks the page's records from dsinfo and binds them to the page's
 * inner GridView1. GridView1RowDataBound then sums the amount columns over those rows and writes a
 * subtotal into the footer.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class QuotaContentPrintList : System.Web.UI.Page
    {
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// These are running totals for one inner grid. They are reset before each page's grid
        /// binds, so each footer shows a per-page subtotal.
        /// </summary>
        private decimal DSum = 0;
        private decimal DUsed = 0;
        private decimal DRemain = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            string IdList = Request.QueryString["IdList"];
            if (!string.IsNullOrWhiteSpace(IdList))
            {
                string[] ids = IdList.Split(new char[] { ',' });
                if (ids.Length > 0)
                {
                    ShowA(ids);
                }
            }
        }

        private void ShowA(string[] Arr)
        {
            dsinfo = ZBQuotaBLL.Select(Arr);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataTable tInfo = dsinfo.Ds.Tables[0];
                    // These are the distinct agency codes, in the order they first appear in the
                    // result.
                    string[] agencys = tInfo.AsEnumerable().Select(row => row["agencycode"].ToString()).Distinct().ToArray();

                    DataTable dtP = new DataTable();
                    dtP.Columns.Add("AgencyCode");
                    dtP.Columns.Add("Pages");
                    dtP.Columns.Add("PagesAll");
                    // This value must match the 2 used in DataList1_ItemDataBound, which slices
                    // each agency's rows by page.
                    int itemperpage = 2;
                    for (int j = 0; j < agencys.Length; j++)
                    {
                        // This is ceiling division: 5 records give (5 + 1) / 2 = 3 pages, added as
                        // rows (code, 1, 3), (code, 2, 3) and (code, 3, 3).
                        int length = (tInfo.Select("agencycode=" + agencys[j]).Length + itemperpage - 1) / itemperpage;
                        for (int i = 0; i < length; i++)
                        {
                            dtP.Rows.Add(agencys[j], i + 1, length);
                        }
                    }
                    DataList1.DataSource = dtP;
                    DataList1.DataBind();
                }
            }
        }

        protected void DataList1ItemCreated(object sender, DataListItemEventArgs e)
        {
            Image imgy = (Image)e.Item.FindControl("Image1");
            if (imgy != null)
            {
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath("~/") + "upload\\zb\\yinzhang.png"))
                {
                    imgy.ImageUrl = "/upload/zb/yinzhang.png";
                }
            }

        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // 每页一个预算单位的两条指标：从 ShowA 取得的指标中取本页的行绑定到页内的 GridView1。
            GridView gv = (GridView)e.Item.FindControl("GridView1");
            DataRowView page = e.Item.DataItem as DataRowView;
            // Clone copies only the columns, giving an empty table of the same shape to import
            // this page's rows into.
            DataTable dt = dsinfo.Ds.Tables[0].Clone();
            DataRow[] rows = dsinfo.Ds.Tables[0].AsEnumerable().Where(r => r["agencycode"].ToString() == page["AgencyCode"].ToString()).ToArray();
            int n = Convert.ToInt32(page["Pages"]);
            // Page n takes indexes 2n-2 and 2n-1. For page 3 of 5 records only index 4 exists, so
            // that page holds one record.
            for (int i = (n - 1) * 2; i < rows.Length && i < n * 2; i++)
            {
                dt.ImportRow(rows[i]);
            }
            DSum = 0;
            DUsed = 0;
            DRemain = 0;
            gv.DataSource = dt;
            gv.DataBind();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cells 6, 11 and 12 feed DSum, DUsed and DRemain, so these positions must match
                // the column order in the markup.
                DSum += System.Convert.ToDecimal(e.Row.Cells[6].Text);
                DUsed += System.Convert.ToDecimal(e.Row.Cells[11].Text);
                DRemain += System.Convert.ToDecimal(e.Row.Cells[12].Text);
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[2].Text = "小计";
                e.Row.Cells[6].Text = DSum.ToString();
                e.Row.Cells[11].Text = DUsed.ToString();
                e.Row.Cells[12].Text = DRemain.ToString();
                // Footer rows bind after all data rows, so the sums are complete here. Cell 13
                // gets DRemain * 100 / DSum rounded to two places; for example, 250 * 100 / 1000 =
                // 25. A zero sum leaves the cell blank rather than dividing.
                e.Row.Cells[13].Text = DSum == 0 ? "" : (Math.Round(DRemain * 100 / DSum, 2)).ToString();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The same even split as the data rows: with 14 cells, 100 / 14 gives 7% each.
            int width = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
