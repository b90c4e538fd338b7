/*
 * Searches for devices due for testing and lets the user choose one to send for testing. On first
 * load the filters are filled: categories go into ddlCategories with "所有" at index 0. The search
 * then combines category, device number and the ddlDays value into GridView1, and clicking a row
 * posts back a Select command. Selecting loads that device's testing records into GridView2 and
 * shows a deadline; BtTestingClick then redirects to LTestingLend.aspx with that device. Export
 * and print buttons run the queries again and send the DataSets to Excel, or through
 * Session["selectsbData"] to LPrint.aspx.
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
    public partial class LTestingSearch1 : System.Web.UI.Page
    {
        SbClass sbClass = new SbClass();
        DataSetInfo dsinfo = new DataSetInfo();
        SBTesting testingBLL = new SBTesting();
        SBSystem sb_systemBLL = new SBSystem();
        SBStorage storageBLL = new SBStorage();

        Mg mg = new Mg();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs on every request, including postbacks.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Items.Insert with a string creates an item whose value equals its text, so
                // searching with it passes "所有" as the category value.
                ddlCategories.Items.Insert(0, "所有");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Relies on the GridView1 column layout: cell 2 holds the device number, cell 7 a day
            // count, and Controls[1] of cell 1 a LinkButton.
            string _devicenumber = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString(mg.Cu());
            dsinfo = testingBLL.SelectTestingDevicenumber(_devicenumber);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
                string deadLine;
                // The deadline is the first row's testingtime plus the days in cell 7. For
                // example, 30 in cell 7 gives a time 30 days after that testingtime. Non-numeric
                // text in cell 7 throws.
                DateTime testtime = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.Cu());
                testtime = testtime.AddDays(Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[7].Text.ToString(mg.Cu()), mg.Cu()));
                deadLine = testtime.ToString(mg.Cu());
                lbDevice.Text = "设备：" + _devicenumber + " " + ((LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[1].Controls[1]).Text + "应该在" + deadLine + "之前送检。是否现在送检？";
            }
        }

        protected void BtTestingClick(object sender, EventArgs e)
        {
            // Needs GridView2 to have been bound by a selection; row 0, cell 1 supplies the device
            // number.
            Response.Redirect("LTestingLend.aspx?devicenumber=" + GridView2.Rows[0].Cells[1].Text);
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            // SelectTesting returns null when the query reports an exception, so the grid binds
            // empty and the list is hidden.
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

        protected void BtExcelPreTestClick(object sender, EventArgs e)
        {
            // Uses the same filters as the search, but tbDevicenumber is not written back here. An
            // exception leaves the click with no message.
            dsinfo = storageBLL.SelectStorageTestingName(ddlCategories.SelectedItem.Value, sbClass.GetDeviceNumber(tbDevicenumber.Text), ddlDays.Text);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        protected void BtPrintViewPreTestClick(object sender, EventArgs e)
        {
            dsinfo = storageBLL.SelectStorageTestingName(ddlCategories.SelectedItem.Value, sbClass.GetDeviceNumber(tbDevicenumber.Text), ddlDays.Text);
            if (dsinfo.StrException == null)
            {
                // LPrint.aspx receives the DataSet through the session key "selectsbData", with
                // PageType choosing the layout.
                Session["selectsbData"] = dsinfo.Ds;
                Response.Redirect("LPrint.aspx?PageType=Protest");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        private DataSet SelectTesting()
        {
            // Writes the converted device number back into the box, so the user sees what was
            // searched.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            dsinfo = storageBLL.SelectStorageTesting(ddlCategories.SelectedItem.Value, tbDevicenumber.Text, ddlDays.Text);
            if (dsinfo.StrException == null)
            {
                return dsinfo.Ds;
            }
            return null;
        }
        protected void BtPrintViewTestListClick(object sender, EventArgs e)
        {
            // The list is fetched once to check for rows and fetched again for the copy stored in
            // the session.
            if (SelectDateTestList().Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = SelectDateTestList();
                Response.Redirect("LPrint.aspx?PageType=TestList");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }

        protected void BtExcelTestListClick(object sender, EventArgs e)
        {
            LsC.DtToExcel(SelectDateTestList().Tables[0], this.Page);
        }

        /// <summary>
        /// On error it returns a DataSet with one empty table, so callers can still read Tables[0].
        /// Otherwise it renames the listed columns to the headings used for export and printing.
        /// </summary>
        protected DataSet SelectDateTestList()
        {
            string _devicenumber = GridView2.Rows[0].Cells[1].Text.ToString(mg.Cu());
            dsinfo = testingBLL.SelectTestingDevicenumber(_devicenumber);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "序号";
            dsinfo.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
            dsinfo.Ds.Tables[0].Columns["testnumber"].ColumnName = "数量";
            dsinfo.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
            dsinfo.Ds.Tables[0].Columns["testingtime"].ColumnName = "时间";
            dsinfo.Ds.Tables[0].Columns["testresults"].ColumnName = "检测状态";
            dsinfo.Ds.Tables[0].Columns["testerid"].ColumnName = "送检人编号";
            dsinfo.Ds.Tables[0].Columns["tester"].ColumnName = "送检人姓名";
            return dsinfo.Ds;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Same even split as in the search grid: integer percent per cell, hidden cell 0
            // included.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Unlike GridView1, every GridView2 cell stays visible.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void LbClick(object sender, EventArgs e)
        {
            Response.Redirect("LTestingSearch2.aspx");
        }

        protected void GridView1RowDataBound1(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // e.Row.Parent.Parent is the GridView itself. Posting "Select$" plus the row index
                // from a click anywhere on the row raises selection, as a select button would.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }
    }
}
