/*
 * Lets an admin search devices by category, device number and a day count, view one device's
 * testing records, and list devices sent out for testing. A search (tbSub_Click through
 * SelectTesting) fills GridView1. Selecting a row there loads that device's records into GridView2
 * and builds a send-by prompt. btTested_Click fills GridView3, and selecting a row in it redirects
 * to the return page. Print buttons put a DataSet in Session["selectsbData"] and redirect to
 * login_sbprint.aspx with a PageType, while Excel buttons hand the first table to lspub.DtToExcel.
 * Grid handlers read fixed cell positions, so the markup's column order must match those indexes.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public class login_testing_search : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Label lbMessage;
        protected DropDownList ddlCategories;
        protected DropDownList ddlDays;
        protected TextBox tbDevicenumber;
        protected Button tbSub;
        protected System.Web.UI.HtmlControls.HtmlTable table_devicelist;
        protected GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected Button btPrintView_PreTest;
        protected Button btExcel_Pretest;
        protected Label lbDevicenumberMessage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divTesting;
        protected Label lbDevice;
        protected Button btTesting;
        protected System.Web.UI.HtmlControls.HtmlTable tbDevicetestinglist;
        protected GridView GridView2;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected Button btPrintView_TestList;
        protected Button btExcel_TestList;
        protected Button btTested;
        protected System.Web.UI.HtmlControls.HtmlTable table_tested;
        protected GridView GridView3;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected Button btPrintView_Testing;
        protected Button btExcel_Testing;

        Web.sbClass sbClass = new Web.sbClass();
        /// <summary>
        /// Holds the latest query result; every handler overwrites it, so it is only meaningful
        /// right after the call that set it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        SB.BLL.SB_Testing testingBLL = new SB.BLL.SB_Testing();
        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        SB.BLL.SB_Lendandreturn lendBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.Redirect ends the request by default, so the cast below runs only when a
            // session object exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs mgrank to contain one of the two role strings; otherwise an alert
            // script is written and Response.End stops the request before any event handler runs.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }

            // Categories are bound only on the first request; view state keeps the list on
            // postbacks, and rebinding would reset the user's choice.
            if (!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.selectCategories();
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // An "all" entry goes in at index 0 ahead of the bound categories;
                // ddlCategories.Text is passed unchanged to the queries.
                ddlCategories.Items.Insert(0, "所有");




            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover script; header and footer rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in the script variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 2 is read as the device number, so GridView1's column layout must keep it at
            // that position.
            string devicenumber = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString(mg.cu());

            dsinfo = testingBLL.select_testing_devicenumber(devicenumber);
            // A non-null strException means the query failed; its text is shown in an alert and
            // the panels are left unchanged.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbDevicetestinglist.Visible = true;
                divTesting.Visible = true;
                lbDevicenumberMessage.Text = "此设备共有" + dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu()) + "条检测记录。";

                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();

                // Due date = testingtime of the first returned record plus the day count in cell 7
                // of the selected row. Example: 30 in cell 7 gives that time plus 30 days. Cell 7
                // must hold integer text for Convert.ToInt32.
                DateTime d = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());
                d = d.AddDays(Convert.ToInt32( GridView1.Rows[e.NewSelectedIndex].Cells[7].Text.ToString(mg.cu()), mg.cu()));

                string dtime = d.ToString( mg.cu());
                // The device name comes from the LinkButton at Controls[1] of cell 1, which
                // depends on that column's template layout.
                lbDevice.Text = "编号为：" + devicenumber + "名称为：" + ((LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[1].Controls[1]).Text + "的设备应该在" + dtime + "之前送检。是否马上办理送检手续？";

                return;
            }
            else
            {
                // No records: hides both the list and the send-for-testing prompt.
                tbDevicetestinglist.Visible = false;
                divTesting.Visible = false;
                lbDevicenumberMessage.Text = "没有此设备的检测记录。";
            }

        }
        protected void btTesting_Click(object sender, EventArgs e)
        {
            // Takes the device number from cell 1 of GridView2's first row, so GridView2 must
            // already be bound by a GridView1 selection.
            Response.Redirect("login_testing_lend.aspx?devicenumber=" + GridView2.Rows[0].Cells[1].Text);


        }
        protected void tbSub_Click(object sender, EventArgs e)
        {

            // SelectTesting returns null on failure; binding null gives an empty grid, so the
            // table is hidden below.
            GridView1.DataSource = SelectTesting();
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                table_devicelist.Visible = true;
            }
            else
            {
                table_devicelist.Visible = false;
            }
        }
        /// <summary>
        /// 送检及借出登记查看
        /// </summary>
        protected void btTested_Click(object sender, EventArgs e)
        {
            // Loads the lend records shown in GridView3; lbMessage reports when there are none.
            dsinfo = lendBLL.select_Lend_testing();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                table_tested.Visible = true;
                GridView3.DataSource = dsinfo.ds;
                GridView3.DataBind();
                return;
            }
            else
            {
                table_tested.Visible = false;
                lbMessage.Text = "未查到已送检未归还设备。";
            }

        }
        protected void GridView3_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Passes the selected row's device number (cell 2), lend id (cell 6) and lender (cell
            // 7) to the return page.
            Response.Redirect("login_testing_return.aspx?devicenumber=" + GridView3.Rows[e.NewSelectedIndex].Cells[2].Text + "&lendid=" + GridView3.Rows[e.NewSelectedIndex].Cells[6].Text + "&lender=" + GridView3.Rows[e.NewSelectedIndex].Cells[7].Text);


        }
        protected void btExcel_PreTest_Click(object sender, EventArgs e)
        {
            // Runs the same filters as SelectTesting through SelectStorageTestingName, normalising
            // the device number without writing it back to the textbox. Nothing is exported when
            // the query fails.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorageTestingName(ddlCategories.Text, sbClass.GetDeviceNumber(tbDevicenumber.Text), ddlDays.Text));
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_PreTest_Click(object sender, EventArgs e)
        {
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorageTestingName(ddlCategories.Text, sbClass.GetDeviceNumber(tbDevicenumber.Text), ddlDays.Text));
            if (dsinfo.strException == null)
            {
                // Print page reads the DataSet from Session["selectsbData"]; the PageType value
                // selects which layout it uses.
                Session["selectsbData"] = dsinfo.ds;
                Response.Redirect("login_sbprint.aspx?PageType=Protest");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        /// <summary>
        /// Clears the detail panels first so an earlier device's testing list isn't shown beside
        /// new search results.
        /// </summary>
        DataSet SelectTesting()
        {
            tbDevicetestinglist.Visible = false;
            divTesting.Visible = false;
            lbDevicenumberMessage.Text = "";





            // The normalised device number is written back so the textbox shows the value actually
            // searched.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);

            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorageTesting(ddlCategories.Text, tbDevicenumber.Text, ddlDays.Text));
            if (dsinfo.strException == null)
            {
                return dsinfo.ds;
            }
            // Failure yields null with no alert; the caller treats it as an empty result.
            return null;
        }

        protected void btPrintView_TestList_Click(object sender, EventArgs e)
        {
            // Preview only when GridView2's device has testing records; the stored DataSet carries
            // the renamed display headers.
            if (selectDate_TestList().Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = selectDate_TestList();
                Response.Redirect("login_sbprint.aspx?PageType=TestList");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }
        protected void btExcel_TestList_Click(object sender, EventArgs e)
        {
            // The renamed columns become the spreadsheet headers.
            lspub.DtToExcel(selectDate_TestList().Tables[0], this.Page);
        }

        protected DataSet selectDate_TestList()
        {
            // Requires GridView2 to have at least one row, since the device number comes from cell
            // 1 of row 0.
            string devicenumber = GridView2.Rows[0].Cells[1].Text.ToString(mg.cu());

            dsinfo = testingBLL.select_testing_devicenumber(devicenumber);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                // On failure returns a DataSet with one empty table so callers can read
                // Tables[0].Rows.Count (0) without a null check.
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }
            // Renames query columns to display headers for print and Excel. Each source name must
            // exist, because the column indexer returns null for an unknown name and the
            // assignment would then throw.
            dsinfo.ds.Tables[0].Columns["id"].ColumnName = "序号";
            dsinfo.ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
            dsinfo.ds.Tables[0].Columns["testnumber"].ColumnName = "数量";
            dsinfo.ds.Tables[0].Columns["unit"].ColumnName = "单位";
            dsinfo.ds.Tables[0].Columns["testingtime"].ColumnName = "时间";
            dsinfo.ds.Tables[0].Columns["testresults"].ColumnName = "检测状态";
            dsinfo.ds.Tables[0].Columns["testerid"].ColumnName = "送检人编号";
            dsinfo.ds.Tables[0].Columns["tester"].ColumnName = "送检人姓名";



            return dsinfo.ds;
        }

        protected void btPrintView_Testing_Click(object sender, EventArgs e)
        {




            // Preview only when lend records exist; on a failed query the empty DataSet leads to
            // the alert branch.
            if (selectDate_Testing().Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = selectDate_Testing();
                Response.Redirect("login_sbprint.aspx?PageType=Testing");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }

        }
        protected void btExcel_Testing_Click(object sender, EventArgs e)
        {
            // Exports the lend records under the renamed headers.
            lspub.DtToExcel(selectDate_Testing().Tables[0], this.Page);
        }

        protected DataSet selectDate_Testing()
        {
            dsinfo = lendBLL.select_Lend_testing();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }
            // Same renaming scheme as selectDate_TestList, for the seventeen lend-record columns.
            dsinfo.ds.Tables[0].Columns["id"].ColumnName = "序号";
            dsinfo.ds.Tables[0].Columns["iouid"].ColumnName = "借条编号";
            dsinfo.ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
            dsinfo.ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
            dsinfo.ds.Tables[0].Columns["categories"].ColumnName = "类别";
            dsinfo.ds.Tables[0].Columns["type"].ColumnName = "型号";
            dsinfo.ds.Tables[0].Columns["configuration"].ColumnName = "详细配置";
            dsinfo.ds.Tables[0].Columns["unit"].ColumnName = "单位";
            dsinfo.ds.Tables[0].Columns["lendnumber"].ColumnName = "送检数量";
            dsinfo.ds.Tables[0].Columns["lenderid"].ColumnName = "送检人编号";
            dsinfo.ds.Tables[0].Columns["lender"].ColumnName = "送检人姓名";
            dsinfo.ds.Tables[0].Columns["lendnote"].ColumnName = "送检借出说明";
            dsinfo.ds.Tables[0].Columns["lenddate"].ColumnName = "送检时间";
            dsinfo.ds.Tables[0].Columns["plansreturndate"].ColumnName = "计划取回时间";
            dsinfo.ds.Tables[0].Columns["devicestate"].ColumnName = "设备状态";
            dsinfo.ds.Tables[0].Columns["returnnumber"].ColumnName = "归还数量";
            dsinfo.ds.Tables[0].Columns["manager"].ColumnName = "办理人";

            return dsinfo.ds;
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows, so the first column is hidden in
            // all of them. The cell still exists, so the indexes used elsewhere (2, 7) count it.
            e.Row.Cells[0].Visible = false;
        }
    }
}
