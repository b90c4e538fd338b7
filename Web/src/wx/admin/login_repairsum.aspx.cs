/*
 * Summarises repair work per repairman over a date range for admin users, with a grid, a chart,
 * Excel export and a print link. Page_Load checks login and role, and on first load fills the
 * repairman list, sets a one-month default range and calls updateRepair with the daysgood setting.
 * The query and export handlers both reject unparsable dates or spans over 366 days, then call
 * selectRepairListSum with the selected repairman and the range. The query path binds the result
 * through viewList, while the export writes it to a temporary .xls file and streams it back. The
 * print button redirects with the current filters.
 */
using WX.BLL;
using WX.Model;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.wx.admin
{
    public class login_repairsum : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList ddlRepairman;
        protected TextBox date1;
        protected TextBox date2;
        protected Button btQuery1;
        protected Label lbRowscountview;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected RegularExpressionValidator RegularExpressionValidator5;
        protected RegularExpressionValidator RegularExpressionValidator6;
        protected GridView GridView1;
        protected Panel plOutput;
        protected System.Web.UI.DataVisualization.Charting.Chart Chart1;
        protected Button btPrintView;
        protected Button btExcel;

        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private string strRepairman = "";
        private string strDateStar;
        private string strDateEnd;

        #region Page_Load(object sender, EventArgs e) 页面载入代码段
        /// <summary>
        /// Session check and role check run on every request; setup runs only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The login and rights checks run before the handlers on every request.
            if (Session["mg"] == null)
                Response.Redirect("../../admin/default.aspx");

            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either role name in mgrank grants access; otherwise the parent frame is sent to the
            // main navigation page and Response.End stops the request.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("维修管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                Response.End();
            }

            if (!this.IsPostBack)
            {
                // On a lookup error the alert is shown and the method returns before the default
                // dates are set and before the overdue update runs.
                dsinfo = wx_systemBLL.selectRepairman_category("维修人员");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                // Values are staff ids, so SelectedValue passes an id to the queries; the 所有 item
                // inserted at index 0 has its text as its value and is selected by default.
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                ddlRepairman.Items.Insert(0, "所有");
                // The default range runs from one month before today to today, stored as
                // yyyy-MM-dd text that the handlers later parse with Convert.ToDateTime.
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

                dsinfo = wx_systemBLL.selectinfo();
                // Only the first settings row is used; a daysgood value that is not an integer, or
                // any failure in updateRepair, is swallowed by the empty catch so the page still
                // loads, and the returned trinfo is not checked.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        //更新超过天数的维修任务
                        trinfo = repairBLL.updateRepair("所有", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daysgood"].ToString().Trim()));
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region btnQuery_Click(object sender, EventArgs e) 查询按钮
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // A span over 366 days is rejected, so 367 days apart fails while 366 passes; an
                // end date before the start gives a negative span and passes. Parse errors from
                // either box land in the catch below.
                if ((Convert.ToDateTime(date2.Text.Trim()) - Convert.ToDateTime(date1.Text.Trim())).Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // viewList parses the boxes again, so it works on the same values this check approved.
            viewList();
        }
        #endregion

        #region btExcel_Click(object sender, EventArgs e) 导出
        protected void btExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if ((Convert.ToDateTime(date2.Text.Trim()) - Convert.ToDateTime(date1.Text.Trim())).Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }

                // The end date is moved one day later, so the upper bound passed is midnight after
                // the chosen end day; start and end boxes set to the same day therefore span 24
                // hours.
                dsinfo = WX_RepairdetailsBLL.selectRepairListSum(ddlRepairman.SelectedValue, Convert.ToDateTime(date1.Text.Trim()), Convert.ToDateTime(date2.Text.Trim()).AddDays(1));
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // Errors reported through strException are checked apart from the parse failures
            // caught above.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            string strDirectory = lspub.filemappath() + "temp";
            if (!System.IO.Directory.Exists(strDirectory))
                System.IO.Directory.CreateDirectory(strDirectory);
            // The file name is the current time to the second plus Random.Next(9999), a value from
            // 0 to 9998, so two exports in the same second usually get different names.
            string url = strDirectory + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new System.Random().Next(9999).ToString() + ".xls";
            string path = url;
            try
            {
                //生成excel文档
                trinfo = xlsBLL.Write_excel(dsinfo.ds, url);
                // The file is streamed only when Write_excel reports no exception text.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                // The stream reads the file Write_excel just produced, in one Read call, into a
                // buffer sized to the file's length.
                using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The download name is URL-encoded as UTF-8 for the header, while the body
                    // charset and encoding are set to GB2312.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode("维修明细表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Response.End ends the request here, so the stream is closed by the using
                    // block's disposal rather than by the two calls after it.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>");
                return;
            }

        }
        #endregion

        #region btnPrint_Click 预览打印
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strRepairman = ddlRepairman.SelectedValue;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // The repairman id is URL-encoded, the dates go in as typed, and PageType is fixed to
            // repairsum.
            Response.Redirect("login_repairprint.aspx?man=" + Server.UrlEncode(strRepairman) + "&DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=repairsum");

        }
        #endregion

        #region viewList() 读取列表
        private void viewList()
        {
            
                //查询维修明细
                try
                {


                    // This is the same query as the export: the selected repairman id or 所有, the
                    // start date, and the day after the end date.
                    dsinfo = WX_RepairdetailsBLL.selectRepairListSum(ddlRepairman.SelectedValue, Convert.ToDateTime(date1.Text.Trim()), Convert.ToDateTime(date2.Text.Trim()).AddDays(1));
                }
            

                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                    return;
                }

                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The chart needs more than two rows and takes every row except the last, so 5
                    // rows give 4 points; with one or two rows no points are bound here and only
                    // the grid is filled.
                    if (dsinfo.ds.Tables[0].Rows.Count > 2)
                    {
                        string[] item = new string[dsinfo.ds.Tables[0].Rows.Count - 1];
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                        {
                            // Names from 維修人姓名 become the X labels and 维修时长 becomes the integer Y
                            // values; a duration that is not a whole number throws, since nothing
                            // here catches it.
                            item[i] = dsinfo.ds.Tables[0].Rows[i]["维修人姓名"].ToString();
                        }

                        int[] range = new int[dsinfo.ds.Tables[0].Rows.Count - 1];
                        for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count - 1; j++)
                        {
                            range[j] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[j]["维修时长"].ToString());

                        }

                        Chart1.Series["Series1"].Points.DataBindXY(item, range);
                        // #AXISLABEL and #PERCENT are chart keywords, so each point shows its
                        // label and its share of the summed durations.
                        Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                        Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false;
                        // Beyond 8 rows the chart widens by 70 pixels per row, so 12 rows give 840
                        // pixels.
                        if (dsinfo.ds.Tables[0].Rows.Count > 8)
                        {
                            Chart1.Width = (dsinfo.ds.Tables[0].Rows.Count) * 70;

                        }


                    }

                    // plOutput is shown only when the query returned at least one row.
                    plOutput.Visible = true;

                    // strDateStar and strDateEnd are set only by the print handler, so on a query
                    // they are null and the boxes keep what the user typed; empty boxes fall back
                    // to the default month range.
                    if (strDateStar != "" && strDateStar != null) { date1.Text = strDateStar; }
                    if (date1.Text.Trim() == "") { date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"); }
                    if (strDateEnd != "" && strDateEnd != null) { date2.Text = strDateEnd; }
                    if (date2.Text.Trim() == "") { date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd"); }
                }
                else
                {
                    plOutput.Visible = false;
                }
                
            }
        #endregion

        #region GridView1_RowDataBound
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in the script variable c and restored on
                // mouseout; only data rows get the highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion




    }
}
