/*
 * Lets an admin search lending and keeping records by location, category, device number, name and
 * state, then narrow, export, print or take back the devices found. Page_Load checks the session
 * login and permissions, and on the first visit fills the location and category lists and clears
 * the cached result. SelectDt runs the database query and caches the result table in
 * Session["dt1"]. That cache is the one table shared by the text filter, the Excel export and the
 * print page. Taking back checked rows calls the return service row by row and then re-runs the
 * full query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class LKeepingSearch2 : System.Web.UI.Page
    {
        private readonly SB.BLL.SBLocationUsercs SBLocationUsercsBLL = new SB.BLL.SBLocationUsercs();
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly SbClass sbClass = new SbClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so no code after it runs for a visitor
            // without a login in session.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            //使用这一条就可以切换页面权限，并且判断是否登录。
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The session user's login and rank are checked against the equipment ("设备") area
            // before any data is loaded.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                //设备类型
                dsinfo = new GARTATRO.Model.DataSetInfo();
                // Only categories of the "借用" (lendable) type are offered; number is the value
                // passed to the query.
                dsinfo = sb_systemBLL.SelectCategoriesType("借用");
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                // Insert(0, string) makes an item whose value equals its text, so choosing "所有"
                // (all) sends that literal string to SelectLend as the filter value.
                ddlCategories.Items.Insert(0, "所有");

                UserLocationView();

                // Clearing the cached table on first load means export, print and filter have no
                // table from an earlier visit to work on until a new query runs.
                Session.Remove("dt1");
            }
        }

        /// <summary>
        /// 科室
        /// </summary>
        private void UserLocationView()
        {
            // Same pattern as the category list: locationid becomes the value that SelectDt passes
            // as the location filter.
            dsinfo = SBLocationUsercsBLL.SelectLocation();
            ddlLocal.DataSource = dsinfo.Ds.Tables[0];
            ddlLocal.DataTextField = "location";
            ddlLocal.DataValueField = "locationid";
            ddlLocal.DataBind();
            ddlLocal.Items.Insert(0, "所有");
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            // Each press of the query button re-runs the database query with the current filters
            // and replaces any earlier text filtering.
            GvShow();
        }

        /// <summary>
        /// GridView数据绑定
        /// </summary>
        private void GvShow()
        {
            GridView1.DataSource = SelectDt();
            GridView1.DataBind();

            // The action buttons and the filter box are shown only when the grid has rows, so
            // export and print are offered only after a query has filled the cache.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btReturn.Visible = true;
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btReturn.Visible = false;
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        /// <summary>
        /// 查询，返回Dt
        /// </summary>
        /// <returns></returns>
        protected DataTable SelectDt()
        {
            // The entered device number is normalised by GetDeviceNumber and written back into the
            // box, so the user sees the value that was actually searched.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            //查询
            dsinfo = lendandreturnBLL.SelectLend(ddlLocal.SelectedValue, ddlCategories.SelectedItem.Value, tbDevicenumber.Text, tbDevicename.Text.Trim(), ddlState.SelectedValue);
            // On a service error or a missing table this returns null and leaves Session["dt1"] as
            // it was; GvShow then binds nothing and shows the no-data message.
            if ((dsinfo.StrException != null) || (dsinfo.Ds.Tables[0] == null)) return null;
            //这里处理dataTable,是为搜索所用
            Session["dt1"] = dsinfo.Ds.Tables[0];
            return dsinfo.Ds.Tables[0];
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table is cached, which after BtSearchClick is the filtered table
            // and not the full query result.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The cached table is handed over under the key selectsbData before redirecting to the
            // print page in keeping mode.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("LPrint.aspx?PageType=keeping");
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's own colour is saved in the client-side variable c on hover and
                // restored from it on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                //字符过长截取10字符并且加提示
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {
                    // Example: a 15-character text shows its first 10 characters plus "..." and
                    // keeps the full text as a tooltip; a 10-character text is copied unchanged.
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }

                    // The note column is shortened by the same 10-character rule, but only in rows
                    // where the configuration label exists.
                    Label lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnote_v = (Label)e.Row.FindControl("lendnote_v");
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

        protected void LbStaffClick(object sender, EventArgs e)
        {
            // The staff-based and location-based keeping searches switch to each other by a
            // server-side transfer, so the browser URL does not change.
            Server.Transfer("LKeepingSearch.aspx");
        }

        protected void LbLocalClick(object sender, EventArgs e)
        {
            Server.Transfer("LKeepingSearch2.aspx");
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row checkbox in the grid as currently bound to match
            // its own state.
            CheckBox cbox = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            if (cbox.Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cbox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cbox1.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cbox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cbox1.Checked = false;
                }
            }
        }

        protected void BtReturnClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            //找到GridView1里面是否有选中的数据
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbox1 = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                // Cell 0 holds the device number. GridView1RowCreated hides this column from
                // display.
                string strDevicenumber = GridView1.Rows[i].Cells[0].Text;
                if (cbox1.Checked)
                {
                    // Each checked device is returned with the reason "保管收回" under the admin's
                    // name. The first failure shows an alert and stops the loop. Returns already
                    // made for earlier rows are not undone, and the grid is not refreshed.
                    trinfo = lendandreturnBLL.ReturnAdmin(strDevicenumber, "保管收回", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            // Re-queries with the current filters, so any text filter applied before the return is
            // dropped.
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so the device-number column is hidden
            // in every row type.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division includes the hidden cell: with 9 cells each gets 100 / 9 = 11%,
            // giving 99% in total.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table and saves the result back into Session["dt1"], so repeated
            // filters narrow the previous result until a new query refills the cache.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btReturn.Visible = true;
                btPrintView.Visible = true;
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btReturn.Visible = false;
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
    }
}
