/*
 * Shows one quota item, selected by the IouId query-string value, with its total, used and
 * remaining amounts and a grid of its related records. Page_Load checks the session user and
 * permission, then ShowQutaInfo fills the summary labels and Show fills the grid and keeps its
 * table in Session["dt1"]. Search and Excel export work on that Session table, and the grid's
 * checkboxes pick rows whose ids are sent to a print page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using System.Web.UI.WebControls;
using ZB.BLL;
using GARTATRO.Model;
using System.Data.SqlClient;


namespace Web.zb.show.search
{
    public class SearchQuota : Page
    {
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly LSPublic pubBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        /// <summary>
        /// Running totals of the two summed grid columns for the rows bound in this request; both
        /// start at zero on each new page instance.
        /// </summary>
        private decimal DSum;
        private decimal DRemain;

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected LinkButton linklist;
        protected Label LbIouId;
        protected Label LbTitle;
        protected CheckBox CheckBox3;
        protected Label LbSum;
        protected Label LbUsed;
        protected Label LbRemain;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected Button BtExcel;
        protected Button BtPrint;
        protected HtmlGenericControl SpHeight;
        protected TextBox TbHeight;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected RequiredFieldValidator RequiredFieldValidator10;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) return;

            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            // Either of two permission checks is enough; failing both, a script alerts and
            // redirects to the desk page and nothing is shown.
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") && !ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }
            //清除缓存
            Session.Remove("dt1");

            //返回列表
            if (!string.IsNullOrWhiteSpace(Request.QueryString["IouId"]))
            {
                // The value is HTML-encoded into the label, and the label text is then used as the
                // key for every query on this page.
                LbIouId.Text = Server.HtmlEncode(Request.QueryString["IouId"]);
                ShowQutaInfo();
                Show();
            }
        }
        private void Show()
        {
            // The checkbox state is passed to the query as a flag, so toggling it and calling Show
            // again changes which rows are returned.
            DataTable dt = ZBQuotaBLL.SelectIouId(LbIouId.Text, CheckBox3.Checked);
            if (dt.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                BtPrint.Visible = true;
                SpHeight.Visible = true;
                if (dt.Rows.Count > 1)
                    divSearch.Visible = true;
                else
                    divSearch.Visible = false;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
                BtPrint.Visible = false;
                SpHeight.Visible = false;
            }
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
        }

        private void ShowQutaInfo()
        {
            dsinfo = ZBQuotaBLL.SelectProjectIouId(LbIouId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                LbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbSum.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                // Used amount is fetched separately and the remainder is derived; e.g. a money
                // value of 100000 with 35000 used shows 65000 remaining. LbSum must parse as a
                // decimal.
                decimal used = ZBQuotaBLL.QuotaSum(LbIouId.Text);
                LbUsed.Text = used.ToString();
                LbRemain.Text = (Convert.ToDecimal(LbSum.Text) - used).ToString();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标停留时改变颜色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cells 3 and 9 hold the two amounts summed into the footer; only rows bound in
                // this request are counted.
                DSum += Convert.ToDecimal(e.Row.Cells[3].Text);
                DRemain += Convert.ToDecimal(e.Row.Cells[9].Text);
            }

            if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[2].Text = "小计";
                e.Row.Cells[3].Text = DSum.ToString();
                e.Row.Cells[9].Text = DRemain.ToString();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cell 1 holds the row id; it is hidden on every row but keeps its text, which
            // selection and printing read.
            e.Row.Cells[1].Visible = false;
            // Integer division over all cells including the hidden one; e.g. 11 cells give 9%
            // each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");

        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever Session["dt1"] holds, which is the filtered table after a search.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Each search filters the table already in Session and stores the result back, so
            // searches narrow step by step.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
                BtPrint.Visible = true;
                SpHeight.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
                BtPrint.Visible = false;
                SpHeight.Visible = false;
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Response.Redirect("SearchQuotaUsed.aspx?QuotaId=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }
        protected void LinkListClick(object sender, EventArgs e)
        {
            Response.Redirect("SearchQuotaProject.aspx");
        }
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // Repeats the query with the current IouId and checkbox state, refreshing the grid and
            // the Session table.
            Show();
        }

        protected void BtPrintClick(object sender, EventArgs e)
        {
            StringBuilder listid = new StringBuilder();
            // Collects the hidden id of each row whose CheckBox1 is checked into a comma-separated
            // list; e.g. rows with ids 12 and 15 give "12,15" after the trailing comma is trimmed.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                if (cb.Checked)
                    listid.Append(GridView1.Rows[i].Cells[1].Text + ",");
            }
            string strid = listid.ToString().TrimEnd(',');
            // The row height typed in TbHeight is passed along with the id list; with nothing
            // checked, only an alert is shown.
            if (listid.Length > 0)
                Response.Redirect("/zb/show/quota/QuotaContentPrint.aspx?IdList=" + strid + "&Height=" + TbHeight.Text.Trim());
            else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请勾选指标')</script>");
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state, checking or
            // clearing all rows.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = false;
                }
            }
        }
    }
}
