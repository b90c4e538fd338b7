/*
 * Shows one quota record selected by the QuotaId query-string value, with its summary labels and
 * the grid of its usage rows. ShowQutaUseInfo must run before Show, because Show copies the title
 * and note labels into two columns added to every row. The resulting table is kept in
 * Session["dt1"] for search and Excel export, and the back link returns to the quota page using
 * the IouId read from the record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZB.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Data.SqlClient;

namespace Web.zb.show.search
{
    public class SearchQuotaUsed : Page
    {
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly LSPublic pubBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();

        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        /// <summary>
        /// Running total of the amount column for the rows bound in this request.
        /// </summary>
        private decimal DSum;

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected LinkButton linklist;
        protected HtmlGenericControl DivTitle;
        protected Label LbIouId;
        protected Label LbTitle;
        protected Label LbNote;
        protected Label LbQuotaId;
        protected Label LbSum;
        protected Label LbRemain;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected Button BtExcel;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) return;

            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") && !ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script language=javascript>alert('您没有查询权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }
            //清除缓存
            Session.Remove("dt1");
            //返回列表
            if (!string.IsNullOrWhiteSpace(Request.QueryString["QuotaId"]))
            {
                // The encoded label text is used as the key for both queries that follow.
                LbQuotaId.Text = Server.HtmlEncode(Request.QueryString["QuotaId"]);
                ShowQutaUseInfo();
                Show();
            }
        }
        private void Show()
        {
            DataTable dt = ZBQuotaBLL.SelectQuotaUseId(LbQuotaId.Text);
            // Columns added by name only are string columns; every row gets the same title and
            // note, so the grid and the Excel export show them on each line.
            dt.Columns.Add("指标名称");
            dt.Columns.Add("使用方向");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["指标名称"] = LbTitle.Text;
                dt.Rows[i]["使用方向"] = LbNote.Text;
            }
            if (dt.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                if (dt.Rows.Count > 1)
                    divSearch.Visible = true;
                else
                    divSearch.Visible = false;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
        }
        private void ShowQutaUseInfo()
        {
            // On a data error the alert is shown and the labels stay empty, so Show then copies
            // empty text into the added columns.
            dsinfo = ZBQuotaBLL.SelectId(LbQuotaId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                LbIouId.Text = dsinfo.Ds.Tables[0].Rows[0]["iouid"].ToString();
                LbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["note"].ToString();
                LbSum.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                LbRemain.Text = dsinfo.Ds.Tables[0].Rows[0]["remain"].ToString();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标停留时改变颜色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");


                // Cell 7 holds the amount; e.g. rows of 300 and 200 give a footer of 500. Each
                // value must parse as a decimal.
                DSum += Convert.ToDecimal(e.Row.Cells[7].Text);

            }

            if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[1].Text = "小计";
                e.Row.Cells[7].Text = DSum.ToString();
            }

        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cell 0 is hidden on every row, including header and footer, so the columns stay
            // aligned.
            e.Row.Cells[0].Visible = false;
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");

        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Each search filters the table already in Session and stores the result back, so
            // repeated searches narrow further.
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
        protected void LinkListClick(object sender, EventArgs e)
        {
            // LbIouId is filled from the record by ShowQutaUseInfo, so the link leads back to the
            // quota page for that record.
            Response.Redirect("SearchQuota.aspx?IouId=" + LbIouId.Text);
        }
    }
}
