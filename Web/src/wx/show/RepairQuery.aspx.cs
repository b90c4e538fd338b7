/*
 * Lists repair records filtered by department, staff text, repairer and a date range. From that
 * list the user can open one record's detail entries, export the filtered set to Excel, or pass
 * the filter to a print page. The first load fills both drop-downs, sets a one-month default range
 * and calls ViewList to bind GridView1, and the query button checks the range before calling
 * ViewList again. Clicking a grid row posts back a Select command, which copies the row's hidden
 * id, trouble text and date into labels so that ViewDetails can bind DataList1. Each query result
 * goes into the shared dsinfo field, and StrException is checked before Ds is read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using WX.BLL;

namespace Web.wx.show
{
    public partial class RepairQuery : System.Web.UI.Page
    {
        private readonly WXSystem wx_systemBLL = new WXSystem();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the latest business-layer result; each query overwrites it, and Ds is read only
        /// when StrException is null.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Set from the session only in Page_Load's first-load branch; the other handlers call Cu()
        /// on whatever instance the current request holds, for date parsing and number formatting.
        /// </summary>
        GARTATRO.Model.Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        private readonly WXRepairDetails WX_RepairdetailsBLL = new WXRepairDetails();
        string strDateStar, strDateEnd, strStaff, strDepartment;
        /// <summary>
        /// Defaults covering the last day; BtExcelClick overwrites both before it uses them.
        /// </summary>
        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the request, so the cast below runs
                // only when a session value exists.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }

                mg = (GARTATRO.Model.Mg)Session["mg"];

                LsC.SetDepAll(ddlDepartment);

                // Loads the repairer list for the drop-down; on error the alert is registered and
                // the rest of the setup, including the first ViewList, is skipped.
                dsinfo = wx_systemBLL.SelectRepairManCategory("维修人员");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.Ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                // Insert with a string creates an item whose text and value are both that string,
                // so when nothing is chosen SelectedValue passes this literal as the repairer
                // filter.
                ddlRepairman.Items.Insert(0, "所有");

                // The default range runs from one month back to today, in the format that
                // ViewList's date conversion reads.
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                ViewList();
            }
        }
        /// <summary>
        /// Queries with the current filter controls and always asks for the "所有" state, then binds
        /// the grid and shows the count; the print and Excel buttons appear only when at least one
        /// row came back.
        /// </summary>
        private void ViewList()
        {
            dsinfo = repairBLL.SelectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), "所有", ddlRepairman.SelectedValue, Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()));
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录。";
                btExcel.Visible = true;
                btPrintView.Visible = true;
            }
            else
            {
                lbMessage.Text = "未查到记录。";
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            // Validates the range before querying: both dates must parse, and the span in whole
            // days must not exceed 366 times YearAdd.
            System.TimeSpan t;
            try
            { t = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()) - Convert.ToDateTime(date1.Text.Trim(),mg.Cu()); }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            int YearAdd = 1;
            // With YearAdd set to 1, a span of 366 days passes and 367 is rejected; a reversed
            // range gives negative days and also passes this check.
            if (t.Days > YearAdd * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + YearAdd + "年。')</script>");
                return;
            }
            ViewList();
        }
        /// <summary>
        /// Passes the current filter to the print page in the query string, with state fixed to
        /// "完成" and PageType fixed to processing; the values come from the controls, not from the
        /// grid.
        /// </summary>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            string strQueryConditions = "state=" + Server.UrlEncode("完成") + "&man=" + Server.UrlEncode(ddlRepairman.SelectedValue) + "&staff=" + Server.UrlEncode(strStaff)
                + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            Response.Redirect("RpairPrint.aspx?" + strQueryConditions + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=processing");

        }
        /// <summary>
        /// Exports the records matching the filter with the "完成" state, whereas ViewList asks for
        /// "所有", so the sheet can differ from the grid on screen.
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // A date that does not parse shows the format alert and stops before any query runs.
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim() , mg.Cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim() , mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            dsinfo = repairBLL.SelectRepairOut(ddlDepartment.Text, tbStaff.Text.Trim(), "完成", ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);

            // Only a successful query reaches DtToExcel; an error leaves the page as it was, with
            // no alert.
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page); return;
            }
        }

        /// <summary>
        /// Binds DataList1 to the detail rows of the record whose id is in lbId; a blank id leaves
        /// the list untouched.
        /// </summary>
        private void ViewDetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }
        /// <summary>
        /// Runs for the Select$ postback that each row sends. Column 0 holds the hidden record id,
        /// column 1 the date and column 5 the trouble label, so these indexes must follow the
        /// grid's column order. Literal1 emits a call to the client function doSubmit2 on the
        /// returned page.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            Label _lbTrouble = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble");
            lbTrouble.Text = _lbTrouble.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            ViewDetails();
        }
        protected void BtBackClick(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Clears the selection labels and unbinds DataList1 so the next selection starts empty,
        /// and emits a call to the client function btnclose.
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {

            Literal1.Text = "<script language='javascript'>btnclose();</script>";

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton _lbTrouble = (LinkButton)e.Row.Cells[5].FindControl("LinkButton_Trouble");
                // Text over 30 characters is shortened for display and the full text becomes the
                // row tooltip; a 45-character entry shows its first 30 characters plus "...".
                if (_lbTrouble.Text.Length > 30)
                {
                    e.Row.ToolTip = _lbTrouble.Text;
                    _lbTrouble.Text = _lbTrouble.Text.Substring(0, 30) + "...";
                }

                // The script keeps the previous background in a page-level variable c, which
                // onmouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                // e.Row.Parent is the grid's inner table and its Parent is the GridView, so
                // clicking anywhere on the row posts Select$ with this row's index, which raises
                // GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so column 0 (the id) and columns 9 and 10 are
            // hidden in each row.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[9].Visible = false; e.Row.Cells[10].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, hidden ones included: with 11 cells each gets 9%,
            // which totals 99%.
            int intColWidth = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intColWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label _Tbfolder = (Label)e.Item.FindControl("folder");
            Label _Tbattachment = (Label)e.Item.FindControl("attachment");
            Image image1 = (Image)e.Item.FindControl("Image1");
            // The image is shown only when both folder and attachment are non-blank; the path
            // built from LsC.FileMappath(), the wx folder, the folder and the file name is
            // URL-encoded into the imgurl parameter of /share/img.aspx.
            if (!string.IsNullOrWhiteSpace(_Tbfolder.Text) && !string.IsNullOrWhiteSpace(_Tbattachment.Text))
            {
                image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath()+"wx\\" + _Tbfolder.Text + "\\" + _Tbattachment.Text);
            }
            else
            {
                image1.Visible = false;
            }
        }



    }
}
