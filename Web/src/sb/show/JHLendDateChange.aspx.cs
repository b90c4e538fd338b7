/*
 * Lists requests to change the dates of loans, filtered by approval state, a date range and the
 * categories the user may manage. Users can approve, reject or delete the checked requests, export
 * the list to Excel, or open a print preview. The same "借用" permission check as the lending page
 * runs on every request. Category filtering happens in the page after the query: the grid uses
 * SelectLendDateChangeT and matches the "categories" value, while export and print use
 * SelectLendDateChange and match the "设备类别" text against the item labels. After each batch action
 * the grid is rebuilt through ViewLendDateChange.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.show
{
    public class JHLendDateChange : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected CheckBoxList cblCategories;
        protected RadioButtonList RadioButtonList1;
        protected TextBox date1;
        protected TextBox date2;
        protected Button tijiao;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected Label lbMessage;
        protected GridView GridView2;
        protected HtmlGenericControl DivOut;
        protected Button btPrintView;
        protected Button btExcel;
        protected HtmlGenericControl divratify;
        protected DropDownList ddlRatify;
        protected TextBox date3;
        protected Button brRatify;
        protected RegularExpressionValidator RegularExpressionValidator3;

        private readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBPermission PermissionBLL = new SB.BLL.SBPermission();

        /// <summary>
        /// Runs the permission check on postbacks too; Response.End ends the request before any
        /// handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                Response.End();
                return;
            }

            if (!Page.IsPostBack)
            {
                dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
                if (dsinfo.StrException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    cblCategories.DataSource = dsinfo.Ds;
                    cblCategories.DataTextField = "categoriesname";
                    cblCategories.DataValueField = "categories";
                    cblCategories.DataBind();
                    for (var i = 0; i < cblCategories.Items.Count; i++)
                    {
                        cblCategories.Items[i].Selected = true;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }
                //默认时间范围
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                // The default range ends today and starts one calendar month earlier.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());

                ViewLendDateChange();
            }
        }
        /// <summary>
        /// SelectDate adds a table whenever the query returned rows, even if the category filter
        /// then keeps none, so the Excel export can have headers only.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            var ds = SelectDate();
            if (ds.Tables.Count > 0)
                LsC.DtToExcel(ds.Tables[0], Page);
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            var ds = SelectDate();
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The filtered DataSet reaches JHPrint.aspx through the session key
                // "selectsbData"; PageType tells that page which layout to use.
                Session["selectsbData"] = ds;
                Response.Redirect("JHPrint.aspx?PageType=lenddatechange");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('没有预览数据。')</script>");
            }
        }
        /// <summary>
        /// Builds the export/print data. "所有" (all) becomes an empty state filter, and the dates
        /// are parsed from date1 and date2. Every column is converted to string: Clone copies the
        /// schema without rows, and DataType is changed before any row is added, because a column's
        /// type cannot be changed once the table holds data. A row is kept only if its "设备类别" text
        /// names a checked category.
        /// </summary>
        protected DataSet SelectDate()
        {
            mg = (GARTATRO.Model.Mg)Session["mg"];

            var ds = new DataSet();
            var ratifyState = "";
            if (RadioButtonList1.Text != "所有")
            {
                ratifyState = RadioButtonList1.Text;
            }
            dsinfo = lendandreturnBLL.SelectLendDateChange(ratifyState, Convert.ToDateTime(date1.Text, mg.Cu()),
            Convert.ToDateTime(date2.Text, mg.Cu()));
            // The alert is registered but processing continues; Ds is tested for null before use.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            if (dsinfo.Ds != null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dt = dsinfo.Ds.Tables[0];
                var dtt = dt.Clone();
                for (var i = 0; i < dtt.Columns.Count; i++)
                {
                    dtt.Columns[i].DataType = Type.GetType("System.String");
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var item = cblCategories.Items.FindByText(dt.Rows[i]["设备类别"].ToString().Trim());
                    if (item != null && item.Selected)
                    {
                        var dr = dtt.NewRow();
                        for (var j = 0; j < dtt.Columns.Count; j++)
                        {
                            dr[j] = dt.Rows[i][j].ToString();
                        }
                        dtt.Rows.Add(dr);
                    }
                }
                ds.Tables.Add(dtt);
            }
            return ds;
        }
        protected void LbtViewlenddatechangeClick(object sender, EventArgs e)
        {
            ViewLendDateChange();
        }
        /// <summary>
        /// Fills GridView2 for the chosen state and range, keeping rows whose "categories" value
        /// matches a checked item and converting all columns to string as SelectDate does. When the
        /// query fails or nothing matches, an empty table is bound so the grid clears.
        /// </summary>
        private void ViewLendDateChange()
        {
            mg = (GARTATRO.Model.Mg)Session["mg"];

            var ratifyState = "";
            if (RadioButtonList1.Text != "所有")
            {
                ratifyState = RadioButtonList1.Text;
            }
            dsinfo = lendandreturnBLL.SelectLendDateChangeT(ratifyState, Convert.ToDateTime(date1.Text, mg.Cu()),
            Convert.ToDateTime(date2.Text, mg.Cu()));
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                 "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            }
            var dtt = new DataTable();
            if (dsinfo.Ds != null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dt = dsinfo.Ds.Tables[0];
                dtt = dt.Clone();
                for (var i = 0; i < dtt.Columns.Count; i++)
                {
                    dtt.Columns[i].DataType = Type.GetType("System.String");
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var item = cblCategories.Items.FindByValue(dt.Rows[i]["categories"].ToString().Trim());
                    if (item != null && item.Selected)
                    {
                        var dr = dtt.NewRow();
                        for (var j = 0; j < dtt.Columns.Count; j++)
                        {
                            dr[j] = dt.Rows[i][j].ToString();
                        }
                        dtt.Rows.Add(dr);
                    }
                }
            }
            GridView2.DataSource = dtt;
            GridView2.DataBind();

            if (GridView2.Rows.Count > 0)
            {
                DivOut.Visible = true;
            }
            else
            {
                // With no rows the batch panel is hidden here, whatever GridView2RowCreated set
                // during binding.
                DivOut.Visible = false;
                divratify.Visible = false;
            }
        }
        /// <summary>
        /// Each long text has a hidden full-text label (_notv0) and a shown label (_v0). Text over
        /// 10 characters is cut to its first 10 plus "..." with the full text as tooltip: a
        /// 14-character configuration shows 10 characters and "...".
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                var configuration_notv = (Label)e.Row.FindControl("configuration_notv0");
                var configuration_v = (Label)e.Row.FindControl("configuration_v0");
                if (configuration_notv != null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }

                    var lendnote_notv = (Label)e.Row.FindControl("lendnote_notv0");
                    var lendnote_v = (Label)e.Row.FindControl("lendnote_v0");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }
        /// <summary>
        /// The header checkbox sets every row's CheckBox1 to its own state; only rows on the
        /// current grid are affected.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            var checkAll = (CheckBox)GridView2.HeaderRow.FindControl("CheckBox2");
            if (checkAll.Checked)//全选
            {
                for (int i = 0; i < this.GridView2.Rows.Count; i++)
                {
                    var cb1 = (CheckBox)GridView2.Rows[i].FindControl("CheckBox1");
                    cb1.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView2.Rows.Count; i++)
                {
                    var cb1 = (CheckBox)GridView2.Rows[i].FindControl("CheckBox1");
                    cb1.Checked = false;
                }
            }
        }
        /// <summary>
        /// Applies the ddlRatify action to each checked row: "删除" deletes the request, "同意"
        /// approves it with the period from hidden cell 2 and an end date, and "未批准" rejects it.
        /// Cell 1 holds the change number. The first exception stops the loop with an alert and no
        /// refresh, and rows already processed stay changed.
        /// </summary>
        protected void BrRatifyClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            var strOk = ddlRatify.Text;
            for (var i = 0; i < this.GridView2.Rows.Count; i++)
            {
                var cb1 = (CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1");
                var changeNo = this.GridView2.Rows[i].Cells[1].Text;
                if (cb1.Checked == true)
                {
                    switch (strOk)
                    {
                        case "删除":
                            trinfo = lendandreturnBLL.DelLendDateChange(changeNo);
                            break;
                        case "同意":
                            int iouPeriod;
                            DateTime endTimeChange;
                            iouPeriod = Convert.ToInt32(this.GridView2.Rows[i].Cells[2].Text, mg.Cu());
                            // A blank date3 keeps the end date requested in cell 16; a filled
                            // date3 overrides it for every checked row.
                            endTimeChange = string.IsNullOrWhiteSpace(date3.Text)
                        ? Convert.ToDateTime(this.GridView2.Rows[i].Cells[16].Text, mg.Cu())
                        : Convert.ToDateTime(date3.Text.Trim(), mg.Cu());
                            trinfo = lendandreturnBLL.UpdateLendDateChange(mg.MgName, changeNo, endTimeChange, iouPeriod);
                            break;
                        case "未批准":
                            if (strOk == "未批准")
                            {
                                trinfo = lendandreturnBLL.UpdateLendDateChange(mg.MgName, changeNo);
                            }

                            break;
                    }
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                          "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            ViewLendDateChange();
        }
        /// <summary>
        /// Cells 1 and 2 are hidden but still read by BrRatifyClick. The checkbox column 0, column
        /// 15 and the batch panel show only when the state is "未审核" (unreviewed), so actions are
        /// offered only for requests still waiting. Widths use integer division over all cells, the
        /// hidden ones included: 17 cells give 5% each.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Cells[2].Visible = false;
            if (RadioButtonList1.Text == "未审核")
            {
                e.Row.Cells[0].Visible = true;
                divratify.Visible = true;
                e.Row.Cells[15].Visible = true;
            }
            else
            {
                e.Row.Cells[0].Visible = false;
                divratify.Visible = false;
                e.Row.Cells[15].Visible = false;
            }

            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
