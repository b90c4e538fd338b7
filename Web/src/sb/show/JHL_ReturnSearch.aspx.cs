/*
 * Searches return records by category, device, lender or receipt id and keeps the last result
 * table in Session["dt1"]. SelectDt builds that table and BtChaClick shows it. The Excel export,
 * print preview and in-result search all read it from the session, and BtSearchClick overwrites
 * it, so repeated searches narrow the same set. Once the session check passes, the permission
 * query runs on each request and ends the response when it fails or returns no categories.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.UI.WebControls.WebParts;

using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.show
{
    public partial class JHReturnSearch : System.Web.UI.Page
    {
        private SBLendandreturn lendandreturnBLL = new SBLendandreturn();

        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private LsClass LsC = new LsClass();
        private LSPublic pubBLL = new LSPublic();
        private SBPermission PermissionBLL = new SBPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                Response.End();
                return;
            }

            // The first load binds the category choices, sets the date range from one month ago to
            // today, and drops any table left in dt1 from an earlier visit.
            if (!IsPostBack)
            {
                //验证权限
                dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
                if (dsinfo.StrException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ddlCategories.DataSource = dsinfo.Ds;
                    ddlCategories.DataTextField = "categoriesname";
                    ddlCategories.DataValueField = "categories";
                    ddlCategories.DataBind();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    return;
                }

                //默认开始事件为一个月前
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                Session.Remove("dt1");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], this.Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The print preview reads the table under "selectsbData", so dt1 is copied there
            // before the redirect.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("JHPrint.aspx?PageType=return");
        }

        /// <summary>
        /// Dates are parsed for every mode, so an unparsable date returns null even for "归还凭证",
        /// which queries by receipt id alone. "设备" queries by the device text before the parse and
        /// applies no date bound. A query error or a missing table also yields null; otherwise
        /// DeviceName runs over the result before it is cached in dt1.
        /// </summary>
        protected DataTable SelectDt()
        {
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = lendandreturnBLL.SelectDevice(tb.Text.Trim());
            }

            DateTime starTime, endtTime;
            try
            {
                starTime = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.Cu());
                endtTime = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.Cu());
            }
            catch
            {
                return null;
            }


            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    dsinfo = lendandreturnBLL.SelectCategories(ddlCategories.SelectedItem.Value, starTime, endtTime);
                    break;
                case "借用人":
                    dsinfo = lendandreturnBLL.SelectStaff(tb.Text.Trim(), starTime, endtTime);
                    break;
                case "归还凭证":
                    dsinfo = lendandreturnBLL.SelectReceiptId(tb.Text.Trim());
                    break;
            }

            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0] == null)
            {
                return null;
            }
            else
            {
                dsinfo = lendandreturnBLL.DeviceName(dsinfo);
                Session["dt1"] = dsinfo.Ds.Tables[0];
                return dsinfo.Ds.Tables[0];
            }
        }

        protected void DdlSelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching modes clears the shown results and hides export and in-result search. It
            // then shows only the inputs the mode uses: the category list with dates, the text box
            // with dates, or for "归还凭证" the text box alone.
            GridView1.DataSource = null;
            GridView1.DataBind();

            btPrintView.Visible = false;
            btExcel.Visible = false;
            divSearch.Visible = false;

            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "借用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
                case "归还凭证":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    tb.Text = string.Empty;
                    break;
            }
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            // A null from SelectDt binds no rows and ends in the no-data branch.
            GridView1.DataSource = SelectDt();
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;

            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }


        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //每次都要加这行，保证自动换行功能
            e.Row.Style.Add("word-break", "overflow-wrap");

            //gridView一行中有几个单元格就除以多少
            var count = e.Row.Cells.Count;
            // Integer division: 6 columns give 16% each.
            var width = 100 / count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table by the typed text and stores the result back, so the next
            // search, export or print works on the narrowed table.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());

            Session["dt1"] = dt;

            GridView1.DataSource = dt;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;

            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
